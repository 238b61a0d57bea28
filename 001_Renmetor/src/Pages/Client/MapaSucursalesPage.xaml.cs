/*
 * Shows a full-screen white page with a map, hides the navigation bar, tints the back image with
 * the app's color resource, and turns on the user's location on the map each time the page
 * appears.
 */
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Client
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapaSucursalesPage : ContentPage
    {
        public MapaSucursalesPage()
        {
            InitializeComponent();


            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            // The resource must exist under this key, and its text must be a hex color for the
            // tint below.
            string colorHex = Application.Current.Resources["StringAppColor"].ToString();
            back.Transformations = new List<ITransformation>
            {

                new TintTransformation
                {

                    HexColor = colorHex,
                    EnableSolidColor = true
                }
            };
        }

        protected override void OnAppearing()
        {
            // This runs on every appearance, not once in the constructor.
            customMap.UiSettings.MyLocationButtonEnabled = true;
            customMap.MyLocationEnabled = true;
        }
    }
}
