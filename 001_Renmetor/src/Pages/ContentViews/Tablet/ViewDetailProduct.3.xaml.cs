using FFImageLoading.Forms;
using Renmetor.FreshMVVM;
using Renmetor.Models;
using Renmetor.TargetPlatform;
using Renmetor.Utils;
using Renmetor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewDetailProduct : ContentView
    {
        public ViewDetailProduct()
        {
            InitializeComponent();
        }
    }
}
