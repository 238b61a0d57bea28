/*
 * Backs a settings screen with bindable properties for language, currency, font size and the
 * signed-in user and tenant, plus commands that change those preferences or end the session. The
 * constructor builds every command, and Init later fills the labels and the currency and font
 * lists from secure storage and the local database. Language, currency and font-size changes save
 * the new value, then push a main page chosen from db.ConfiScreenMain and the device idiom. The
 * status and estado flags stop double taps from starting the same navigation twice. Setting
 * CurrencySelected to a non-null value runs ChangeCurrency, so that command must be assigned
 * before anything binds the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using MvvmHelpers;
using Plugin.SecureStorage;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Login;
using Renmetor.Services;
using Xamarin.Forms;
using Renmetor.PageModels.Tablet;
using Device = Xamarin.Forms.Device;


namespace Renmetor.PageModels
{
    /// <summary>
    /// Every property setter below compares the new value with the stored one and returns early
    /// when they match. That way the bound controls are only refreshed on a real change.
    /// </summary>
    public class SettingPageModel : BasePageModel
    {
        #region Propertys

        string _currentLanguage;
        public string CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                // Ordinal comparison treats two null values as equal, so clearing an already-null
                // label raises no notification.
                if (string.Equals(_currentLanguage, value, StringComparison.Ordinal)) return;
                _currentLanguage = value;
                RaisePropertyChanged(nameof(CurrentLanguage));
            }
        }


        string _mainCurrency;
        public string MainCurrency
        {
            get => _mainCurrency;
            set
            {
                if (string.Equals(_mainCurrency, value, StringComparison.Ordinal)) return;
                _mainCurrency = value;
                RaisePropertyChanged(nameof(MainCurrency));
            }
        }


        string _language;
        public string Language
        {
            get => _language;
            set
            {
                if (string.Equals(_language, value, StringComparison.Ordinal)) return;
                _language = value;
                RaisePropertyChanged(nameof(Language));
            }
        }

        string _lbTenantId;
        public string lbTenantId
        {
            get => _lbTenantId;
            set
            {
                if (string.Equals(_lbTenantId, value, StringComparison.Ordinal)) return;
                _lbTenantId = value;
                RaisePropertyChanged(nameof(lbTenantId));
            }
        }

        string _lbUserConnected;
        public string lbUserConnected
        {
            get => _lbUserConnected;
            set
            {
                if (string.Equals(_lbUserConnected, value, StringComparison.Ordinal)) return;
                _lbUserConnected = value;
                RaisePropertyChanged(nameof(lbUserConnected));
            }
        }

        ObservableCollection<genCurrency> _listCurrency;
        public ObservableCollection<genCurrency> ListCurrency
        {
            get => _listCurrency;
            // Init is the only shown code that assigns the list. Equals compares the collection
            // references, so a new collection holding the same items still raises a change
            // notification.
            private set
            {
                if (Equals(_listCurrency, value))
                    return;
                _listCurrency = value;
                RaisePropertyChanged(nameof(ListCurrency));
            }
        }

        ObservableCollection<string> _listFontSize;
        public ObservableCollection<string> ListFontSize
        {
            get => _listFontSize;
            set
            {
                if (Equals(_listFontSize, value))
                    return;
                _listFontSize = value;
                RaisePropertyChanged(nameof(ListFontSize));
            }
        }

        string _idiomSelected;
        public string IdiomSelected
        {
            get => _idiomSelected;
            set
            {
                if (string.Equals(_idiomSelected, value, StringComparison.Ordinal)) return;
                _idiomSelected = value;
                RaisePropertyChanged(nameof(IdiomSelected));
            }
        }

        string _sizeSelected;
        public string SizeSelected
        {
            get => _sizeSelected;
            set
            {
                if (string.Equals(_sizeSelected, value, StringComparison.Ordinal)) return;
                _sizeSelected = value;
                RaisePropertyChanged(nameof(SizeSelected));
            }
        }

        Command _cmAbout;
        public Command CmAbout
        {
            get { return _cmAbout; }

            set
            {
                if (Equals(_cmAbout, value))
                    return;
                _cmAbout = value;
                RaisePropertyChanged(nameof(CmAbout));
            }
        }

        Command _DeleteCommand;
        public Command DeleteCommand
        {
            get { return _DeleteCommand; }

            set
            {
                if (Equals(_DeleteCommand, value))
                    return;
                _DeleteCommand = value;
                RaisePropertyChanged(nameof(DeleteCommand));
            }
        }

        Command _CloseSession;
        public Command CloseSession
        {
            get { return _CloseSession; }

            set
            {
                if (Equals(_CloseSession, value))
                    return;
                _CloseSession = value;
                RaisePropertyChanged(nameof(CloseSession));
            }
        }

        Command _ChangeSize;
        public Command ChangeSize
        {
            get
            {
                return _ChangeSize;
            }
            set
            {
                if (Equals(_ChangeSize, value))
                    return;
                _ChangeSize = value;
                RaisePropertyChanged(nameof(ChangeSize));
            }
        }

        Command _ChangeLanguage;
        public Command ChangeLanguage
        {
            get
            {
                return _ChangeLanguage;
            }
            set
            {
                if (Equals(_ChangeLanguage, value))
                    return;
                _ChangeLanguage = value;
                RaisePropertyChanged(nameof(ChangeLanguage));
            }
        }


        Command _changeCurrency;
        public Command ChangeCurrency
        {
            get
            {
                return _changeCurrency;
            }
            set
            {
                if (Equals(_changeCurrency, value))
                    return;
                _changeCurrency = value;
                RaisePropertyChanged(nameof(ChangeCurrency));
            }
        }


        Command _validateCurrency;
        public Command ValidateCurrency
        {
            get
            {
                return _validateCurrency;
            }
            set
            {
                if (Equals(_validateCurrency, value))
                    return;
                _validateCurrency = value;
                RaisePropertyChanged(nameof(ValidateCurrency));
            }
        }


        string _sizeLetter;
        public string SizeLetter
        {
            get => _sizeLetter;
            set
            {
                if (string.Equals(_sizeLetter, value, StringComparison.Ordinal)) return;
                _sizeLetter = value;
                RaisePropertyChanged(nameof(SizeLetter));
            }
        }

        string _companyName;
        public string CompanyName
        {
            get => _companyName;
            set
            {
                if (string.Equals(_companyName, value, StringComparison.Ordinal)) return;
                _companyName = value;
                RaisePropertyChanged(nameof(CompanyName));
            }
        }

        string _contactInfo;
        public string ContactInfo
        {
            get => _contactInfo;
            set
            {
                if (string.Equals(_contactInfo, value, StringComparison.Ordinal)) return;
                _contactInfo = value;
                RaisePropertyChanged(nameof(ContactInfo));
            }
        }

        /// <summary>
        /// The constructor fills this from Application.Current.Properties["Idioma"]. ChangeLanguage
        /// stores a short code ("es" or "en") under that key, and the constructor falls back to the
        /// label "Español" when the key is missing.
        /// </summary>
        string _language2;
        public string Idioma
        {
            get { return _language2; }
            set
            {
                if (string.Equals(_language2, value, StringComparison.Ordinal)) return;
                _language2 = value;
                RaisePropertyChanged(nameof(Idioma));
            }
        }

        string _currentSize;
        public string CurrentSize
        {
            get => _currentSize;
            set
            {
                if (string.Equals(_currentSize, value, StringComparison.Ordinal)) return;
                _currentSize = value;
                RaisePropertyChanged(nameof(CurrentSize));
            }
        }

        bool _visibleChangeCurrency;
        /// <summary>
        /// Init sets this from db.CheckChangeCurrency(), so the currency-change option reflects the
        /// database on each Init.
        /// </summary>
        public bool visibleChangeCurrency
        {
            get
            {
                return _visibleChangeCurrency;
            }
            set
            {
                if (_visibleChangeCurrency == value)
                {
                    return;
                }

                _visibleChangeCurrency = value;
                RaisePropertyChanged(nameof(visibleChangeCurrency));
            }
        }

        bool _visibleChangePassword;

        public bool visibleChangePassword
        {
            get
            {
                return _visibleChangePassword;
            }
            set
            {
                if (_visibleChangePassword == value)
                {
                    return;
                }

                _visibleChangePassword = value;
                RaisePropertyChanged(nameof(visibleChangePassword));
            }
        }

        genCurrency _currencySelected;

        public genCurrency CurrencySelected
        {
            get
            {
                return _currencySelected;
            }
            // Selecting a currency starts the confirmation and save flow at once, because the
            // setter runs ChangeCurrency with the same object after notifying. The
            // null-conditional call avoids a throw if no command is assigned yet, and setting the
            // value to null only notifies.
            set
            {
                if (Equals(_currencySelected, value))
                    return;
                _currencySelected = value;
                RaisePropertyChanged(nameof(CurrencySelected));

                if(_currencySelected != null)
                {
                    ChangeCurrency?.Execute(value);
                }
            }
        }

        #endregion

        vw_Tenant vw_Tenant = new vw_Tenant();
        List<vw_Tenant> listaContact = new List<vw_Tenant>();
        string region;
        /// <summary>
        /// Re-entry guard for CmAbout: 0 means idle and 1 means the About page push is still
        /// running.
        /// </summary>
        int estado;

        #region Constructor
        public SettingPageModel()
        {
            // The status flag ignores extra taps while the pop animation runs. It only returns to
            // 0 after PopPageModel completes.
            BackCommand = new Command(async () =>
            {
                if (status == 0)
                {
                    status = 1;
                    await CoreMethods.PopPageModel(false, true);
                    status = 0;
                }
            });

            // Only shows the NOINFOCURRENCYDOWNLOAD notice; no setting or navigation is touched.
            ValidateCurrency = new Command(async () =>
            {
                var messageAlert = await new MessageBox("belneren_basic_icons_attention", NOINFOCURRENCYDOWNLOAD, "belneren_basic_icons_line_arrow_right").Show();
            });

            // Command<string> derives from Command, so it fits the property type. A null parameter
            // or the cancel label leaves the size unchanged.
            ChangeSize = new Command<string>(async (string option) =>
            {
                if (option != stringCancel && option != null)
                {
                    await ChangeSizeLetter(option);
                }
            });

            ChangeLanguage = new Command(async () =>
            {
                try
                {
                    // Read before any dialog because the result picks the page pushed at the end:
                    // BusinessMainPageModel when true, otherwise the idiom-specific main page.
                    var hasActived = db.ConfiScreenMain(userConnected);
                    string returnvalue = await CoreMethods.DisplayActionSheet(titleQuestion, stringCancel, null, stringSpanish, stringEnglish);
                    // Dismissing the sheet gives null. The cancel text is checked both as the
                    // localized stringCancel and as the literal English and Spanish words, so any
                    // of them aborts.
                    if (returnvalue != null && returnvalue != stringCancel && returnvalue != "Cancel" && returnvalue != "Cancelar")
                    {
                        var answer = await CoreMethods.DisplayAlert(stringTitleMessage, stringMessageLanguage, stringAccept, stringCancel);
                        if (answer)
                        {
                            Language = returnvalue;

                            // Any choice other than stringSpanish maps to "en"; for example,
                            // picking stringEnglish stores "en".
                            string idioma = returnvalue.Equals(stringSpanish) ? "es" : "en";

                            // Both stores are written: secure storage is what Init reads to build
                            // Language, and Application.Current.Properties is what the constructor
                            // reads for Idioma.
                            CrossSecureStorage.Current.SetValue("Idioma", idioma);
                            Application.Current.Properties["Idioma"] = idioma;
                            CurrentLanguage = returnvalue;

                            var messageAlert = await new MessageBox("belneren_basic_icons_attention", stringMessageSuccessConfig, "belneren_basic_icons_line_arrow_right").Show();

                            // Both idiom branches push BusinessMainPageModel with "Login" when the
                            // configuration is active. They differ only in the fallback page, and
                            // every non-phone idiom gets the tablet page.
                            if (Device.Idiom == TargetIdiom.Phone)//android o Iphone
                            {
                                if (hasActived)
                                {
                                    await CoreMethods.PushPageModel<BusinessMainPageModel>("Login", false, true);
                                }
                                else
                                {
                                    await CoreMethods.PushPageModel<MainEcommercePageModel>(true);
                                }
                            }
                            else//es una tablet
                            {
                                if (hasActived)
                                {
                                    await CoreMethods.PushPageModel<BusinessMainPageModel>("Login", false, true);
                                }
                                else
                                {
                                    await CoreMethods.PushPageModel<MainTabletPageModel>(true);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the database call, a dialog or navigation lands here. Values
                    // already saved above this point stay saved.
                    var messageAlert = await new MessageBox("belneren_basic_icons_attention", stringErrorLanguage, "belneren_basic_icons_line_arrow_right").Show();
                    Crashes.TrackError(ex);
                }
            });

            ChangeCurrency = new Command<genCurrency>(async (genCurrency selected) =>
            {
                try
                {
                    // If selected is null, selected.name throws after the user confirms. This
                    // catch then shows stringErrorCurrency instead of crashing.
                    var hasActived = db.ConfiScreenMain(userConnected);
                    var answer = await new MessageBoxQuestion(QUESTIONCURRENCYCHANGE).Show();
                    if (answer)
                    {
                        var settings = new Settings();
                        // The currency name is saved with the key argument "name" before the
                        // conversion lookup. A missing ADC06 entry therefore still leaves the new
                        // name stored.
                        settings.SaveCurrencyCurrent(selected.name, "name");

                        // Looks up the ADC06 configuration row for the connected user's tenant.
                        // Only when it exists is its parameter saved together with the selected
                        // currency code.
                        var parameter = db.Get<vw_Config>(a => a.code.Equals("ADC06") && a.tenantId == userConnected.tenantId);
                        if (parameter != null)
                        {
                            settings.SaveConvertCurrency(parameter.parameter, selected.code);
                        }

                        // The success notice is awaited before navigating, so the new main page
                        // only appears after the user closes it.
                        var messageAlert = await new MessageBox("belneren_basic_icons_ok", COFIGHASACTIVED, "belneren_basic_icons_line_arrow_right").Show();

                        if (Device.Idiom == TargetIdiom.Phone)//android o Iphone
                        {
                            if (hasActived)
                            {
                                await CoreMethods.PushPageModel<BusinessMainPageModel>("Login", false, true);
                            }
                            else
                            {
                                await CoreMethods.PushPageModel<MainEcommercePageModel>(true);
                            }
                        }
                        else//es una tablet
                        {
                            if (hasActived)
                            {
                                await CoreMethods.PushPageModel<BusinessMainPageModel>("Login", false, true);
                            }
                            else
                            {
                                await CoreMethods.PushPageModel<MainTabletPageModel>(true);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    var messageAlert = await new MessageBox("belneren_basic_icons_attention", stringErrorCurrency, "belneren_basic_icons_line_arrow_right").Show();
                    Crashes.TrackError(ex);
                }
            });


            // Runs in the constructor, before Init, so it only sees a value that an earlier
            // language change or startup code put into Properties.
            if (Application.Current.Properties.ContainsKey("Idioma"))
            {
                Idioma = Application.Current.Properties["Idioma"] as string;
            }
            else
            {
                Idioma = "Español";
            }



            // estado is reset in the catch as well, so a failed push still leaves the About
            // command usable. userConnected is passed as the About page's init data.
            CmAbout = new Command(async () =>
            {
                try
                {
                    if (estado == 0)
                    {
                        estado = 1;
                        await CoreMethods.PushPageModel<AboutPageModel>(userConnected, false, true);
                        estado = 0;
                    }
                }
                catch (Exception ex)
                {
                    var messageAlert = await new MessageBox("belneren_basic_icons_attention", "No se pudo cargar la informacion del telefono", "belneren_basic_icons_line_arrow_right").Show();
                    Crashes.TrackError(ex);
                    estado = 0;
                }
            });

            // Only asks for confirmation and opens ConfirmationPageModel modally; nothing is
            // deleted here.
            DeleteCommand = new Command(async () =>
            {
                var answer = await new MessageBoxQuestion(stringMessageDelete).Show();
                if (answer)
                {
                    await CoreMethods.PushPageModel<ConfirmationPageModel>(true);
                }
            });

            // The logout order is: optional server update, clearing global objects, the session
            // log entry, local user cleanup, the isLogin flag, then the login page.
            CloseSession = new Command(async () =>
            {
                try
                {
                    var answer = await new MessageBoxQuestion(stringMessageCloseSession).Show();
                    if (answer)
                    {
                        // Without a connection the device record is not posted, but the local
                        // logout below still runs.
                        if (await cn.CheckConnect() == true)
                        {
                            // The device row is matched on both login id and tenant. It is marked
                            // inactive and posted with the user's stored credentials before the
                            // local data is cleared.
                            var appDevice = db.Get<AppDevice>(a => a.userLoginId == userConnected.userLoginId && a.tenantId == userConnected.tenantId);
                            if (appDevice != null)
                            {
                                appDevice.active = false;
                                await RestClient.Post<AppDevice>(Constants.PostDevice, appDevice, userConnected.userName, userConnected.password);
                            }
                        }
                        variablesGlobal.ProviderName = null;
                        variablesGlobal.current_employee = null;
                        variablesGlobal.objCheckout = null;
                        // Called while userConnected still holds the session's user, before
                        // CleanUserLog clears the local user data.
                        log.RegisterLogSession(userConnected, false, false);
                        db.CleanUserLog();
                        // Stored as the string "0" in secure storage, next to the other string
                        // preferences.
                        CrossSecureStorage.Current.SetValue("isLogin", "0");
                        await CoreMethods.PushPageModel<LoginEcommercePageModel>(false, false, true);
                    }
                }
                catch (Exception ex)
                {
                    var messageAlert = await new MessageBox("belneren_basic_icons_attention", stringErrorCloseSession, "belneren_basic_icons_line_arrow_right").Show();
                    Crashes.TrackError(ex);
                }
            });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Applies a font size without a confirmation dialog. It writes the option to Properties
        /// and secure storage, then pushes the same main page the language and currency flows
        /// choose.
        /// </summary>
        async Task ChangeSizeLetter(string option)
        {
            Application.Current.Properties["Size"] = option;
            CrossSecureStorage.Current.SetValue("Size", option);

            // The database check runs after the size is saved, so a throw here leaves the new size
            // stored without navigating. Nothing in this method catches it.
            var isActive = db.ConfiScreenMain(userConnected);

            if (Device.Idiom == TargetIdiom.Phone)//android o Iphone
            {
                if (isActive)
                {
                    await CoreMethods.PushPageModel<BusinessMainPageModel>("Login", false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<MainEcommercePageModel>(true);
                }
            }
            else//es una tablet
            {
                if (isActive)
                {
                    await CoreMethods.PushPageModel<BusinessMainPageModel>("Login", false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<MainTabletPageModel>(true);
                }
            }
        }

        /// <summary>
        /// userConnected is read without null checks after base.Init, so it must be available by
        /// the time Init runs.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            TitleHeader = titleSettings;
            IsOneTitle = true;
            IsTwoTitles = false;
            SubtitleHeader = "";
            Icon = "atras";
            lbUserConnected = userConnected.userName;
            lbTenantId = userConnected.tenantId.ToString();

            // Shows whatever name secure storage holds under "currency_name"; a missing key yields
            // whatever GetValue returns for it.
            MainCurrency = CrossSecureStorage.Current.GetValue("currency_name");

            // Only the exact value "en" selects English. "es", null or any other code shows the
            // Spanish label.
            Language = string.Equals(CrossSecureStorage.Current.GetValue("Idioma"), "en") ? stringEnglish : stringSpanish;
            // The "Español" fallback applies only when the Spanish or English label chosen above
            // is itself null.
            CurrentLanguage = Language != null ? Language : "Español";

            visibleChangeCurrency = db.CheckChangeCurrency();
           
            // Keeps only active currencies that have a non-empty symbol. A currency with an empty
            // symbol is never offered, even when active.
            ListCurrency = new ObservableCollection<genCurrency>(db.GetList<genCurrency>(b => b.active == true).Where(a => !string.IsNullOrEmpty(a.symbol)).ToList());

            if (ListCurrency == null)
            {
                ListCurrency = new ObservableCollection<genCurrency>();
            }

            // The picker order is fixed as BIG, MediumTitle, SMALL.
            ObservableCollection<string> sizeFont = new ObservableCollection<string>();
            sizeFont.Add(BIG);
            sizeFont.Add(MediumTitle);
            sizeFont.Add(SMALL);
            ListFontSize = sizeFont;
        }

        /// <summary>
        /// Runs as async void, so callers cannot await it and an exception here is not returned to
        /// them. A null action throws once the user confirms.
        /// </summary>
        public async void question(string action)
        {
            var answer = await new MessageBoxQuestion(QUESTIONLETTER).Show();

            if (answer)
            {
                // Spanish labels are mapped to English size names, for example "Mediano" becomes
                // "Medium". Any other string, such as "Large", is stored unchanged.
                if (action.Equals("Grande"))
                {
                    action = "Large";
                }
                else if (action.Equals("Mediano"))
                {
                    action = "Medium";
                }
                else if (action.Equals("Pequeño"))
                {
                    action = "Small";
                }

                // Unlike ChangeSizeLetter, this writes only Application.Current.Properties and not
                // secure storage.
                Application.Current.Properties["Size"] = action;//send size letter

                // The current settings page is popped first, then a fresh SettingPageModel is
                // pushed modally. Its Init runs again and rebuilds the screen under the new size.
                await CoreMethods.PopPageModel(false, true);

                await CoreMethods.PushPageModel<SettingPageModel>(true);
            }
        }

        #endregion
    }
}
