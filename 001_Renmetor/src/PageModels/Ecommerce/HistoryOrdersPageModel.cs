/*
 * Holds the bindable state of an order history screen: a list of order headers, the selected
 * order, search text, search bar visibility and progress widgets, plus the commands a view can
 * bind to. Each property with a setter compares the new value with the stored one and raises
 * PropertyChanged only on a change, so bindings refresh only when something differs. The
 * constructor wires the search, edit, tracking, delete, download and back commands to methods of
 * this page model. The SearchText setter passes each new text straight into SearchCommand, so
 * typing filters without a separate trigger. Selecting an order moves the IsSelected flag from the
 * previously flagged header in Orders to the new one.
 */
using FreshMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Renmetor.Helpers;
using System.Net.Http;
using Xamarin.Auth;
using FFImageLoading.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class HistoryOrdersPageModel : BasePageModel
    {

        Modelo.clienteModel customer = new Modelo.clienteModel();

        /// <summary>
        /// Text for a waiting label; it starts as a downloading message and keeps it until
        /// something sets a different text.
        /// </summary>
        private string _waitlb = "Descargando informacion...";
        public string waitlb
        {

            get { return _waitlb; }
            set
            {

                // Ordinal comparison is case-sensitive, so a value that differs only in letter
                // case still counts as a change and raises the event.
                if (string.Equals(_waitlb, value, StringComparison.Ordinal))
                    return;

                _waitlb = value;
                RaisePropertyChanged("waitlb");
            }
        }

        private Command _TrackingCommand;
        public Command TrackingCommand
        {
            get { return _TrackingCommand; }
            set
            {
                // Command properties are guarded by Object.Equals, so assigning the same Command
                // instance again raises nothing; the constructor assigns each wired command once.
                if (Object.Equals(_TrackingCommand, value))
                    return;

                _TrackingCommand = value;
                RaisePropertyChanged("TrackingCommand");
            }
        }

        private Command _OrderListCommand;
        public Command OrderListCommand
        {
            get { return _OrderListCommand; }
            set
            {
                if (Object.Equals(_OrderListCommand, value))
                    return;

                _OrderListCommand = value;
                RaisePropertyChanged("OrderListCommand");
            }
        }

        private Command _ViewCommand;
        public Command ViewCommand
        {
            get { return _ViewCommand; }
            set
            {
                if (Object.Equals(_ViewCommand, value))
                    return;

                _ViewCommand = value;
                RaisePropertyChanged("ViewCommand");
            }
        }

        private Command _ShoopingCarCommand;
        public Command ShoopingCarCommand
        {
            get { return _ShoopingCarCommand; }
            set
            {
                if (Object.Equals(_ShoopingCarCommand, value))
                    return;

                _ShoopingCarCommand = value;
                RaisePropertyChanged("ShoopingCarCommand");
            }
        }

        private Command _DeleteOrderCommand;
        public Command DeleteOrderCommand
        {
            get { return _DeleteOrderCommand; }
            set
            {
                if (Object.Equals(_DeleteOrderCommand, value))
                    return;

                _DeleteOrderCommand = value;
                RaisePropertyChanged("DeleteOrderCommand");
            }
        }

        private Command _EditOrderCommand;
        public Command EditOrderCommand
        {
            get { return _EditOrderCommand; }
            set
            {
                if (Object.Equals(_EditOrderCommand, value))
                    return;

                _EditOrderCommand = value;
                RaisePropertyChanged("EditOrderCommand");
            }
        }

        private Command _SearchCommand;
        public Command SearchCommand
        {
            get { return _SearchCommand; }
            set
            {
                if (Object.Equals(_SearchCommand, value))
                    return;

                _SearchCommand = value;
                RaisePropertyChanged("SearchCommand");
            }
        }

        private Command _DownLoadCommand;
        public Command DownLoadCommand
        {
            get { return _DownLoadCommand; }
            set
            {
                if (Object.Equals(_DownLoadCommand, value))
                    return;

                _DownLoadCommand = value;
                RaisePropertyChanged("DownLoadCommand");
            }
        }

        private Command _TripCommand;
        public Command TripCommand
        {
            get { return _TripCommand; }
            set
            {
                if (Object.Equals(_TripCommand, value))
                    return;

                _TripCommand = value;
                RaisePropertyChanged("TripCommand");
            }
        }

        private Command _DriverProfileCommand;
        public Command DriverProfileCommand
        {
            get { return _DriverProfileCommand; }
            set
            {
                if (Object.Equals(_DriverProfileCommand, value))
                    return;

                _DriverProfileCommand = value;
                RaisePropertyChanged("DriverProfileCommand");
            }
        }

        /// <summary>
        /// Both ListView instances are created along with the page model itself, and neither is
        /// exposed through a bindable property.
        /// </summary>
        ListView listOrders = new ListView();
        ListView listOrdersTablet = new ListView();

        DownLoadFirstTime downLoad = new DownLoadFirstTime();
        FillList listFill = new FillList();

        Modelo.BELNEREN.BELNEREN_OrderViewModel BELNEREN_Order = new Modelo.BELNEREN.BELNEREN_OrderViewModel();
        Modelo.BELNEREN.OrderContracts BELNEREN_Header = new Modelo.BELNEREN.OrderContracts();

        List<Modelo.SQL.orderDetail> listDetail = new List<Modelo.SQL.orderDetail>();

        CalculateAmount convert = new CalculateAmount();
        SyncFirstTime syncBELNEREN = new SyncFirstTime();
        ModelView.CheckOut parameter_info = new ModelView.CheckOut();

        bool conex;
        bool host;

        private Command _SearchBarCommand;
        public Command SearchBarCommand
        {
            get { return _SearchBarCommand; }
            set
            {
                if (Object.Equals(_SearchBarCommand, value))
                    return;

                _SearchBarCommand = value;
                RaisePropertyChanged("SearchBarCommand");
            }
        }

        /// <summary>
        /// The progress bar and label are real views created eagerly, so a view binding to them
        /// gets non-null controls from the start.
        /// </summary>
        ProgressBar _progressBar = new ProgressBar();
        public ProgressBar progressBar
        {
            get
            {
                return _progressBar;
            }
            set
            {
                if (Object.Equals(_progressBar, value))
                    return;

                _progressBar = value;
                RaisePropertyChanged("progressBar");
            }
        }

        Label _progresslb = new Label();
        public Label progresslb
        {
            get
            {
                return _progresslb;
            }
            set
            {
                if (Object.Equals(_progresslb, value))
                    return;

                _progresslb = value;
                RaisePropertyChanged("progresslb");
            }
        }

        /// <summary>
        /// ImageLoad and imgActiveIcon have no initializer, so they stay null until something
        /// assigns them, and bindings read null meanwhile.
        /// </summary>
        Image _ImageLoad;
        public Image ImageLoad
        {
            get
            {
                return _ImageLoad;
            }
            set
            {
                if (Object.Equals(_ImageLoad, value))
                    return;

                _ImageLoad = value;
                RaisePropertyChanged("ImageLoad");
            }
        }

        CachedImage _imgActiveIcon;
        public CachedImage imgActiveIcon
        {
            get
            {
                return _imgActiveIcon;
            }
            set
            {
                if (Object.Equals(_imgActiveIcon, value))
                    return;

                _imgActiveIcon = value;
                RaisePropertyChanged("imgActiveIcon");
            }
        }

        bool _menu;
        public bool menu
        {
            get { return _menu; }
            set
            {
                if (_menu == value)
                    return;

                _menu = value;
                RaisePropertyChanged("menu");
            }
        }

        /// <summary>
        /// Orders is a plain List, so a notification fires only when a different list instance is
        /// assigned; adding to or removing from the current list, or assigning that same instance
        /// again, raises nothing, and bound views will not refresh from it.
        /// </summary>
        private List<Modelo.orderHeader> _Orders;
        public List<Modelo.orderHeader> Orders
        {
            get { return _Orders; }
            set
            {
                if (Object.Equals(_Orders, value))
                    return;

                _Orders = value;
                RaisePropertyChanged("Orders");
            }
        }

        private string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // The equality guard also keeps the filter from running again when the same text
                // is assigned, for example when a binding writes back an unchanged value.
                if (string.Equals(_searchText, value, StringComparison.Ordinal))
                    return;

                _searchText = value;
                RaisePropertyChanged("SearchText");

                // Every distinct text, including null or empty, goes to SearchCommand, which the
                // constructor wires to FilterOrders; the null-conditional skips the call while
                // SearchCommand is still null.
                SearchCommand?.Execute(value);
            }
        }

        /// <summary>
        /// Computed icon name with no backing field: search_gray while the bar is hidden and Search
        /// while it is shown, so its change notification has to come from the ShowSearchBar setter.
        /// </summary>
        public string icon_search
        {
            get
            {
                if (!ShowSearchBar)
                    return "search_gray";
                else
                    return "Search";
            }
        }

        bool _ShowSearchBar;
        public bool ShowSearchBar
        {
            get
            {
                return _ShowSearchBar;
            }
            set
            {
                if (_ShowSearchBar == value)
                    return;

                // Raising icon_search and NotShowSearchBar here is what refreshes those derived
                // getters; without it, bindings to them would keep stale values. Example: setting
                // true turns the icon from search_gray to Search and NotShowSearchBar from true to
                // false.
                _ShowSearchBar = value;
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


        Modelo.orderHeader _orderSelected;
        public Modelo.orderHeader OrderSelected
        {
            get
            {
                return _orderSelected;
            }
            set
            {
                if (Object.Equals(_orderSelected, value))
                    return;

                _orderSelected = value;
                RaisePropertyChanged("OrderSelected");

                // Assigning null skips the flag update, so the previously flagged header keeps
                // IsSelected set.
                if (_orderSelected != null)
                {
                    // Unflags the first header in Orders that is marked selected, then flags the
                    // new selection; this reads Orders, so Orders needs to be assigned before a
                    // non-null order is selected.
                    var isActive = Orders.Where(a => a.IsSelected).FirstOrDefault();

                    if (isActive != null)
                        isActive.IsSelected = false;

                    _orderSelected.IsSelected = true;

                    OrderSelected = _orderSelected;


                }

            }
        }

        bool _ShowTrackingOrders;
        public bool ShowTrackingOrders
        {
            get
            {
                return _ShowTrackingOrders;
            }
            set
            {
                if (_ShowTrackingOrders == value)
                    return;

                _ShowTrackingOrders = value;
                RaisePropertyChanged("ShowTrackingOrders");
            }
        }

        /// <summary>
        /// Creates the validator and wires each command to its handler; the handlers themselves run
        /// only when a bound control executes the command.
        /// </summary>
        public HistoryOrdersPageModel()
        {
            validate = new Helpers.ValidateList();

            SearchBarCommand = new Command(ChangeStatusSeachBar);
            EditOrderCommand = new Command(GoLayoutCarOrder);
            // Command takes a synchronous delegate, so the async lambda returns at its first
            // incomplete await and Execute does not wait for SeeTracking to finish.
            TrackingCommand = new Command(async () => await SeeTracking());
            DeleteOrderCommand = new Command(DeleteOrder);
            // Because SearchCommand is assigned here, every later distinct SearchText value
            // triggers FilterOrders through the setter.
            SearchCommand = new Command(FilterOrders);
            DownLoadCommand = new Command(DownLoadOrders);
            // Pops this page model off the FreshMvvm navigation stack, returning to the page that
            // pushed it.
            BackCommand = new Command(async () => await CoreMethods.PopPageModel());
        }
    }
}
