/*
 * Base view model for the app's pages. It holds bindable state that raises PropertyChanged only
 * when a value really changes, one static DataAcces shared by every page model, and a set of
 * helper objects per instance. The constructor opens the shared database the first time it is
 * needed. It then reads configuration flags and the logged-in user from the database, and picks
 * font sizes from the stored "Size" setting or from the device idiom. Init then finds the search
 * Entry on the page and loads the tax rate. CloseSession ends the session and opens the login page
 * through CoreMethods, and the remaining methods build images and count notifications from the
 * database.
 */
using FreshMvvm;
using Plugin.SecureStorage;
using Renmetor.Helpers;
using Renmetor.Language;
using Renmetor.Modelo;
using System;
using Renmetor.Datos;
using System.IO;
using Xamarin.Forms;
using DLToolkit.Forms.Controls;

namespace Renmetor.PageModels
{
    /// <summary>
    /// Shared base for the page models: it holds the common header, search, font-size and session
    /// state, the database access, and helpers for logout, images and notification counts.
    /// </summary>
    public class BasePageModel : TextLanguage
    {
		#region Public Properties

		private ImageSource logoSplash;
		public ImageSource LogoSplash
		{
			get { return logoSplash; }
			set
			{
				// Every property in this region follows this pattern. The setter returns early
				// when the new value is equal (compared ordinally for strings), so bindings get
				// PropertyChanged only on a real change, and setting the same value again does
				// nothing.
				if (Equals(logoSplash, value))
				{
					return;
				}
				logoSplash = value;
				RaisePropertyChanged(nameof(LogoSplash));
			}
		}


		/// <summary>
		/// Static, so one DataAcces is shared by every page model; the first constructor that finds
		/// it null creates it, and later instances reuse that same object.
		/// </summary>
		public static DataAcces db;

        public string stringSymbol
        {
            get { return symbol; }
            set
            {
                if (string.Equals(symbol, value, StringComparison.Ordinal))
                {
                    return;
                }
                symbol = value;
                RaisePropertyChanged(nameof(stringSymbol));
            }
        }

        private string symbol;

        //Buscador
        public string busqueda
        {
            get { return _busqueda; }
            set
            {
                if (string.Equals(_busqueda, value, StringComparison.Ordinal))
                {
                    return;
                }
                _busqueda = value;
                RaisePropertyChanged(nameof(busqueda));
            }
        }
        private string _busqueda;
        public string Icon
        {
            get { return _icon; }
            set
            {
                if (string.Equals(_icon, value, StringComparison.Ordinal))
                {
                    return;
                }
                _icon = value;
                RaisePropertyChanged(nameof(Icon));
            }
        }
        private string _icon = "atras";
        /// <summary>
        /// Works as a busy flag: 0 means idle. AboutPageModel.Back sets it to 1 around an awaited
        /// pop so that taps made during navigation are ignored.
        /// </summary>
        public int status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status == value)
                {
                    return;
                }
                _status = value;
                RaisePropertyChanged(nameof(status));
            }
        }
        private int _status=0;
        /// <summary>
        /// Stays at 0 unless Init finds the tax flag enabled and reads the configured rate into it.
        /// </summary>
        public decimal iva
        {
            get { return _iva; }
            set
            {
                if (Equals(_iva, value))
                {
                    return;
                }
                _iva = value;
                RaisePropertyChanged(nameof(iva));
            }
        }
        private decimal _iva;
        public Command MenuCommand
        {
            get { return _menuCommand; }
            set
            {
                if (Equals(_menuCommand, value))
                {
                    return;
                }
                _menuCommand = value;
                RaisePropertyChanged(nameof(MenuCommand));
            }
        }
        private Command _menuCommand;

        public Command BackCommand
        {
            get { return _backCommand; }
            set
            {
                if (Equals(_backCommand, value))
                {
                    return;
                }
                _backCommand = value;
                RaisePropertyChanged(nameof(BackCommand));
            }
        }
        private Command _backCommand;

        /// <summary>
        /// Assigned in Init by looking up an element named Buscar on the current page; it stays
        /// null until then, or if the page has no such element.
        /// </summary>
        public Entry Buscar
        {
            get { return _buscar; }
            set
            {
                if (Equals(_buscar, value))
                {
                    return;
                }
                _buscar = value;
                RaisePropertyChanged(nameof(Buscar));
            }
        }
        private Entry _buscar;

        public Entry BuscarIos
        {
            get { return _buscarIos; }
            set
            {
                if (Equals(_buscarIos, value))
                {
                    return;
                }
                _buscarIos = value;
                RaisePropertyChanged(nameof(BuscarIos));
            }
        }
        private Entry _buscarIos;

        public Command FocusSearch
        {
            get { return _focusSearch; }
            set
            {
                if (Equals(_focusSearch, value))
                {
                    return;
                }
                _focusSearch = value;
                RaisePropertyChanged(nameof(FocusSearch));
            }
        }
        private Command _focusSearch;
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible == value)
                {
                    return;
                }
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }
        private bool _isVisible = true;


        public bool isPending
        {
            get { return _isPending; }
            set
            {
                if (_isPending == value)
                {
                    return;
                }
                _isPending = value;
                RaisePropertyChanged(nameof(isPending));
            }
        }
        private bool _isPending;

        public bool isShowItemCode
        {
            get { return _isCode; }
            set
            {
                if (_isCode == value)
                {
                    return;
                }
                _isCode = value;
                RaisePropertyChanged(nameof(isShowItemCode));
            }
        }
        private bool _isCode;

        public bool isIvaAplicate
        {
            get { return _isIva; }
            set
            {
                if (_isIva == value)
                {
                    return;
                }
                _isIva = value;
                RaisePropertyChanged(nameof(isIvaAplicate));
            }
        }
        private bool _isIva;

        public bool isShowStock
        {
            get { return _isStock; }
            set
            {
                if (_isStock == value)
                {
                    return;
                }
                _isStock = value;
                RaisePropertyChanged(nameof(isShowStock));
            }
        }
        private bool _isStock;

        public bool isActiveCreateUsers
        {
            get { return _isCreateUsers; }
            set
            {
                if (_isCreateUsers == value)
                {
                    return;
                }
                _isCreateUsers = value;
                RaisePropertyChanged(nameof(isActiveCreateUsers));
            }
        }
        private bool _isCreateUsers;

        /// <summary>
        /// Separate from PendingNotification, which differs only in case; each one keeps its own
        /// value and raises its own change event.
        /// </summary>
        public int pendingNotifications
        {
            get { return _pendingNotifications; }
            set
            {
                if (_pendingNotifications == value)
                {
                    return;
                }
                _pendingNotifications = value;
                RaisePropertyChanged(nameof(pendingNotifications));
            }
        }
        private int _pendingNotifications;


        public string TitleHeader
        {
            get { return titleHeader; }
            set
            {
                if (string.Equals(titleHeader, value, StringComparison.Ordinal))
                {
                    return;
                }
                titleHeader = value;
                RaisePropertyChanged(nameof(TitleHeader));
            }
        }
        private string titleHeader;

        public string SubtitleHeader
        {
            get { return subtitleHeader; }
            set
            {
                if (string.Equals(subtitleHeader, value, StringComparison.Ordinal))
                {
                    return;
                }
                subtitleHeader = value;
                RaisePropertyChanged(nameof(SubtitleHeader));
            }
        }
        private string subtitleHeader;

        public string SearchItem
        {
            get { return searchItem; }
            set
            {
                if (string.Equals(searchItem, value, StringComparison.Ordinal))
                {
                    return;
                }
                searchItem = value;
                RaisePropertyChanged(nameof(SearchItem));
            }
        }
        private string searchItem;
        /// <summary>
        /// Starts true while IsTwoTitles starts false; this class never changes one when the other
        /// is set.
        /// </summary>
        public bool IsOneTitle
        {
            get { return _isOneTitle; }
            set
            {
                if (_isOneTitle == value)
                {
                    return;
                }
                _isOneTitle = value;
                RaisePropertyChanged(nameof(IsOneTitle));
            }
        }
        private bool _isOneTitle = true;

        public bool IsTwoTitles
        {
            get { return _isTwoTitles; }
            set
            {
                if (_isTwoTitles == value)
                {
                    return;
                }
                _isTwoTitles = value;
                RaisePropertyChanged(nameof(IsTwoTitles));
            }
        }
        private bool _isTwoTitles;
        public bool IsNotifications
        {
            get { return isNotifications; }
            set
            {
                if (isNotifications == value)
                {
                    return;
                }
                isNotifications = value;
                RaisePropertyChanged(nameof(IsNotifications));
            }
        }
        private bool isNotifications;
        public int PendingNotification
        {
            get { return pendingNotification; }
            set
            {
                if (pendingNotification == value)
                {
                    return;
                }
                pendingNotification = value;
                RaisePropertyChanged(nameof(PendingNotification));
            }
        }

        private int pendingNotification;

        /// <summary>
        /// The constructor sets the button flags from userConnected.IsB2B but never sets this
        /// property.
        /// </summary>
        public bool IsB2B
        {
            get { return _isB2B; }
            set
            {


                if (_isB2B == value)
                {
                    return;
                }
                _isB2B = value;
                RaisePropertyChanged(nameof(IsB2B));
            }
        }
        private bool _isB2B;

        public int quantityItem
        {
            get { return _quantityItem; }
            set
            {
                if (_quantityItem == value)
                {
                    return;
                }
                _quantityItem = value;
                RaisePropertyChanged(nameof(quantityItem));
            }
        }
        private int _quantityItem;

        public UserLog userConnected
        {
            get
            {
                return _userConnected;
            }
            set
            {
                if (Equals(_userConnected, value))
                {
                    return;
                }
                _userConnected = value;
                RaisePropertyChanged(nameof(userConnected));
            }
        }
        /// <summary>
        /// Starts as an empty UserLog, but the constructor replaces it with db.GetLog(), which can
        /// be null; CloseSession and PendingNotifications read its ids and expect a logged-in user.
        /// </summary>
        private UserLog _userConnected = new UserLog();

        public string SizeText
        {
            get { return sizeText; }
            set
            {
                if (string.Equals(sizeText, value, StringComparison.Ordinal))
                {
                    return;
                }
                sizeText = value;
                RaisePropertyChanged(nameof(SizeText));
            }
        }
        private string sizeText;

        public string TitleSize
        {
            get { return titleSize; }
            set
            {
                if (string.Equals(titleSize, value, StringComparison.Ordinal))
                {
                    return;
                }
                titleSize = value;
                RaisePropertyChanged(nameof(TitleSize));
            }
        }
        /// <summary>
        /// These size strings default to the phone values of the standard set, and every branch of
        /// the constructor overwrites all five of them.
        /// </summary>
        private string titleSize= "25";
        public string SubTitleSize
        {
            get { return subTitleSize; }
            set
            {
                if (string.Equals(subTitleSize, value, StringComparison.Ordinal))
                {
                    return;
                }
                subTitleSize = value;
                RaisePropertyChanged(nameof(SubTitleSize));
            }
        }
        private string subTitleSize = "20";
        public string BodyTitleSize
        {
            get { return bodyTitleSize; }
            set
            {
                if (string.Equals(bodyTitleSize, value, StringComparison.Ordinal))
                {
                    return;
                }
                bodyTitleSize = value;
                RaisePropertyChanged(nameof(BodyTitleSize));
            }
        }
        private string bodyTitleSize = "17";
        public string BodySize
        {
            get { return bodySize; }
            set
            {
                if (string.Equals(bodySize, value, StringComparison.Ordinal))
                {
                    return;
                }
                bodySize = value;
                RaisePropertyChanged(nameof(BodySize));
            }
        }
        private string bodySize="15";
        public string SmallSize
        {
            get { return smallSize; }
            set
            {
                if (string.Equals(smallSize, value, StringComparison.Ordinal))
                {
                    return;
                }
                smallSize = value;
                RaisePropertyChanged(nameof(SmallSize));
            }
        }
        private string smallSize = "11";

        public bool visibleReturntoMain
        {
            get { return _visibleReturntoMain; }
            set
            {
                if (_visibleReturntoMain == value)
                {
                    return;
                }
                _visibleReturntoMain = value;
                RaisePropertyChanged(nameof(visibleReturntoMain));
            }
        }

        private bool _visibleReturntoMain;

        public bool visible_bnt_b2b
        {
            get { return _visible_bnt_b2b; }
            set
            {
                if (_visible_bnt_b2b == value)
                {
                    return;
                }
                _visible_bnt_b2b = value;
                RaisePropertyChanged(nameof(visible_bnt_b2b));
            }
        }

        private bool _visible_bnt_b2b;


        public bool visible_btn_pagar
        {
            get { return _visible_btn_pagar; }
            set
            {
                if (_visible_btn_pagar == value)
                {
                    return;
                }
                _visible_btn_pagar = value;
                RaisePropertyChanged(nameof(visible_btn_pagar));
            }
        }

        private bool _visible_btn_pagar;

        #endregion
        /// <summary>
        /// These helpers are created fresh for each page model instance, unlike the static db,
        /// which all instances share.
        /// </summary>
        public CalculateAmount promotion = new CalculateAmount();
        public Connectivity cn = new Connectivity();
        public CalculateCalendar calendar = new CalculateCalendar();
        public FillObject fill_object = new FillObject();
        public ValidationsSync validateGPS = new ValidationsSync();
        public LogFunctions log = new LogFunctions();
        public ValidateList validate = new ValidateList();
        public HelperProductView helper_product = new HelperProductView();
        public SyncFirstTime syncOrder = new SyncFirstTime();

        /// <summary>Logout, once confirmed: device inactive on the server, session globals and user log cleared, flag "0", the login screen.</summary>
        protected async System.Threading.Tasks.Task CloseSession()
        {
            if (await cn.CheckConnect())
            {
                // The lookup matches on both the user id and the tenant id, so the device row
                // belongs to this user within this tenant.
                var device = db.Get<Modelo.SQL.AppDevice>(a => a.userLoginId == userConnected.userLoginId && a.tenantId == userConnected.tenantId);
                if (device != null)
                {
                    device.active = false;
                    // Sends the row back with active set to false, authenticated with the stored
                    // user name and password of the connected user.
                    await Services.RestClient.Post<Modelo.SQL.AppDevice>(Constants.PostDevice, device, userConnected.userName, userConnected.password);
                }
            }
            // Offline, or when no device row is found, the server step is skipped and the local
            // session is cleared anyway.
            variablesGlobal.ProviderName = null;
            variablesGlobal.objCheckout = null;
            variablesGlobal.current_employee = null;
            log.RegisterLogSession(userConnected, false, false);
            db.CleanUserLog();
            // Secure storage persists, so the value "0" keeps the logged-out state across an app
            // restart.
            CrossSecureStorage.Current.SetValue("isLogin", "0");
            await CoreMethods.PushPageModel<PageModels.Login.LoginEcommercePageModel>(false, false, true);
        }
        //Constructor
        public BasePageModel()
        {

            // Only the first page model that is constructed creates the database access, and it
            // has to exist before the configuration reads below.
            if (db == null)
            {
                db = new DataAcces();
            }

            // Each flag is read once, at construction, from the configuration code passed in, so a
            // change to the configuration only shows in page models built afterwards.
            isShowItemCode = validate.IsShowElement(db, "SEM2");
            isShowStock = validate.IsShowElement(db, "SM114");
            isIvaAplicate = validate.IsShowElement(db, "TAX07");
            isActiveCreateUsers = validate.IsShowElement(db, "SM139");
            // GetLog can return null when nobody is logged in; in that case both button flags keep
            // their default of false.
            userConnected = db.GetLog();
            if (userConnected != null)
            {
                // B2B users get the B2B button and no pay button, and other users get the reverse,
                // so exactly one of the two is visible.
                if (userConnected.IsB2B)
                {
                    visible_bnt_b2b = true;
                    visible_btn_pagar = false;
                }
                else
                {
                    visible_bnt_b2b = false;
                    visible_btn_pagar = true;
                }
            }


            // Null when no currency has been stored.
            stringSymbol = CrossSecureStorage.Current.GetValue("currency", null);
            // A stored size choice takes priority over the device idiom. For example, a stored
            // value equal to BIG gives Small 14, Body 18, BodyTitle 20, SubTitle 24 and Title 32.
            if (CrossSecureStorage.Current.GetValue("Size", null) != null)
            {
                 SizeText = CrossSecureStorage.Current.GetValue("Size", null);

                if (SizeText == BIG)
                {
                    SmallSize = "14";
                    BodySize = "18";
                    BodyTitleSize ="20";
                    SubTitleSize = "24";
                    TitleSize = "32";                    
                }
                else if (SizeText == MediumTitle)
                {
                    SmallSize = "12";
                    BodySize = "16";
                    BodyTitleSize = "18";
                    SubTitleSize = "21";
                    TitleSize = "30";
                }
                else
                {
                    SmallSize = "11";
                    BodySize = "15";
                    BodyTitleSize = "17";
                    SubTitleSize = "20";
                    TitleSize = "25";
                }

            }

            else
            {
                // With no stored size, phones get the standard set and every other idiom gets each
                // size two larger; for example, Body is 15 on a phone and 17 elsewhere.
                SmallSize = Device.Idiom == TargetIdiom.Phone ? "11" : "13";
                BodySize = Device.Idiom == TargetIdiom.Phone ? "15" : "17";
                BodyTitleSize = Device.Idiom == TargetIdiom.Phone ? "17" : "19";
                SubTitleSize = Device.Idiom == TargetIdiom.Phone ? "20" : "22 ";
                TitleSize = Device.Idiom == TargetIdiom.Phone ? "25": "27 ";
                
            }       
            
        }

        /// <summary>
        /// The search Entry is looked up here rather than in the constructor because the lookup
        /// needs CurrentPage, and base.Init runs first.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            Buscar = CurrentPage.FindByName<Entry>("Buscar");
            if (isIvaAplicate)
            {
                // Read only when the tax flag is on; otherwise iva keeps its current value, which
                // is 0 for a new instance.
                iva = validate.GetConfigValue<decimal>(db, "TAX01");
            }
        }

        #region Methods
        // The company logo, also where no user has logged in yet.
        public ImageSource FillImage()
        {
            // Passes on every vw_Config row whose code is SM109; what happens when that list is
            // empty is up to FillLogoSplash2.
            return fill_object.FillLogoSplash2(db.GetList<Modelo.SQL.vw_Config>(config => config.code.Equals("SM109")));
        }
        /// <summary>
        /// A string that parses as an absolute URI is loaded from that address. Anything else is
        /// treated as base64 and decoded right away, so malformed text throws FormatException here
        /// and null throws ArgumentNullException.
        /// </summary>
        public ImageSource ConvertImage(string base64)
        {
            Uri uri;

            if (Uri.TryCreate(base64, UriKind.Absolute, out uri))
            {
                return ImageSource.FromUri(uri);
            }
            else
            {
                byte[] imageBytes = Convert.FromBase64String(base64);
                // The factory opens a new MemoryStream over the same decoded bytes on each call,
                // so the image can be loaded more than once.
                return ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
        }

        /// <summary>
        /// Counts the connected user's notifications in the current tenant whose status is false,
        /// and returns 0 when there are none. It only returns the number, so the caller has to
        /// assign it to one of the notification properties before bindings update.
        /// </summary>
        public int PendingNotifications()
        {
            return db.GetList<PushNotifications>(c => c.tenantId == userConnected.tenantId && c.userLoginId == userConnected.userLoginId && c.status == false).Count;
        }

        #endregion
    }
}
