/*
 * Lets the user search an address and recenters the map on it. The constructor hides the
 * navigation bar and tints the back and search icons with the app color resource. On search, the
 * handler checks connectivity, geocodes the entered text, and moves the map to the first match.
 * Empty results and missing connection produce alerts; exceptions are only reported to App Center.
 */
using Renmetor.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AppCenter.Crashes;

namespace Renmetor.Pages.Client
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapCoveragePage : ContentPage
    {
        public MapCoveragePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Xamarin.Forms.Color.White;
            // The resource is turned into a string so it can feed the tint's HexColor property.
            var HexColorApp = Application.Current.Resources["StringAppColor"].ToString();
            back.Transformations = new List<FFImageLoading.Work.ITransformation>() { new FFImageLoading.Transformations.TintTransformation() { HexColor = HexColorApp, EnableSolidColor = true } };
            search.Transformations = new List<FFImageLoading.Work.ITransformation>() { new FFImageLoading.Transformations.TintTransformation() { HexColor = HexColorApp, EnableSolidColor = true } };
        }


        private async void entryAddress_SearchButtonPressed(object sender, EventArgs e)
        {
            try
            {
                var geocoder = new Geocoder();

                var connectivity = new Connectivity();
                var haveInternet = await connectivity.CheckConnect();
                if (haveInternet)
                {

                    // The outer handler does not await this callback, so errors inside it are
                    // caught only by the inner try, not the outer one.
                    Device.BeginInvokeOnMainThread(async () =>
                   {
                     try
                     {
                       var positions = await geocoder.GetPositionsForAddressAsync(entryAddress.Text);
                       // With several matches, only the first is used; with none, the user is
                       // alerted instead.
                       if (positions.Count() > 0)
                       {
                           var position = positions.First();
                           // The map centers on the match with a 0.2-mile radius around it.
                           map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(0.2)));
                           var visibleRegion = map.VisibleRegion;
                       }
                       else
                       {
                           await DisplayAlert("Aviso", "No se encontro la ubicación ingresada.", "Aceptar");
                       }
                     }
                     catch (Exception ex)
                     {
                         Crashes.TrackError(ex);
                     }
                   });
                }
                else
                {
                    await DisplayAlert("Sin conexión a internet", "Necesita conexión a internet para realizar la busqueda de ubicación.", "Aceptar");
                }

            }
            catch(Exception ex)
            {
                // This catches failures from the connectivity check or the offline alert.
                Crashes.TrackError(ex);
            }

        }

    }
}
