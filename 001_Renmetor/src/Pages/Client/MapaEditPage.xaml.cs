/*
 * Shows a Google map centred on the device's location and lets the user search an address to move
 * the map there. The constructor sets up the map and tints the back and search icons with the app
 * colour from resources. The search handler first checks connectivity, then geocodes on the main
 * thread and centres the map on the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Renmetor.Helpers;
using Xamarin.Forms.GoogleMaps;
using FFImageLoading.Transformations;

namespace Renmetor.Pages.Client
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MapaEditPage : ContentPage
    {
        public MapaEditPage()
        {
            InitializeComponent();
            // The page draws its own header with the back and search icons, so the system
            // navigation bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);

            this.BackgroundColor = Color.White;
            map.UiSettings.MyLocationButtonEnabled = true;
            map.MyLocationEnabled = true;
            map.IsShowingUser = true;
          
            // The "StringAppColor" resource must exist, and its text is used as a hex colour for
            // both tints.
            string colorApp = Application.Current.Resources["StringAppColor"].ToString();

            // EnableSolidColor paints the whole icon in the app colour.
            back.Transformations = new List<FFImageLoading.Work.ITransformation> { new TintTransformation { HexColor = colorApp, EnableSolidColor = true } };
            search.Transformations = new List<FFImageLoading.Work.ITransformation> { new TintTransformation { HexColor = colorApp, EnableSolidColor = true } };
        }

        /// <summary>
        /// Raised by the search button of entryAddress.
        /// </summary>
        async void entryAddress_SearchButtonPressed(object sender, EventArgs e)
        {
            if (await new Connectivity().CheckConnect())
            {                
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                    var geocoder = new Geocoder();
                    var approximateLocations = await geocoder.GetPositionsForAddressAsync(entryAddress.Text);
                    // An address with no geocoding result leads to the warning alert below.
                    if (approximateLocations.Count() > 0)
                    {
                        // Only the first match is used when an address returns several.
                        var position = approximateLocations.First();
                        // Zooms to a 0.2-mile radius around the match, with animation.
                        map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(0.2)),true);
                        var address = map.VisibleRegion;

                    }
                    else
                    {
                        await DisplayAlert("Aviso", "No se encontro la ubicación ingresada.", "Aceptar");
                    }
                    }
                    catch (Exception ex)
                    {
                        // Geocoding errors are only reported to App Center, so the user sees no
                        // message.
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    }
                });
            }
            else
            {
                // Without a connection, no geocoding is attempted.
                await DisplayAlert("Sin conexión a internet", "Necesita conexión a internet para realizar la busqueda de ubicación.", "Aceptar");
            }
        }
    }
}
