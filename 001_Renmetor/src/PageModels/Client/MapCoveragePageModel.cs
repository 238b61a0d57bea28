/*
 * Shows the user's current GPS position on a map and checks whether it falls inside any tariff's
 * coverage area. Init receives the tariff list as navigation data and finds the map and address
 * entry on the page. It then starts GetLocation, which centres the map, drops a pin and passes the
 * coordinates to ValidateLocation. ValidateLocation walks the tariffs on a background task and
 * calls DrawArea for each tariff that has bounds, stopping at the first one that contains the
 * point. If none does, it shows a no-coverage message. DrawArea draws each bounds polygon on the
 * map and also runs a ray-casting containment test against it.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using FreshMvvm;
using Humanizer;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.Pages;
using Renmetor.Pages.Client;
using Renmetor.Pages.ContentViews.PopupView;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace Renmetor.PageModels.Client
{
    public class MapCoveragePageModel : BasePageModel
    {
        #region Local variables
        private Geocoder geocoder;
        private Connectivity conexion;
        private List<vw_Tariffs> lista_tafiras;
        #endregion

        #region properties
        private Command _BackTo;
        public Command BackTo
        {
            get { return _BackTo; }
            set
            {
                if (object.Equals(_BackTo, value))
                    return;
                _BackTo = value;
                RaisePropertyChanged("BackTo");
            }
        }

        private Entry _entryAddress;
        public Entry entryAddress
        {
            get { return _entryAddress; }
            set
            {
                if (object.Equals(_entryAddress, value))
                    return;
                _entryAddress = value;
                RaisePropertyChanged("entryAddress");
            }
        }

        private Map _map;
        public Map map
        {
            get { return _map; }
            set
            {
                if (object.Equals(_map, value))
                    return;
                _map = value;
                RaisePropertyChanged("map");
            }
        }
        #endregion

        #region Constructor
        public MapCoveragePageModel()
        {
            this.geocoder = new Geocoder();
            this.conexion = new Connectivity();
            this.lista_tafiras = new List<vw_Tariffs>();

            // The address entry gets focus only when CheckConnect reports a connection; otherwise
            // the map connection warning is shown instead.
            FocusSearch = new Command(async () =>
            {
                try
                {
                    if(!await conexion.CheckConnect())
                    {
                        await new MessageBox("belneren_basic_icons_attention", VALIDATE_MAP_CONEXION, "belneren_basic_icons_line_arrow_right").Show();
                    }
                    else
                    {
                        entryAddress.Focus();
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            });

            BackTo = new Command(async () =>
            {
                try
                {
                    await CoreMethods.PopPageModel(animate: true);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            });
        }

        public override void Init(object initData)
        {
            try
            {
                base.Init(initData);

                // initData must be a List<vw_Tariffs>. A null value or a different type throws,
                // the catch below records the error, and the control lookups and GetLocation are
                // then skipped.
                lista_tafiras = new List<vw_Tariffs>((List<vw_Tariffs>)initData);

                // The page must name its controls "map" and "entryAddress", because GetLocation,
                // DrawArea and FocusSearch use these references.
                map = CurrentPage.FindByName<Map>("map");
                entryAddress = CurrentPage.FindByName<Entry>("entryAddress");

                // GetLocation is async void, so Init returns before the position is known.
                GetLocation();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        private async void GetLocation()
        {
            try
            {
                // Waits up to three seconds for a position. The null branch below handles a
                // missing position, and the catch records anything thrown.
                var position = await Plugin.Geolocator.CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(3));

                if (position != null)
                {
                    // Centres the map on the position with a 0.2-mile radius, which is about 322
                    // m.
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(position.Latitude, position.Longitude), Distance.FromMiles(0.2)));

                    // ValidateLocation is not awaited, so the pin is added while the coverage
                    // check may still be running.
                    ValidateLocation(position.Latitude, position.Longitude);

                    map.Pins.Add(new Pin()
                    {
                        Label = "Estoy aquí",
                        Address = "",
                        Type = PinType.Place,
                        Position = new Position(Convert.ToDouble(position.Latitude), Convert.ToDouble(position.Longitude))
                    });
                }
                else
                {
                    await new MessageBox("belneren_basic_icons_attention", ErrorGPSMessage, "belneren_basic_icons_line_arrow_right").Show();
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        private async void ValidateLocation(double latitud, double longitud)
        {
            bool validateArea = false;

            // The tariff loop runs off the UI thread, and DrawArea sends its polygon additions
            // back to the main thread.
            await Task.Run(async () =>
            {
                if(lista_tafiras != null)
                {
                    for (int i = 0; i < lista_tafiras.Count(); i++)
                    {
                        if (!string.IsNullOrEmpty(lista_tafiras[i].bounds))
                        {
                            validateArea = await DrawArea(latitud, longitud, lista_tafiras[i].bounds);

                            if (validateArea)
                            {
                                // Setting i to the count ends the loop at the first matching
                                // tariff, so tariffs after it are neither tested nor drawn.
                                i = lista_tafiras.Count();
                            }
                        }
                    }
                }
            });

            // The message is shown whenever no tariff matched, including when the list is empty or
            // no tariff has bounds.
            if (!validateArea)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await new MessageBox("belneren_basic_icons_attention", NOT_COVERAGE_VALIDATE, "belneren_basic_icons_line_arrow_right").Show();
                });
            }
        }
        #endregion

        #region Dibujar area en map
        public async Task<bool> DrawArea(double lat, double lon, string bounds)
        {
            // bounds holds polygons separated by '/', each a ';'-separated list of
            // "longitude,latitude" pairs. Empty segments, such as one after a trailing '/', are
            // skipped.
            string[] poligonsList = bounds.Split('/');

            // estado is not reset between polygons, so the parity carries across all polygons of
            // one bounds string. The result is true when the point lies inside an odd number of
            // them.
            bool estado = false;

            foreach (var poligonItem in poligonsList.Where(a => a != ""))
            {
                var area = new Polygon
                {
                    StrokeColor = Color.Black,
                    FillColor = Color.FromHex("#66BDBDBD")
                };

                foreach (var item in poligonItem.Split(';'))
                {
                    string[] coords = item.Split(',');

                    // Entries without a comma are ignored. A number that fails to parse is
                    // recorded, and its point is dropped.
                    if (coords.Length > 1)
                    {
                        try
                        {
                            // The first value is longitude and the second latitude. Both are
                            // parsed with the invariant culture, so '.' works as the decimal
                            // separator in any device locale.
                            area.Positions.Add(new Position(Convert.ToDouble(coords[1], CultureInfo.InvariantCulture), Convert.ToDouble(coords[0], CultureInfo.InvariantCulture)));
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                        }
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    map.Polygons.Add(area);
                });

                // j starts at the last vertex, so the first edge checked closes the ring from the
                // last point back to the first.
                int i = 0, j = area.Positions.Count() - 1;

                foreach (var coordenadas in area.Positions)
                {
                    var lat1 = coordenadas.Latitude;
                    var lon1 = coordenadas.Longitude;

                    var lat2 = area.Positions[j].Latitude;
                    var lon2 = area.Positions[j].Longitude;

                    // Ray casting: the edge is counted when it crosses the point's latitude and
                    // the crossing's longitude lies east of the point. Short-circuiting ensures
                    // lat1 differs from lat2 before dividing. Example: for the square
                    // "0,0;2,0;2,2;0,2" and the point (1,1), only the edge (2,2)-(0,2) qualifies,
                    // since 1 < 2, so estado ends true.
                    if (((lat1 > lat) != (lat2 > lat)) && (lon < (lon2 - lon1) * (lat - lat1) / (lat2 - lat1) + lon1))
                    {
                        estado = !estado;
                    }

                    // j takes the current index before i advances, so each edge pairs a vertex
                    // with the one before it.
                    j = i++;
                }
            }

            return estado;
        }
        #endregion
    }
}
