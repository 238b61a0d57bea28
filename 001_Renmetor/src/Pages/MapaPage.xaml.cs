/*
 * Sets up a map page that holds two parallel sets of controls: `map`, `back`, `search` and
 * `entryAddress`, and a second set with a Tablet suffix plus `Buscar`. Each of the two address
 * search handlers checks connectivity first, then geocodes its own entry's text on the main thread
 * and moves its own map to the first match. GetCurrentLocation reads the device position once and
 * sets the same starting camera on both maps. Back navigation is allowed or blocked based on the
 * `status` of the bound MapaPageModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Renmetor.Controls;
using Renmetor.Helpers;
using Renmetor.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapaPage : ContentPage
    {
        /// <summary>
        /// Set in the constructor to a command that runs GetCurrentLocation; it is a public field,
        /// so other code reaches it by reference.
        /// </summary>
        public Command GetCurrentLocationCommand;
        public MapaPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            // Both maps get the same location settings so that either set of controls shows the
            // user's position.
            map.UiSettings.MyLocationButtonEnabled = true;
            map.MyLocationEnabled = true;
            map.IsShowingUser = true;

            mapTablet.UiSettings.MyLocationButtonEnabled = true;
            mapTablet.MyLocationEnabled = true;
            mapTablet.IsShowingUser = true;

            // Reads the hex color string from the application resources and uses it to tint the
            // three icons with a solid color.
            string backgroundAppColor = Application.Current.Resources["StringAppColor"].ToString();
            back.Transformations = new List<FFImageLoading.Work.ITransformation>{new FFImageLoading.Transformations.TintTransformation {
                    HexColor = backgroundAppColor,
                    EnableSolidColor = true
        } };
            search.Transformations = new List<FFImageLoading.Work.ITransformation>{new FFImageLoading.Transformations.TintTransformation {
                    HexColor = backgroundAppColor,
                    EnableSolidColor = true
        } };

            backTablet.Transformations = new List<FFImageLoading.Work.ITransformation>{new FFImageLoading.Transformations.TintTransformation {
                    HexColor = backgroundAppColor,
                    EnableSolidColor = true
        } };

            GetCurrentLocationCommand = new Command(async () => await GetCurrentLocation());


        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
        async void entryAddress_SearchButtonPressed(object sender, EventArgs e)
        {
            try
            {
                var geocoder = new Geocoder();
                // The alert branch below runs when CheckConnect returns false, and the search runs
                // only when it returns true.
                bool internetProblem = await new Connectivity().CheckConnect();

                if (!internetProblem)
                {
                    await DisplayAlert("Sin conexión a internet", "Necesita conexión a internet para realizar la busqueda de ubicación.", "Aceptar");
                }
                else
                {
                    if (!string.IsNullOrEmpty(this.entryAddress.Text))
                    {
                        // The geocoding work is wrapped in an Action and dispatched with
                        // BeginInvokeOnMainThread so the map is moved on the UI thread. Because
                        // the lambda is async void, its exceptions never reach the outer catch, so
                        // it needs its own try/catch.
                        System.Action addressItem = async () =>
                       {
                           try
                           {
                           var pos = await geocoder.GetPositionsForAddressAsync(this.entryAddress.Text);
                           // If the geocoder finds no positions, the user gets a "not found" alert
                           // instead of the map moving. If it finds several, only the first is
                           // used.
                           if (pos.Count() > 0)
                           {
                               var first = pos.First();


                               // Centers the map on the match with a 0.2 mile radius, which is
                               // about 322 m. The second argument animates the move.
                               this.map.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(
                                    first, Distance.FromMiles(0.2)), true);

                               var d = map.VisibleRegion;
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

                       };

                        Device.BeginInvokeOnMainThread(addressItem);
                    }
                }

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
          

        }

        /// <summary>
        /// Same flow as entryAddress_SearchButtonPressed, but it reads the `Buscar` entry and moves
        /// `mapTablet`.
        /// </summary>
        async void entryAddressTablet_SearchButtonPressed(object sender, EventArgs e)
        {
            try
            {
                var geocoder = new Geocoder();
                bool internetProblem = await new Connectivity().CheckConnect();

                if (!internetProblem)
                {
                    await DisplayAlert("Sin conexión a internet", "Necesita conexión a internet para realizar la busqueda de ubicación.", "Aceptar");
                }
                else
                {
                    if (!string.IsNullOrEmpty(this.Buscar.Text))
                    {
                        System.Action addressItem = async () =>
                        {
                            try
                            {
                            var pos = await geocoder.GetPositionsForAddressAsync(this.Buscar.Text);
                            if (pos.Count() > 0)
                            {
                                var first = pos.First();


                                this.mapTablet.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(
                                     first, Distance.FromMiles(0.2)), true);

                                var d = mapTablet.VisibleRegion;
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

                        };

                        Device.BeginInvokeOnMainThread(addressItem);
                    }
                }

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }


        }

        /*
         * Función para obtener la ubicación actual del dispositivo
         * */
        public async Task GetCurrentLocation()
        {
            var locator = CrossGeolocator.Current;
            // Waits at most 3 seconds for a fix. Any exception from the locator is not caught here
            // and goes to the caller.
            Plugin.Geolocator.Abstractions.Position locPosition = await locator.GetPositionAsync(System.TimeSpan.FromSeconds(3));
            if (locPosition != null)
            {
                // Sets only the initial camera update, at zoom 15, on both maps. It does not call
                // MoveToRegion, so a map that is already showing may not move.
                map.InitialCameraUpdate = Xamarin.Forms.GoogleMaps
                        .CameraUpdateFactory.NewPositionZoom(new Xamarin.Forms.GoogleMaps
                        .Position(locPosition.Latitude, locPosition.Longitude), 15);
                mapTablet.InitialCameraUpdate = Xamarin.Forms.GoogleMaps
                        .CameraUpdateFactory.NewPositionZoom(new Xamarin.Forms.GoogleMaps
                        .Position(locPosition.Latitude, locPosition.Longitude), 15);
            }
        }


        /// <summary>
        /// The result of base.OnBackButtonPressed is discarded. Returning false lets the normal
        /// back navigation happen, and returning true cancels it. For example, status 1 allows
        /// leaving the page, while any other value keeps the user here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            // This cast assumes the BindingContext is a MapaPageModel. Any other type, or null,
            // would throw a NullReferenceException here.
            if ((this.BindingContext as MapaPageModel).status == 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


    }

}
