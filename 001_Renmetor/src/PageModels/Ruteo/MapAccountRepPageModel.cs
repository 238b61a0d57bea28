/*
 * A page model for a map that shows a numbered pin for each positioned log entry of a
 * RouteMapManagerModel, labelled with the matching sales rep's name. Init must receive that model.
 * It takes the model's salesRep list and looks up the page's Image and Map by name. It then adds
 * the pins and centres the map on the first entry that has a position. The bindable properties
 * raise a change notification only when the new value differs from the current one.
 */
using System;
using Renmetor.Modelo;
using Xamarin.Forms;
using System.Linq;
using Xamarin.Forms.GoogleMaps;
using Renmetor.Helpers;
using System.Collections.ObjectModel;

namespace Renmetor.PageModels.Ruteo
{
    public class MapAccountRepPageModel : BasePageModel
    {
        clienteModel cliente = new clienteModel();
        /// <summary>
        /// sales starts empty and is replaced in Init by the list from the init data. The pin loop
        /// then searches that list for each entry's rep name.
        /// </summary>
        ObservableCollection<SalesRep> sales = new ObservableCollection<SalesRep>();
        #region Propiedades
        public Image ImageLoad
        {
            get
            {
                return imageLoad;
            }
            set
            {
                // The equality check skips the notification when the same object is assigned
                // again.
                if (object.Equals(imageLoad, value))
                    return;
                imageLoad = value;
                RaisePropertyChanged(nameof(ImageLoad));

            }
        }

        public Command DownLoadCommand
        {
            get
            {
                return downLoadCommand;
            }
            set
            {
                if (object.Equals(downLoadCommand, value))
                    return;
                downLoadCommand = value;
                RaisePropertyChanged(nameof(DownLoadCommand));

            }
        }




        public Command BackTo
        {
            get
            {
                return backTo;
            }
            set
            {
                if (object.Equals(backTo, value))
                    return;
                backTo = value;
                RaisePropertyChanged(nameof(BackTo));

            }
        }

        /// <summary>
        ///  Mapa
        /// </summary>


        public Map map
        {
            get
            {
                return map1;
            }
            set
            {
                if (object.Equals(map1, value))
                    return;
                map1 = value;
                RaisePropertyChanged(nameof(map));
            }
        }
        public RouteMapManagerModel Logs
        {
            get
            {
                return log;
            }
            set
            {
                if (object.Equals(log, value))
                    return;
                log = value;
                RaisePropertyChanged(nameof(Logs));

            }
        }



        public int quantityInRouteAction
        {
            get
            {
                return InRouteAct;
            }

            set
            {
                // The three counters compare ints with ==, so assigning the current value raises
                // no notification.
                if (InRouteAct == value)
                    return;

                InRouteAct = value;
                RaisePropertyChanged(nameof(quantityInRouteAction));
            }
        }

        public int quantityOutRoute
        {
            get
            {
                return OutRoute;
            }

            set
            {
                if (OutRoute == value)
                    return;

                OutRoute = value;
                RaisePropertyChanged(nameof(quantityOutRoute));
            }
        }

        public int quantityInRouteNoAction
        {
            get
            {
                return InRouteNoAct;
            }

            set
            {
                if (InRouteNoAct == value)
                    return;

                InRouteNoAct = value;
                RaisePropertyChanged(nameof(quantityInRouteNoAction));
            }
        }
        private ValidateList validate = new ValidateList();
        private Image imageLoad;
        private Command downLoadCommand;
        private Command backTo;
        private Map map1;
        private RouteMapManagerModel log;
        private int InRouteAct;
        private int OutRoute;
        private int InRouteNoAct;
        #endregion Propiedades
        #region Constructores
        public MapAccountRepPageModel()
        {
            BackTo = new Command(async () =>
            {
                // BackTo pops this page model as a non-modal page with animation.
                await CoreMethods.PopPageModel(
               modal: false
               , animate: true);
            });

            DownLoadCommand = new Command(async () =>
            {

            });

        }
        #endregion
        #region Metodos sobrescritos
        public override void Init(object initData)
        {
            base.Init(initData);
            // initData must be a RouteMapManagerModel. Any other type throws an
            // InvalidCastException here. A null value leaves Logs null, so reading salesRep on the
            // next line throws.
            Logs = (RouteMapManagerModel)initData;
            sales = Logs.salesRep;
            // FindByName returns null when the page has no element with that name. If "map" is
            // missing, the pin loop below fails on map.Pins.
            this.ImageLoad = CurrentPage.FindByName<Image>("ImageLoad");
            this.map = CurrentPage.FindByName<Map>("map");
            for (int i = 0; i < Logs.ListLog.Count; i++)
            {

                // imagen is the entry's 1-based position in ListLog, so the third entry uses
                // "blue_3.png". Skipped entries still use up their number.
                var imagen = (i + 1);
                // Entries at 0,0 get no pin.
                if (Logs.ListLog[i].latitude != 0 || Logs.ListLog[i].longitude != 0)
                {
                    // This finds the first rep whose accountRepId matches the entry's. Name is
                    // null when no rep matches, and that entry then gets no pin.
                    var Name = sales.Where(a => a.accountRepId == Logs.ListLog[i].accountRepId).Select(a => a.name).FirstOrDefault();
                    // Left empty when gpsDate has no value.
                    string Labeltext = Logs.ListLog[i].gpsDate.HasValue ? "Hace " + (DateTime.Now - Logs.ListLog[i].gpsDate).Value.TotalMinutes + " minutos" : "";
                    // The label uses the raw TotalMinutes value, a double, so a position 90
                    // seconds old reads "Hace 1.5 minutos" with the current culture's decimal
                    // separator, and the value is not rounded.
                    if (Name != null)
                    {
                        // The pin's Position takes latitude and then longitude, and its icon is
                        // loaded by file name from the platform bundle.
                        map.Pins.Add(new Pin()
                        {
                            Position = new Position(Logs.ListLog[i].latitude, Logs.ListLog[i].longitude),
                            Label = Name,
                            Address = Labeltext,
                            Icon =
                          BitmapDescriptorFactory.FromBundle("blue_" + imagen + ".png"),
                        });
                    }
                }


            }

            // Centres a 5-mile radius on the first log entry that has a position; the map is not
            // moved when there is none.
            for (int j = 0; j < Logs.ListLog.Count; j++)
            {
                if (Logs.ListLog[j].latitude != 0 || Logs.ListLog[j].longitude != 0)
                {
                    // The radius is five miles, and the true argument animates the move.
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Logs.ListLog[j].latitude, Logs.ListLog[j].longitude), Distance.FromMiles(5)), true);
                    break;
                }
            }

        }

        #endregion;
    }

}
