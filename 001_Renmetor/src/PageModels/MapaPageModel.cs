/*
 * Page model for a map screen where the user picks a location by long-pressing the map, checks it
 * against tariff coverage areas and saves it as a contact address. Init receives the address being
 * edited, binds the phone or tablet map found on the page, centres the camera and pins the stored
 * location. GetLocation and ValidateLocation then load the tenant's active tariffs and warn when
 * the point lies outside every area. A long press that passes a zoom check runs SavePosition,
 * which asks for confirmation and a name, pins the point, uses DrawArea to find the first tariff
 * whose bounds contain it, reverse-geocodes it, stores it through SaveAddress and pops back with
 * the saved record. These steps share lista_tafiras and ubicacion_actual, and the status flag
 * stops a second press from starting while a save is running.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using Plugin.Geolocator;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Pages;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Renmetor.PageModels
{
    public class MapaPageModel: BasePageModel
    {
        #region PROPIEDADES
        double lon;
        double lat;
        int pinExist;

        private string _ubicacion = "Ubicacion";

        IEnumerable<string> address; 
        IEnumerable<Xamarin.Essentials.Placemark> placemarks;
        clienteModel cliente;
        Geocoder geocoder;
        List<ModelView.PlaceMark> List_places;
        Connectivity conexion;
        contactAddress saveAddress;
        contactAddress ubicacion_actual;
        /// <summary>
        /// Cache of the tenant's active tariffs ordered by priority. ValidateLocation refills it on
        /// each call, while SavePosition queries the database only when it is null or empty, so the
        /// first matching tariff in priority order wins.
        /// </summary>
        List<vw_Tariffs> lista_tafiras;

        Command _backto;
        /// <summary>
        /// Each bindable property here skips RaisePropertyChanged when the new value equals the
        /// current one, so assigning the same object again causes no extra UI refresh.
        /// </summary>
        public Command BackTo
        {
            get { return _backto; }
            set
            {
                if (Equals(_backto, value))
                    return;
                _backto = value;
                RaisePropertyChanged("BackTo");
            }
        }

        public string ubicacion
        {
            get { return _ubicacion; }
            set
            {
                if (String.Equals(_ubicacion, value, StringComparison.Ordinal))
                    return;
                _ubicacion = value;
                RaisePropertyChanged("ubicacion");
            }
        }
        Entry _entryAddress;
        public Entry entryAddress
        {
            get { return _entryAddress; }
            set
            {
                if (Equals(_entryAddress, value))
                    return;
                _entryAddress = value;
                RaisePropertyChanged("entryAddress");
            }
        }    

        Command _SavePosition;
        public Command SavePosition
        {
            get { return _SavePosition; }
            set
            {
                if (Equals(_SavePosition, value))
                    return;
                _SavePosition = value;
                RaisePropertyChanged("SavePosition");
            }
        }

        Map _map;
        /// <summary>
        /// Set in Init from the page element named "map" and used on phones; mapTablet is used
        /// otherwise. SavePosition and DrawArea write to both maps, so both must be found on the
        /// page.
        /// </summary>
        public Map map
        {
            get { return _map; }
            set
            {
                if (Equals(_map, value))
                    return;
                _map = value;
                RaisePropertyChanged("map");
            }
        }


        Map _mapTablet;
        public Map mapTablet
        {
            get { return _mapTablet; }
            set
            {
                if (Equals(_mapTablet, value))
                    return;
                _mapTablet = value;
                RaisePropertyChanged("mapTablet");
            }
        }


        CameraUpdate _firstposition;
        /// <summary>
        /// Initial camera, built in Init at zoom level 10 over the stored coordinates.
        /// </summary>
        public CameraUpdate FirstPosition
        {
            get { return _firstposition; }
            set
            {
                if (Equals(_firstposition, value))
                    return;
                _firstposition = value;
                RaisePropertyChanged("FirstPosition");
            }
        }

        Command _searchbar;
        public Command SearchBarCommand
        {
            get { return _searchbar; }
            set
            {
                if (Equals(_searchbar, value))
                    return;
                _searchbar = value;
                RaisePropertyChanged("SearchBarCommand");
            }
        }
        /// <summary>
        /// Computed from ShowSearchBar and has no setter, so the ShowSearchBar setter has to raise
        /// its change notification.
        /// </summary>
        public string icon_search
        {
            get
            {
                if (ShowSearchBar)
                {
                    return "Search";
                }
                return "search_gray";
            }
        }

        bool _showSearchBar = false;
        public bool ShowSearchBar
        {
            get { return _showSearchBar; }
            set
            {
                if (_showSearchBar == value)
                {
                    return;
                }
                _showSearchBar = value;
                // icon_search and NotShowSearchBar are derived from this value, and their bindings
                // refresh only because they are raised here as well.
                RaisePropertyChanged("icon_search");
                RaisePropertyChanged("NotShowSearchBar");
                RaisePropertyChanged("ShowSearchBar");
            }
        }

        public bool NotShowSearchBar
        {
            get
            {
                return !ShowSearchBar;
            }

        }
        #endregion

        //Constructor
        public MapaPageModel()
        {
            geocoder = new Geocoder();
            List_places = new List<ModelView.PlaceMark>();
            cliente = new clienteModel();
            conexion = new Connectivity();
            saveAddress = new contactAddress();
            ubicacion_actual = new contactAddress();
            lista_tafiras = new List<vw_Tariffs>();
            SearchBarCommand = new Command(() =>
            {
                ChangeStatusSeachBar();
            });
            // Checks connectivity first and moves focus to the address entry only when online.
            // entryAddress is found in Init, so before Init runs it is null.
            FocusSearch = new Command(async () =>
            {
                if (!await conexion.CheckConnect())
                {
                    MessageBox box = new MessageBox("belneren_basic_icons_attention", VALIDATE_MAP_CONEXION
                    , "belneren_basic_icons_line_arrow_right");
                    await box.Show();
                }
                else
                {
                    entryAddress.Focus();
                }
            });

            BackTo = new Command(async () =>
            {
                await CoreMethods.PopPageModel(false, true);
            });
            // Runs after a long press passes the zoom check. status acts as a busy flag: it is set
            // to 1 on entry and back to 0 on every exit path, including the catch, so presses that
            // arrive during a save do nothing.
            SavePosition = new Command<MapLongClickedEventArgs>(async (MapLongClickedEventArgs e) =>
            {
                try
                {
                    if (status == 0)
                    {
                        status = 1;
                        if (!await conexion.CheckConnect())
                        {
                            MessageBox box = new MessageBox("belneren_basic_icons_attention", VALIDATE_MAP_CONEXION,
                              "belneren_basic_icons_line_arrow_right");
                            await box.Show();
                        }
                        else
                        {
                            var action = new MessageBoxQuestion(QUESTION_MAP);
                            var confirmed = await action.Show();
                            // Stays 0 unless some tariff's bounds contain the pressed point, so 0
                            // means no coverage.
                            var genTariffsId = 0;

                            if (confirmed == true)
                            {
                                // The prompt is pre-filled with the current address name. An empty
                                // or null reply takes the else branch and aborts without saving.
                                var answer = await UserDialogs.Instance.PromptAsync(new PromptConfig()
                                {
                                    Title = ADDNAMEUBICATE,
                                    Text = ubicacion_actual.name,
                                    OkText = stringAccept,
                                    CancelText = stringCancel
                                });
                                if (!string.IsNullOrEmpty(answer.Text))
                                {

                                    UserDialogs.Instance.ShowLoading(REGISTER_ADDRESS,
                                    MaskType.Black);
                                    // The chosen point replaces any existing pins and is added to
                                    // both the phone and the tablet map, so either view shows it.
                                    if (map.Pins.Count > 0)
                                        map.Pins.Clear();
                                    map.Pins.Add(new Pin
                                    {
                                        Position = new Position(e.Point.Latitude, e.Point.Longitude),
                                        Label = "",
                                        Address = ""
                                    });

                                    if (mapTablet.Pins.Count > 0)
                                        mapTablet.Pins.Clear();
                                    mapTablet.Pins.Add(new Pin
                                    {
                                        Position = new Position(e.Point.Latitude, e.Point.Longitude),
                                        Label = "",
                                        Address = ""
                                    });

                                    // The point-in-area tests run off the UI thread, and DrawArea
                                    // marshals its own polygon drawing back to the main thread.
                                    // Tariffs are scanned in priority order and the loop stops at
                                    // the first match.
                                    await Task.Run(async () =>
                                    {
                                        if (lista_tafiras == null || lista_tafiras.Count == 0)
                                            lista_tafiras = db.GetList<vw_Tariffs>(t => t.tenantId == ubicacion_actual.tenantId && t.active == true).OrderBy(a => a.priority).ToList();
                                        if (lista_tafiras != null)
                                        {
                                            foreach (var item in lista_tafiras)
                                            {
                                                if (!string.IsNullOrEmpty(item.bounds) && await DrawArea(e.Point.Latitude, e.Point.Longitude, item.bounds))
                                                {
                                                    genTariffsId = item.genTariffsId;
                                                    break;
                                                }
                                            }
                                        }
                                    });

                                    // Outside every area the user is warned. The save is refused
                                    // only when the address's validateArea flag is set; otherwise
                                    // it continues and stores genTariffsId as 0.
                                    if (genTariffsId == 0)
                                    {
                                        UserDialogs.Instance.HideLoading();
                                        var validate_direccion = new MessageBox("belneren_basic_icons_attention", NOT_COVERAGE_VALIDATE,
                                      "belneren_basic_icons_line_arrow_right");
                                        await validate_direccion.Show();
                                        if (ubicacion_actual.validateArea)
                                        {
                                            UserDialogs.Instance.HideLoading();
                                            status = 0;
                                            return;
                                        }
                                    }

                                    // Reverse geocoding may return no results, in which case
                                    // FirstOrDefault yields null and the address line is saved as
                                    // null.
                                    var possibleAddresses = await geocoder.GetAddressesForPositionAsync(new Position(e.Point.Latitude, e.Point.Longitude));

                                    var address = possibleAddresses.FirstOrDefault();

                                    saveAddress = SaveAddress(new Position(e.Point.Latitude, e.Point.Longitude), answer.Text, address, "", genTariffsId);

                                    UserDialogs.Instance.HideLoading();
                                    var success_direccion = new MessageBox("belneren_basic_icons_ok", SUCCESS_REGISTER_ADDRESS,
                                  "belneren_basic_icons_line_arrow_right");
                                    await success_direccion.Show();

                                    // Hands the saved record back to the previous page model;
                                    // status is reset only after this returns.
                                    await CoreMethods.PopPageModel(saveAddress, false, true);

                                    answer = null;

                                }
                                else
                                {

                                    var noName = new MessageBox("belneren_basic_icons_attention", NONAMEADRESS,
                                       "belneren_basic_icons_line_arrow_right");
                                    await noName.Show();
                                    status = 0;
                                    return;
                                }
                            }
                        }

                        // Reached after a completed save, after the offline warning and after a
                        // declined confirmation, which frees the command for the next press.
                        status = 0;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure hides the loading overlay, is reported to App Center and
                    // releases the busy flag so the user can retry.
                    UserDialogs.Instance.HideLoading();
                    Crashes.TrackError(ex);
                    status = 0;
                }
            });
        }

        public override async void Init(object initData)
        {
            base.Init(initData);

            // initData must be a contactAddress whose latitude and longitude have values, because
            // the .Value reads below throw on null.
            ubicacion_actual = (contactAddress)initData;
            // The controls are looked up by name on the bound page, so the page's element names
            // must match these strings.
            map = (Map)CurrentPage.FindByName("map");
            mapTablet = (Map)CurrentPage.FindByName("mapTablet");
            entryAddress = (Entry)CurrentPage.FindByName("entryAddress");

            FirstPosition = Xamarin.Forms.GoogleMaps.CameraUpdateFactory.
                NewPositionZoom(new Position(ubicacion_actual.latitude.Value, ubicacion_actual.longitude.Value), 10);
            // Not awaited: GetLocation is async void and catches its own errors, so Init carries
            // on while the map is positioned and coverage is checked.
            GetLocation();

            UserDialogs.Instance.HideLoading();
            if (Device.Idiom == TargetIdiom.Phone)
            {
                map.MapLongClicked += async (sender, e) =>
                {
                    // Zoom is estimated from the visible span: scale averages the latitude and
                    // longitude degrees, and zoom is floor(log2(360 / scale)). A 0.02° span gives
                    // 360 / 0.02 = 18000, log2 ≈ 14.1 and zoom 14, so the press is accepted. A
                    // 0.001° span gives 18 and shows AlejeMASMap, and a 0.1° span gives 11 and
                    // shows AcerqueMASMap.
                    double scale = (map.VisibleRegion.LatitudeDegrees + map.VisibleRegion.LongitudeDegrees) / 2;
                    int zoom = (int)Math.Floor(Math.Log(360 / scale, 2));

                    if (zoom > 16)
                    {
                        var validate_map = new MessageBox("belneren_basic_icons_attention", AlejeMASMap,
                        "belneren_basic_icons_line_arrow_right");
                        await validate_map.Show();
                    }
                    else if (zoom < 13)
                    {
                        var validate_map = new MessageBox("belneren_basic_icons_attention", AcerqueMASMap,
                                           "belneren_basic_icons_line_arrow_right");
                        await validate_map.Show();
                    }
                    else
                    {
                        SavePosition.Execute(e);
                    }

                };
            }
            else
            {
                // Applies the same accepted zoom window of 13 to 16 inclusive to the tablet map.
                mapTablet.MapLongClicked += async (sender, e) =>
                 {
                     double scale = (mapTablet.VisibleRegion.LatitudeDegrees + mapTablet.VisibleRegion.LongitudeDegrees) / 2;
                     int zoom = (int)Math.Floor(Math.Log(360 / scale, 2));

                     if (zoom > 16)
                     {
                         var validate_map = new MessageBox("belneren_basic_icons_attention", AlejeMASMap,
                          "belneren_basic_icons_line_arrow_right");
                         await validate_map.Show();
                     }
                     else if (zoom < 13)
                     {
                         var validate_map = new MessageBox("belneren_basic_icons_attention", AcerqueMASMap,
                                           "belneren_basic_icons_line_arrow_right");
                         await validate_map.Show();
                     }
                     else
                     {
                         SavePosition.Execute(e);
                     }

                 };
            }
        }

        /// <summary>
        /// Updates ubicacion_actual in place when it already has an Id; otherwise it inserts a new
        /// address owned by the connected user's contact. Both paths stamp the current time, set
        /// contactAddressTypeId to 1 and the connected user's tenant, and return the stored object.
        /// </summary>
        private contactAddress SaveAddress(Position position, string nameAddress, string addressLine, string postalCode, int genTariffId)
        {
            if (ubicacion_actual.Id != 0)
            {
                ubicacion_actual.active = true;
                ubicacion_actual.addressLine = addressLine;
                ubicacion_actual.contactId = ubicacion_actual.contactId;
                ubicacion_actual.insertDateTime = DateTime.Now;
                ubicacion_actual.latitude = position.Latitude;
                ubicacion_actual.longitude = position.Longitude;
                ubicacion_actual.name = nameAddress;
                ubicacion_actual.postalCode = postalCode;
                ubicacion_actual.tenantId = userConnected.tenantId;
                ubicacion_actual.contactAddressTypeId = 1;
                ubicacion_actual.genTariffsId = genTariffId;

                db.Update(ubicacion_actual);
                // When the edited address is the employee's preferred one, the in-memory employee
                // copy gets the new address line so that it matches the database.
                if (ubicacion_actual.contactAddressId == variablesGlobal.current_employee.PreferredContactAddressId)
                {
                    variablesGlobal.current_employee.addressLine = addressLine;
                }
                return ubicacion_actual;

            }
            else {
                var contactAddress = new contactAddress();
                contactAddress.active = true;
                contactAddress.addressLine = addressLine;
                contactAddress.contactId = userConnected.contactId;
                contactAddress.insertDateTime = DateTime.Now;
                contactAddress.latitude = position.Latitude;
                contactAddress.longitude = position.Longitude;
                contactAddress.name = nameAddress;
                contactAddress.postalCode = postalCode;
                contactAddress.tenantId = userConnected.tenantId;
                contactAddress.contactAddressTypeId = 1;       
                contactAddress.genTariffsId = genTariffId;

                db.Insert(contactAddress);
                return contactAddress;
            }

           
        }
        /// <summary>
        /// Acts only when both stored coordinates are non-null and non-zero. A latitude or
        /// longitude of 0.0 is treated as no location, so no pin is added and no coverage check
        /// runs.
        /// </summary>
        async void GetLocation()
        {
            try
            {
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    if (ubicacion_actual.latitude != null && ubicacion_actual.longitude != null &&
                        ubicacion_actual.latitude != 0.0 && ubicacion_actual.longitude != 0.0)
                    {
                        // Centres the map on the stored point with a 0.2 mile radius and pins it,
                        // labelled with the address name or with the fallback text when the name
                        // is empty.
                        map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Convert.ToDouble(ubicacion_actual.latitude),
                        Convert.ToDouble(ubicacion_actual.longitude)), Xamarin.Forms.GoogleMaps.Distance.FromMiles(.2)));

                        //Agregamos el Pin del mapa
                        map.Pins.Add(new Pin
                        {
                            Position = new Position(Convert.ToDouble(ubicacion_actual.latitude), Convert.ToDouble(ubicacion_actual.longitude)),
                            Label = string.IsNullOrEmpty(ubicacion_actual.name)?"Mi Ubicación":ubicacion_actual.name,
                            Address = ubicacion_actual.addressLine
                        });

                        // Not awaited. If the point lies outside every tariff area, the coverage
                        // warning appears later on the main thread.
                        ValidateLocation(Convert.ToDouble(ubicacion_actual.latitude), Convert.ToDouble(ubicacion_actual.longitude));
                    }
                }
                else {
                    if (ubicacion_actual.latitude != null && ubicacion_actual.longitude != null &&
                        ubicacion_actual.latitude != 0.0 && ubicacion_actual.longitude != 0.0)
                    {
                        mapTablet.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Convert.ToDouble(ubicacion_actual.latitude),
                        Convert.ToDouble(ubicacion_actual.longitude)), Xamarin.Forms.GoogleMaps.Distance.FromMiles(.2)));

                        //Agregamos el Pin del mapa
                        mapTablet.Pins.Add(new Pin
                        {
                            Position = new Position(Convert.ToDouble(ubicacion_actual.latitude), Convert.ToDouble(ubicacion_actual.longitude)),
                            Label = string.IsNullOrEmpty(ubicacion_actual.name) ? "Mi Ubicación" : ubicacion_actual.name,
                            Address = ubicacion_actual.addressLine
                        });
                        ValidateLocation(Convert.ToDouble(ubicacion_actual.latitude), Convert.ToDouble(ubicacion_actual.longitude));
                    }
                }
                
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

        }

        /// <summary>
        /// Reloads the tariff cache from the database on every call. When no tariff bounds contain
        /// the point it shows a warning dialog on the main thread, and when the point is covered it
        /// shows nothing.
        /// </summary>
        private async void ValidateLocation(double latitud, double longitud)
        {
            var validateArea = false;
            if (!await Task.Run(async () =>
            {
                // An empty list leaves validateArea false, so a tenant with no active tariffs
                // always gets the warning.
                lista_tafiras = db.GetList<vw_Tariffs>(t => t.tenantId == ubicacion_actual.tenantId && t.active == true).OrderBy(a => a.priority).ToList();
                if(lista_tafiras != null){
                    var cantAreas = lista_tafiras.Count;
                    for (int i = 0; i < cantAreas; i++)
                    {
                        if (!string.IsNullOrEmpty(lista_tafiras[i].bounds) && await DrawArea(latitud, longitud, lista_tafiras[i].bounds))
                        {
                            validateArea = true;
                            break;
                        }
                    }
                }
                return validateArea;
            }))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    UserDialogs.Instance.HideLoading();
                    var validate_direccion = new MessageBox("belneren_basic_icons_attention", NOT_COVERAGE_VALIDATE,
                                 "belneren_basic_icons_line_arrow_right");
                    await validate_direccion.Show();
                });
            }


        }
        /// <summary>
        /// Parses bounds as rings separated by '/', with points separated by ';' and each point
        /// written as longitude,latitude. Each ring is drawn on both maps as a grey polygon and
        /// then tested by counting ray crossings. The method is async but awaits nothing, so it
        /// runs synchronously on the caller's thread.
        /// </summary>
        public async Task<bool> DrawArea(double lat, double lon, string bounds)
        {
            var stateAreaEntered = false;
            // Empty segments from a leading, trailing or doubled '/' are skipped.
            foreach (var item in bounds.Split('/').Where(a => a != ""))
            {
                var area = new Polygon { StrokeColor = Color.Black, FillColor = Color.FromHex("#66BDBDBD") };
                foreach (var item2 in item.Split(';'))
                {
                    // Fields are parsed with the invariant culture, so the decimal separator must
                    // be '.'. A point written "2,1" becomes Position(1, 2). Points with fewer than
                    // two fields are ignored, and unparsable ones are reported and dropped, which
                    // leaves the ring with fewer vertices.
                    string[] pointsArray = item2.Split(',');
                    if (pointsArray.Length > 1)
                    {
                        try
                        {
                            area.Positions.Add(new Position(Convert.ToDouble(pointsArray[1], CultureInfo.InvariantCulture), Convert.ToDouble(pointsArray[0], CultureInfo.InvariantCulture)));
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                        }
                    }
                }

                // Polygon collections belong to the UI thread and DrawArea is called from
                // Task.Run, so the additions are marshalled. Every call adds its rings to the maps
                // again.
                Device.BeginInvokeOnMainThread(() =>
                {
                    map.Polygons.Add(area);
                    mapTablet.Polygons.Add(area);
                });


                // Ray casting: j trails i, so each pass examines the edge from vertex j to vertex
                // i, starting with the closing edge from the last vertex to the first. For the
                // square (0,0),(0,10),(10,10),(10,0) given as (lat,lon) and the point (5,5), the
                // edge (10,0)→(0,0) straddles but fails 5 < 0. Only the edge (0,10)→(10,10) flips
                // the flag, so the result is true.
                for (int i = 0, j = area.Positions.Count() - 1; i < area.Positions.Count(); j = i++)
                {
                    // The straddle test comes first and && short-circuits, so the division never
                    // runs on an edge whose two latitudes are equal. The flag is not reset between
                    // rings, so the result is the combined parity over all rings in bounds.
                    if (((area.Positions[i].Latitude > lat) != (area.Positions[j].Latitude > lat)) &&
                        (lon < (area.Positions[j].Longitude - area.Positions[i].Longitude) * (lat - area.Positions[i].Latitude) / (area.Positions[j].Latitude - area.Positions[i].Latitude) + area.Positions[i].Longitude))
                    {
                        stateAreaEntered = !stateAreaEntered;
                    }
                }
            }


            return stateAreaEntered;
        }
        /// <summary>
        /// Asks the geolocator for a fix with a 5 second timeout and returns it unchanged, null
        /// included.
        /// </summary>
        public async Task<Plugin.Geolocator.Abstractions.Position> GetCurrentPosition()
        {
            Plugin.Geolocator.Abstractions.Position position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(5));
            if (position == null) return null;
            else return position;
        }
        void ChangeStatusSeachBar()
        {
            ShowSearchBar = !ShowSearchBar;
        }
    }
}
