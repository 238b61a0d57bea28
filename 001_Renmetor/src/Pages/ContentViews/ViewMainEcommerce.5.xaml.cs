using FreshMvvm;
using Newtonsoft.Json;
using Renmetor.Abstractions;
using Renmetor.Domain;
using Renmetor.HttpClients;
using Renmetor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMainEcommerce : ContentView
    {
        public ViewMainEcommerce()
        {
            InitializeComponent();
        }
    }
}
