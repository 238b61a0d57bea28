using CarouselView.FormsPlugin.Abstractions;
using Renmetor.Controls;
using Renmetor.DataObjects;
using Renmetor.DataObjects.Client;
using Renmetor.DependencyServices.ServicesInterfaces;
using Renmetor.DependencyServices.ServicesInterfaces.Models;
using Renmetor.Helpers;
using Renmetor.Helpers.Models;
using Renmetor.Pages.ContentViews;
using Renmetor.ViewModels.Client;
using WrapRepeaterView;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Client
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailPage : ContentPage
    {
        public EmailPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;


        }
    }
}
