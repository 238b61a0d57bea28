/*
 * Lets the user pick a place by long-pressing a Google map, checks the point against the tenant's
 * tariff coverage areas, and saves it as a contact address. Init takes an optional existing
 * address, loads the tenant's active tariffs by priority, finds the page's map and entry controls,
 * centres the map and routes map long-clicks to SavePosition. SavePosition asks for confirmation
 * and a name, then finds the first tariff whose area holds the point via DrawArea. It then
 * reverse-geocodes the point, fills the shared _contactAddress, inserts it into db and pops the
 * page, passing the address back. DrawArea both draws each area on the map and runs the
 * point-in-polygon test. The status flag stops a second save from starting while one is running.
 */
using Acr.UserDialogs;
using FreshMvvm;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.ModelView;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Polygon = Xamarin.Forms.GoogleMaps.Polygon;
using Map = Xamarin.Forms.GoogleMaps.Map;
using Connectivity = Renmetor.Helpers.Connectivity;
using Microsoft.AppCenter.Crashes;

namespace Renmetor.PageModels.Client
{
    public class MapaEditPageModel : BasePageModel
    {
        clienteModel cliente = new clienteModel();
        List<PlaceMark> List_places;
        /// <summary>
        /// The address being edited. Init replaces it with the page's init data, and SavePosition
        /// fills and inserts this same object and returns it to the previous page.
        /// </summary>
        contactAddress _contactAddress = new contactAddress();
        /// <summary>
        /// Active tariffs of the connected tenant, ordered by priority. SavePosition stops at the
        /// first match, so this order decides which tariff wins when areas overlap.
        /// </summary>
        List<vw_Tariffs> lista_tafiras = new List<vw_Tariffs>();
        /// <summary>
        /// Both commands read map, entryAddress and the tariff list, so they rely on Init having
        /// run. The long-click route to SavePosition is only attached in Init.
        /// </summary>
        public MapaEditPageModel()
        {
            List_places = new List<PlaceMark>();

            MapCommand = new Command<string>(async (parameter) =>
            {
                // Only "focus" and "close" do anything; any other parameter is ignored.
                switch (parameter)
                {
                    case ("focus"):
                        entryAddress.Focus();
                        break;
                    case ("close"):
                        await CoreMethods.PopPageModel();
                        break;
                }
            });

            SavePosition = new Command<MapLongClickedEventArgs>(async (e) =>
            {
                try
                {
                    // status is 0 when idle and 1 while a save is in progress. A long-click that
                    // arrives during a save is dropped. Each exit path below must set it back to
                    // 0, or no further long-click will be handled.
                    if (status == 0)
                    {
                        status = 1;
                        
                        var connectivity = new Connectivity();
                        if (!await connectivity.CheckConnect())
                        {
                            var msg = new MessageBox("belneren_basic_icons_attention", "Necesita conexión a internet para realizar la captura de su ubicación.", "belneren_basic_icons_line_arrow_right");
                            await msg.Show();
                            // Resets the flag so the user can retry once connectivity returns.
                            status = 0;
                        }
                        else
                        {
                            var geocoder = new Geocoder();
                            var msgQ = new MessageBoxQuestion("Desea agregar la ubicacion actual?");
                           
                            if (await msgQ.Show())
                            {
                                // The prompt is prefilled with the existing address name, so
                                // editing keeps the old name unless changed. An empty or cancelled
                                // entry takes the else branch below.
                                var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
                                {
                                    Title = "Agregue un nombre para la ubicación",
                                    Text = (_contactAddress == null ? "" : _contactAddress.name),
                                    OkText = stringAccept,
                                    CancelText = stringCancel
                                });
                                if (!string.IsNullOrEmpty(result.Text))
                                {
                                    // The map keeps at most one pin, the newly chosen point. It is
                                    // placed before the coverage check, so it stays visible even
                                    // when the point is rejected.
                                    if (map.Pins.Count > 0)
                                    {
                                        map.Pins.Clear();
                                    }

                                    map.Pins.Add(new Pin { Position = new Position(e.Point.Latitude, e.Point.Longitude), Label = "", Address = "" });

                                    int genTariffsId = 0;

                                    // Runs on a background thread. DrawArea therefore posts its
                                    // polygon additions to the main thread.
                                    await Task.Run(async () =>
                                    {
                                        if (lista_tafiras != null)
                                        {
                                            // Tariffs without bounds are skipped. Setting i to
                                            // Count ends the loop at the first tariff that
                                            // contains the point, so the lowest-priority-value
                                            // tariff wins.
                                            for (int i = 0; i < lista_tafiras.Count(); i++)
                                            {
                                                if (!string.IsNullOrEmpty(lista_tafiras[i].bounds))
                                                {
                                                    if (await DrawArea(e.Point.Latitude, e.Point.Longitude, lista_tafiras[i].bounds))
                                                    {
                                                        genTariffsId = lista_tafiras[i].genTariffsId;
                                                        i = lista_tafiras.Count();
                                                    }
                                                }
                                            }
                                        }
                                    });

                                    // 0 is the marker for "no tariff area contains the point". The
                                    // address is not saved, and the flag is reset before
                                    // returning.
                                    if (genTariffsId == 0)
                                    {
                                        UserDialogs.Instance.HideLoading();
                                        var msg = new MessageBox("belneren_basic_icons_attention", NOT_COVERAGE_VALIDATE, "belneren_basic_icons_line_arrow_right");
                                        await msg.Show();
                                        status = 0;
                                        return;
                                    }

                                    var address = await geocoder.GetAddressesForPositionAsync(new Position(e.Point.Latitude, e.Point.Longitude));
                                    // Only the first reverse-geocoded line is kept. If the
                                    // geocoder returns none, addressLine becomes null.
                                    var markerString = address.FirstOrDefault();
                                    var placemarks = await Geocoding.GetPlacemarksAsync(e.Point.Latitude, e.Point.Longitude);

                                    _contactAddress.addressLine = markerString;
                                    _contactAddress.name = result.Text;
                                    _contactAddress.latitude = e.Point.Latitude;
                                    _contactAddress.longitude = e.Point.Longitude;
                                    _contactAddress.tenantId = userConnected.tenantId;
                                    _contactAddress.active = true;
                                    _contactAddress.contactId = userConnected.contactId;
                                    _contactAddress.genTariffsId = genTariffsId;
                                    // The whole _contactAddress object, including any fields from
                                    // init data, is inserted. Popping with it hands the saved
                                    // address back to the calling page model.
                                    db.Insert(_contactAddress);
                                    await CoreMethods.PopPageModel(_contactAddress);
                                    result = null;
                                    markerString = null;
                                }
                                else
                                {
                                    var msg = new MessageBox("belneren_basic_icons_attention", "No ha agregado un nombre para la ubicación.", "belneren_basic_icons_line_arrow_right");
                                    await msg.Show();
                                }
                                // Reached after either a successful save or a missing name, so
                                // both paths free the flag.
                                status = 0;
                                geocoder = null;
                            }
                            else
                                status = 0;
                        }
                    }                  
                }
                catch (Exception ex)
                {
                    var msg = new MessageBox("belneren_basic_icons_attention", "No se pudo obtener la informacion de su ubicacion, por favor intentelo de nuevo.", "belneren_basic_icons_line_arrow_right");
                    await msg.Show();
                    Crashes.TrackError(ex);
                    status = 0;
                }
            });
        }

        #region commands

        /// <summary>
        /// Each property setter below returns early when the value is unchanged, so PropertyChanged
        /// is raised only on a real change.
        /// </summary>
        Command _mapCommand;
        public Command MapCommand
        {
            get => _mapCommand;
            set
            {
                if (Equals(_mapCommand, value))
                    return;
                _mapCommand = value;
                RaisePropertyChanged("MapCommand");
            }
        }

        Command _SavePosition;
        public Command SavePosition
        {
            get => _SavePosition;
            set
            {
                if (Equals(_SavePosition, value))
                    return;
                _SavePosition = value;
                RaisePropertyChanged("SavePosition");
            }
        }

        #endregion

        Entry _entryAddress;
        public Entry entryAddress
        {
            get => _entryAddress;
            set
            {
                if (Equals(_entryAddress, value))
                    return;
                _entryAddress = value;
                RaisePropertyChanged("entryAddress");
            }
        }

        Map _map;
        public Map map
        {
            get => _map;
            set
            {
                if (Equals(_map, value))
                    return;
                _map = value;
                RaisePropertyChanged("map");
            }
        }

        CameraUpdate _firstPosition;
        public CameraUpdate FirstPosition
        {
            get => _firstPosition;
            set
            {
                if (Equals(_firstPosition, value))
                    return;
                _firstPosition = value;
                RaisePropertyChanged("FirstPosition");
            }
        }

        /// <summary>
        /// Expects initData to be a contactAddress or null; null starts a new address. The page
        /// must contain controls named "map" and "entryAddress", or later calls on map will fail.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            _contactAddress = (contactAddress)initData;
            _contactAddress = _contactAddress == null ? new contactAddress() : _contactAddress;
            lista_tafiras = db.GetList<vw_Tariffs>(t => t.tenantId == userConnected.tenantId && t.active == true).OrderBy(a => a.priority).ToList();

            map = CurrentPage.FindByName<Map>("map");
            entryAddress = CurrentPage.FindByName<Entry>("entryAddress");
            // Zoom 10 is used only when both coordinates are set. GetLocation then moves the map
            // again to a closer region.
            if (_contactAddress.latitude != null && _contactAddress.longitude != null)
                FirstPosition = CameraUpdateFactory.NewPositionZoom(new Position(_contactAddress.latitude.Value, _contactAddress.longitude.Value), 10);

            GetLocation();
            // Each long-press goes through SavePosition, so the status guard and all checks apply
            // to it.
            map.MapLongClicked += async (object sender, MapLongClickedEventArgs e) =>
            {
                SavePosition.Execute(e);   
            };
        }
        /// <summary>
        /// If the stored coordinates are set and nonzero, the map is centred there with a 0.2-mile
        /// radius and pinned. Otherwise it centres on the device's current position. Coordinates of
        /// exactly 0.0 count as unset.
        /// </summary>
        async void GetLocation()
        {
            try
            {
                if (_contactAddress != null && _contactAddress.latitude != null && _contactAddress.longitude != null
                    && _contactAddress.latitude != 0.0 && _contactAddress.longitude != 0.0)
                {
                    map.MoveToRegion((MapSpan.FromCenterAndRadius(new Position(Convert.ToDouble(_contactAddress.latitude), Convert.ToDouble(_contactAddress.longitude)), Distance.FromMiles(.2))));
                    ValidateLocation(Convert.ToDouble(_contactAddress.latitude), Convert.ToDouble(_contactAddress.longitude));

                    // Shows the saved name as the pin Address and the geocoded line as its Label.
                    map.Pins.Add(new Pin
                    {
                        Address = _contactAddress.name,
                        Label = _contactAddress.addressLine,
                        Position = new Position(Convert.ToDouble(_contactAddress.latitude), Convert.ToDouble(_contactAddress.longitude))
                    });
                }
                else
                {
                    // If no position is returned, the map stays where Init placed it.
                    var helper = new ValidateList();
                    var position = await helper.PosicionActual();
                    if (position != null)
                    {
                        map.MoveToRegion((MapSpan.FromCenterAndRadius(new Position(position.Latitude, position.Longitude), Distance.FromMiles(.2))));
                        ValidateLocation(Convert.ToDouble(position.Latitude), Convert.ToDouble(position.Longitude));
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // Fallback after any failure above: a direct GPS read with a 5-second timeout. If
                // that also fails, the user gets the GPS error message and the map is not moved.
                Plugin.Geolocator.Abstractions.Position position = null;
                try
                {
                    position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(5));
                }
                catch (Exception exGps)
                {
                    Crashes.TrackError(exGps);
                }
                if (position == null)
                {
                    var msg = new MessageBox("belneren_basic_icons_attention", ErrorGPSMessage, "belneren_basic_icons_line_arrow_right");
                    await msg.Show();
                    status = 0;
                }
                else
                {
                    map.MoveToRegion((MapSpan.FromCenterAndRadius(new Position(position.Latitude, position.Longitude), Distance.FromMiles(.2))));
                }
            }
        }

        /// <summary>
        /// Reloads the tariff list, replacing the one loaded in Init. It then runs DrawArea on
        /// every tariff that has bounds without stopping at a match, so every coverage area gets
        /// drawn on the map.
        /// </summary>
        async void ValidateLocation(double latitud, double longitud)
        {
            bool validateArea = false;
            await Task.Run(async() =>
            {
                lista_tafiras = db.GetList<vw_Tariffs>(t => t.tenantId == userConnected.tenantId && t.active == true).OrderBy(a => a.priority).ToList();
                if (lista_tafiras != null)
                {
                    for(int i = 0; i < lista_tafiras.Count(); i++)
                    {
                        if (!string.IsNullOrEmpty(lista_tafiras[i].bounds))
                        {
                            if(await DrawArea(latitud, longitud, lista_tafiras[i].bounds))
                            {
                                validateArea = true;
                            }
                        }
                    }
                }
                return validateArea;
            });
        }

        /// <summary>
        /// bounds holds one or more areas separated by '/', each a ';'-separated list of
        /// "longitude,latitude" pairs. For example "-99.1,19.4;-99.0,19.4;-99.0,19.5" yields
        /// Positions (19.4,-99.1), (19.4,-99.0), (19.5,-99.0). The result is a ray-casting parity
        /// flag that is not reset between areas.
        /// </summary>
        public async Task<bool> DrawArea(double lat, double lon, string bounds)
        {
            bool should_draw_error_line = false;

            string[] squares = bounds.Split('/');
            // Empty segments, for example from a trailing '/', are skipped.
            foreach (string square in squares.Where(a => a != "").ToList())
            {

                Polygon area = new Polygon
                {
                    StrokeColor = Color.Black,
                    FillColor = Color.FromHex("#66BDBDBD"),
                };

                foreach (string set in square.Split(';').ToList())
                {
                    var newSet = set.Split(',');
                    // Pairs with fewer than two parts are dropped. Numbers are parsed with the
                    // invariant culture, so '.' is the decimal separator whatever the device
                    // locale is. A pair that fails to parse is logged and skipped.
                    if (newSet.Length > 1)
                    {
                        try
                        {
                            area.Positions.Add(new Position(Convert.ToDouble(newSet[1], CultureInfo.InvariantCulture), Convert.ToDouble(newSet[0], CultureInfo.InvariantCulture)));
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                        }
                    }
                }

                // Called from Task.Run threads, so the map change is posted to the UI thread.
                // Every area is drawn, whether or not it contains the point.
                Device.BeginInvokeOnMainThread(() => map.Polygons.Add(area));
                // j starts at the last vertex, so the first edge tested is the closing edge from
                // last to first.
                int i = 0, j = area.Positions.Count() - 1;
                foreach (Position point_ in area.Positions)
                {
                    // Counts the edges that cross the point's latitude east of the point. Example:
                    // square (0,0),(1,0),(1,1),(0,1) as (lat,lon), point (0.5,0.5). The edge
                    // (1,0)-(0,0) crosses at lon 0, which is not east of 0.5. The edge (0,1)-(1,1)
                    // crosses at lon 1, which is east, so there is one toggle and the result is
                    // true. The straddle test makes the divisor nonzero whenever the division is
                    // evaluated.
                    if (point_.Latitude > lat != area.Positions[j].Latitude > lat && lon < (area.Positions[j].Longitude - point_.Longitude) * (lat - point_.Latitude) / (area.Positions[j].Latitude - point_.Latitude) + point_.Longitude)
                        should_draw_error_line = !should_draw_error_line;

                    // Advances i and keeps j one vertex behind, so each pass tests the edge from
                    // the previous vertex to the current one.
                    j = i++;
                }
            }

            return should_draw_error_line;
        }

    }
}
