/*
 * Builds a white page from its compiled XAML and hides the navigation bar above it.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Renmetor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Ruteo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapAccountRepPage : ContentPage
    {
        public MapAccountRepPage()
        {
            InitializeComponent();

            // The setting takes effect only when this page is pushed inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            this.BackgroundColor = Color.White;
        }
    }
}
