/*
 * Backs a user profile screen. Init loads the current employee (cached in variablesGlobal), the
 * gender list, linked social mails and a phone-length rule into bindable properties. The commands
 * then let the user save edits, change the image or password, open the address map, and link or
 * unlink a social provider. A shared integer status blocks a second command while one is running;
 * it is set to 1 on entry and back to 0 on every exit. NavigationMenu also checks
 * variablesGlobal.action. Linking is a two-step flow: Login stores the provider in
 * variablesGlobal.ProviderName and pushes another ProfilePageModel, and SetProfileSocial on that
 * page writes SocialAuth.User into the login record.
 */
using Acr.UserDialogs;
using FreshMvvm;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.Geolocator.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Messaging;
using Plugin.Permissions.Abstractions;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels.Client;
using Renmetor.PageModels.Security;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Sucursales;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Renmetor.PageModels.Setting
{
    public class ProfilePageModel : BasePageModel
    {
        #region -Attributes & Properties-
        /// <summary>
        /// Filled in Init from the record whose contactId matches userConnected. GetAddress, the
        /// address sync in NavigationMenu and the image change all read its contactId or tenantId,
        /// so Init has to run first.
        /// </summary>
        clienteModel customer = new clienteModel();
        /// <summary>
        /// Used only by menu option 5, which runs DescargaAranceles before reading the tariffs.
        /// </summary>
        DownLoadFirstTime downloadData = new DownLoadFirstTime();
        /// <summary>
        /// Used only by Profile("image") to change the profile picture.
        /// </summary>
        MainEcommerceHelpers mainHelpers = new MainEcommerceHelpers();
        /// <summary>
        /// Filled in Init with active config rows for Constants.tenantData. Its only use is the
        /// "ADC02" row, whose parameter becomes the fallback country id when geocoding gives no
        /// country code.
        /// </summary>
        List<vw_Config> listConfig = new List<vw_Config>();

        private string providerName;
        /// <summary>
        /// Login sets this to the button's parameter, and Init copies it from
        /// variablesGlobal.ProviderName.
        /// </summary>
        public string _providerName
        {
            get { return providerName; }
            set
            {
                if (string.Equals(providerName, value, StringComparison.Ordinal))
                    return;

                providerName = value;
                RaisePropertyChanged("_providerName");
            }
        }

        /// <summary>
        /// Set only by ReverseInit when the map editor returns an address. While it is null, a save
        /// keeps the employee's existing address name and coordinates and does not update any
        /// address record.
        /// </summary>
        private contactAddress address_info;

        private bool _isSave;
        /// <summary>
        /// True when every editable field matches the cached employee. ValidateSave sets it, Init
        /// starts it at true, and a successful save sets it back to true.
        /// </summary>
        public bool isSave
        {
            get { return _isSave; }
            set
            {
                if (_isSave == value)
                    return;

                _isSave = value;
                RaisePropertyChanged("isSave");
            }
        }

        private bool _isModifyImage;
        /// <summary>
        /// Set to true after an image change. It makes "close" ask for confirmation even when no
        /// text field changed, and nothing in this class resets it.
        /// </summary>
        public bool isModifyImage
        {
            get { return _isModifyImage; }
            set
            {
                if (_isModifyImage == value)
                    return;

                _isModifyImage = value;
                RaisePropertyChanged("isModifyImage");
            }
        }

        private bool _menu = false;
        /// <summary>
        /// SlideMenuCommand flips this flag, and each menu option clears it before navigating away.
        /// </summary>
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

        #region -Commands-

        private Command _loginProviderCommand;
        /// <summary>
        /// Runs SetProfileSocial, which does anything only when SocialAuth holds a valid user.
        /// </summary>
        public Command LoginProviderCommand
        {
            get { return _loginProviderCommand; }
            set
            {
                if (object.Equals(_loginProviderCommand, value))
                    return;

                _loginProviderCommand = value;
                RaisePropertyChanged("LoginProviderCommand");
            }
        }

        private Command _profileCommand;
        /// <summary>
        /// The string parameter selects "close", "save", "recovery", "map" or "image"; any other
        /// value falls through the switch and does nothing.
        /// </summary>
        public Command ProfileCommand
        {
            get { return _profileCommand; }
            set
            {
                if (object.Equals(_profileCommand, value))
                    return;

                _profileCommand = value;
                RaisePropertyChanged("ProfileCommand");
            }
        }

        private Command _loginActionCommand;
        /// <summary>
        /// Expects "gmail" or "facebook"; any other value only updates _providerName.
        /// </summary>
        public Command LoginActionCommand
        {
            get { return _loginActionCommand; }
            set
            {
                if (object.Equals(_loginActionCommand, value))
                    return;

                _loginActionCommand = value;
                RaisePropertyChanged("LoginActionCommand");
            }
        }

        private Command _unlinkCommand;
        /// <summary>
        /// The parameter picks which provider's id and mail are cleared, either "facebook" or
        /// "gmail".
        /// </summary>
        public Command UnlinkCommand
        {
            get { return _unlinkCommand; }
            set
            {
                if (object.Equals(_unlinkCommand, value))
                    return;

                _unlinkCommand = value;
                RaisePropertyChanged("UnlinkCommand");
            }
        }

        private Command _slideMenuCommand;
        public Command SlideMenuCommand
        {
            get { return _slideMenuCommand; }
            set
            {
                if (object.Equals(_slideMenuCommand, value))
                    return;

                _slideMenuCommand = value;
                RaisePropertyChanged("SlideMenuCommand");
            }
        }

        #endregion

        #region -Binding Atributes-

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                if (string.Equals(_Name, value, StringComparison.Ordinal))
                    return;

                _Name = value;
                RaisePropertyChanged("Name");
            }
        }

        private string _LastName;
        public string LastName
        {
            get { return _LastName; }
            set
            {
                if (string.Equals(_LastName, value, StringComparison.Ordinal))
                    return;

                _LastName = value;
                RaisePropertyChanged("LastName");
            }
        }

        private string _Email;
        public string Email
        {
            get { return _Email; }
            set
            {
                if (string.Equals(_Email, value, StringComparison.Ordinal))
                    return;

                _Email = value;
                RaisePropertyChanged("Email");
            }
        }

        private string _Phone;
        public string Phone
        {
            get { return _Phone; }
            set
            {
                if (string.Equals(_Phone, value, StringComparison.Ordinal))
                    return;

                _Phone = value;
                RaisePropertyChanged("Phone");
            }
        }

        private string _Address;
        public string Address
        {
            get { return _Address; }
            set
            {
                if (string.Equals(_Address, value, StringComparison.Ordinal))
                    return;

                _Address = value;
                RaisePropertyChanged("Address");
            }
        }

        /// <summary>
        /// When not null, a save stores this as the new employee image; otherwise the current image
        /// is kept. No code in this class assigns it.
        /// </summary>
        private string _tempBase64;
        public string tempBase64
        {
            get { return _tempBase64; }
            set
            {
                if (string.Equals(_tempBase64, value, StringComparison.Ordinal))
                    return;

                _tempBase64 = value;
                RaisePropertyChanged("tempBase64");
            }
        }


        private string _FacebookMail;
        public string FacebookMail
        {
            get { return _FacebookMail; }
            set
            {
                if (string.Equals(_FacebookMail, value, StringComparison.Ordinal))
                    return;

                _FacebookMail = value;
                RaisePropertyChanged("FacebookMail");
            }
        }

        private string _GoogleMail;
        public string GoogleMail
        {
            get { return _GoogleMail; }
            set
            {
                if (string.Equals(_GoogleMail, value, StringComparison.Ordinal))
                    return;

                _GoogleMail = value;
                RaisePropertyChanged("GoogleMail");
            }
        }

        /// <summary>
        /// Set in Init to the maskPhone of the country found by geocoding or by configuration, or
        /// to "" when no country is found.
        /// </summary>
        private string _maskedPhone;
        public string maskedPhone
        {
            get { return _maskedPhone; }
            set
            {
                if (_maskedPhone == value)
                    return;

                _maskedPhone = value;
                RaisePropertyChanged("maskedPhone");
            }
        }

        private string _longitudPhone;
        /// <summary>
        /// Holds the required phone length as text, and save parses it with Convert.ToInt32. For
        /// example, a nine-character mask gives "9", so the phone must be exactly 9 characters. An
        /// empty mask gives "0", which turns the length check off, and a failure in Init gives "8".
        /// </summary>
        public string longitudPhone
        {
            get { return _longitudPhone; }
            set
            {
                if (_longitudPhone == value)
                    return;

                _longitudPhone = value;
                RaisePropertyChanged("longitudPhone");
            }
        }

        private bool _IsSocialConfig;
        /// <summary>
        /// Visibility flags like this one come from validate.IsShowElement with a fixed element
        /// code in Init.
        /// </summary>
        public bool IsSocialConfig
        {
            get { return _IsSocialConfig; }
            set
            {
                if (_IsSocialConfig == value)
                    return;

                _IsSocialConfig = value;
                RaisePropertyChanged("IsSocialConfig");
            }
        }

        private bool _IsActiveBirthdayDate;
        public bool IsActiveBirthdayDate
        {
            get { return _IsActiveBirthdayDate; }
            set
            {
                if (_IsActiveBirthdayDate == value)
                    return;

                _IsActiveBirthdayDate = value;
                RaisePropertyChanged("IsActiveBirthdayDate");
            }
        }

        private string _formatDateConfig;
        /// <summary>
        /// Date format string read in Init so the view can format the birth date.
        /// </summary>
        public string formatDateConfig
        {
            get { return _formatDateConfig; }
            set
            {
                if (string.Equals(_formatDateConfig, value, StringComparison.Ordinal))
                    return;

                _formatDateConfig = value;
                RaisePropertyChanged("formatDateConfig");
            }
        }

        private ImageSource _ImageUser;
        public ImageSource ImageUser
        {
            get { return _ImageUser; }
            set
            {
                if (object.Equals(_ImageUser, value))
                    return;

                _ImageUser = value;
                RaisePropertyChanged("ImageUser");
            }
        }

        private DateTime? _Age;
        /// <summary>
        /// Holds the employee's datebirthday. Init puts DateTime.Now here when the employee has
        /// none, so for such an employee ValidateSave sees a difference even with no edits.
        /// </summary>
        public DateTime? Age
        {
            get { return _Age; }
            set
            {
                if (_Age.Equals(value))
                    return;

                _Age = value;
                RaisePropertyChanged("Age");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<contactGender> _Genders;
        public System.Collections.ObjectModel.ObservableCollection<contactGender> Genders
        {
            get { return _Genders; }
            set
            {
                if (object.Equals(_Genders, value))
                    return;

                _Genders = value;
                RaisePropertyChanged("Genders");
            }
        }

        private contactGender _genderSelected;
        /// <summary>
        /// ValidateSave compares this by reference with the item it looks up in Genders, so it has
        /// to be an element of that collection to count as unchanged.
        /// </summary>
        public contactGender GenderSelected
        {
            get { return _genderSelected; }
            set
            {
                if (object.Equals(_genderSelected, value))
                    return;

                _genderSelected = value;
                RaisePropertyChanged("GenderSelected");
            }
        }

        private bool _IsActiveChangePassword;
        public bool IsActiveChangePassword
        {
            get { return _IsActiveChangePassword; }
            set
            {
                if (_IsActiveChangePassword == value)
                    return;

                _IsActiveChangePassword = value;
                RaisePropertyChanged("IsActiveChangePassword");
            }
        }

        #endregion

        #endregion

        #region -Constructor-
        /// <summary>
        /// Wires each command to its handler. Each async lambda is started by the Command without
        /// being awaited, so re-entry is blocked by the status flag inside the handlers rather than
        /// by the command.
        /// </summary>
        public ProfilePageModel()
        {
            SlideMenuCommand = new Command(() => menu = !menu);

            LoginProviderCommand = new Command(async () => await SetProfileSocial());

            ProfileCommand = new Command<string>(async (string parameter) => await Profile(parameter));

            LoginActionCommand = new Command<string>(async (string parameter) => await Login(parameter));

            UnlinkCommand = new Command<string>(async (string parameter) => await DesActivateAccount(parameter));
        }

        #endregion

        #region-Methods-

        #region -Private Methods-
        /// <summary>
        /// Returns the active addresses for the customer's contactId and tenantId. It depends on
        /// customer having been loaded in Init.
        /// </summary>
        private List<contactAddress> GetAddress() =>
        db.GetList<contactAddress>(a => a.active == true && a.contactId == customer.contactId && a.tenantId == customer.tenantId);


        /// <summary>
        /// Compares each editable field with variablesGlobal.current_employee and sets isSave to
        /// match the result. Strings use == (ordinal). The gender check re-looks up the item whose
        /// contactGenderId equals the employee's; if none exists, that lookup gives null and
        /// matches only when GenderSelected is also null.
        /// </summary>
        private bool ValidateSave()
        {
            if (Name == variablesGlobal.current_employee.name &&
                LastName == variablesGlobal.current_employee.lastName &&
                Email == variablesGlobal.current_employee.email &&
                Phone == variablesGlobal.current_employee.number &&
                Address == variablesGlobal.current_employee.addressLine &&
                Age == variablesGlobal.current_employee.datebirthday &&
                GenderSelected == Genders.Where(a => a.contactGenderId == variablesGlobal.current_employee.contactGenderId).FirstOrDefault())
            {
                isSave = true;
                return true;
            }

            isSave = false;
            return false;
        }
        #endregion

        #region-Public Methods-
        /// <summary>
        /// Async void, so the caller does not wait: the fields are set synchronously up to the
        /// position await, and the phone mask is filled in later. The employee and genders are
        /// cached in variablesGlobal before the bound properties are copied from them.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            TitleHeader = PROFILE;
            IsOneTitle = true;
            IsTwoTitles = false;
            SubtitleHeader = "";
            Icon = "";
            isSave = true;

            // Each IsShowElement flag decides whether one part of the page is shown; this one
            // covers the social-account links.
            IsSocialConfig = validate.IsShowElement(db, "SM133");

            customer = db.Get<clienteModel>(a => a.contactId == userConnected.contactId);

            IsActiveChangePassword = validate.IsShowElement(db, "SM141");

            IsActiveBirthdayDate = validate.IsShowElement(db, "SM140");

            formatDateConfig = db.GetDateTimeConfig();

            _providerName = variablesGlobal.ProviderName;

            // Reuses the cached employee if there is one, otherwise looks it up by userLoginId and
            // tenantId. The lines after this dereference it without checks, so it must exist.
            variablesGlobal.current_employee = (variablesGlobal.current_employee != null ? variablesGlobal.current_employee : db.Get<vw_employees>(e => e.userLoginId == userConnected.userLoginId && e.tenantId == userConnected.tenantId));

            // The gender list is cached globally the same way and reused on later visits.
            variablesGlobal.genders = (variablesGlobal.genders != null ? variablesGlobal.genders : db.GetList<contactGender>());

            Name = variablesGlobal.current_employee.name;
            LastName = variablesGlobal.current_employee.lastName;
            Email = variablesGlobal.current_employee.email;
            Phone = variablesGlobal.current_employee.number;
            Address = variablesGlobal.current_employee.addressLine; ;

            ImageUser = fill_object.convertToImage(variablesGlobal.current_employee.image);
            // Falls back to the current date and time so the date picker always has a value.
            Age = (variablesGlobal.current_employee.datebirthday != null ? variablesGlobal.current_employee.datebirthday : DateTime.Now);

            Genders = new System.Collections.ObjectModel.ObservableCollection<contactGender>(variablesGlobal.genders);
            // Selects the gender whose id matches the employee's, or null when none matches.
            GenderSelected = Genders.Where(a => a.contactGenderId == variablesGlobal.current_employee.contactGenderId).FirstOrDefault();

            listConfig = db.GetList<vw_Config>(a => a.active == true && a.tenantId == Constants.tenantData);


            // The login account holds the linked social mails; when it is missing, both are shown
            // as empty.
            var Account = db.Get<userLogin>(u => u.userLoginId == variablesGlobal.current_employee.userLoginId && u.tenantId == variablesGlobal.current_employee.tenantId);
            FacebookMail = (Account != null ? Account.facebookMail : "");
            GoogleMail = (Account != null ? Account.googleMail : "");

            // The position is read outside the try below, so a failure here is not handled by that
            // catch.
            var pos = await new ValidateList().PosicionActual();

            try
            {
                var PaisDeConfiguracion = listConfig.Where(a => a.code.Equals("ADC02")).FirstOrDefault();
                var placemarks = await Geocoding.GetPlacemarksAsync(pos.Latitude, pos.Longitude);
                // Checking Count() first means FirstOrDefault is never null when CountryCode is
                // read.
                var countryCode = placemarks.Count() > 0 ? placemarks.FirstOrDefault().CountryCode : "";
                var countryFound = new genCountry();

                // Without a geocoded country code, the country whose genCountryId equals the
                // "ADC02" parameter is used; otherwise the country is matched by countryCode.
                if (string.IsNullOrEmpty(countryCode))
                    countryFound = db.Get<genCountry>(country => country.genCountryId.Equals(PaisDeConfiguracion.parameter));
                else
                    countryFound = db.Get<genCountry>(country => country.countryCode.Equals(countryCode));

                maskedPhone = (countryFound != null ? countryFound.maskPhone : "");

                // maskedPhone is never null at this point, because the line above gives "" at
                // worst. For example, "" gives "0", while a mask of eight characters gives "8".
                longitudPhone = (maskedPhone != null ? maskedPhone.Length.ToString() : "8");
            }
            catch (Exception)
            {
                // Any failure in geocoding or the country lookup leaves no mask and a required
                // length of 8.
                maskedPhone = "";
                longitudPhone = "8";
            }
        }

        /// <summary>
        /// Only a contactAddress result is used, coming back from the map editor. It updates the
        /// shown address and is kept in address_info for the save.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            if (returnedData.GetType().Equals(typeof(contactAddress)))
            {
                address_info = (contactAddress)returnedData;
                Address = address_info.addressLine;
            }
        }

        /// <summary>
        /// Ignores the call while variablesGlobal.action is set or status is not 0. Both are set
        /// before any work and cleared in finally, so a second tap during navigation does nothing.
        /// A null option returns early, but finally still clears the flags.
        /// </summary>
        public async void NavigationMenu(OptionMenu optionSelected)
        {
            if (variablesGlobal.action || status != 0)
                return;

            try
            {
                variablesGlobal.action = true;
                status = 1;

                if (optionSelected == null)
                    return;

                // codeOption maps to: 1 go back, 2 settings, 3 branch list, 4 favorite addresses,
                // 5 coverage map, 6 a new profile page.
                switch (optionSelected.codeOption)
                {
                    case 1:
                        menu = false;
                        await CoreMethods.PopPageModel(false, true);
                        break;
                    case 2:
                        menu = false;
                        await CoreMethods.PushPageModel<SettingPageModel>(true);
                        break;
                    case 3:
                        menu = false;
                        await CoreMethods.PushPageModel<ListaSucursalesPageModel>(true);
                        break;
                    case 4:
                        // If there are local addresses, the favorites page opens at once.
                        // Otherwise the user is asked, the addresses are fetched from the server
                        // and passed to db.UpdateContactAddress one by one, and GetAddress is read
                        // again.
                        var address = GetAddress();

                        if (address.Count > 0)
                        {
                            menu = false;
                            await CoreMethods.PushPageModel<FavoriteDirectionsPageModel>(address, false, true);
                        }
                        else
                        {
                            if (await new MessageBoxQuestion(VALIDATE_CHECK_ADDRESS).Show())
                            {
                                var addressServer = await new SyncServerModel().GetAddress(userConnected, customer.contactId);

                                if (addressServer != null)
                                {
                                    foreach (var item in addressServer)
                                    {
                                        // A null postalCode becomes "00000" before the address is
                                        // passed on.
                                        item.postalCode = item.postalCode != null ? item.postalCode : "00000";
                                        db.UpdateContactAddress(item);
                                    }
                                }

                                address = GetAddress();

                                // Shows the no-data message when the server returned null or the
                                // list is still empty after the sync; otherwise it opens favorites
                                // with the new list.
                                if (addressServer == null || address.Count == 0)
                                {
                                    await new MessageBox("belneren_basic_icons_attention", MessageWithOutInfoDownload, "belneren_basic_icons_line_arrow_right").Show();
                                }
                                else
                                {
                                    menu = false;
                                    await CoreMethods.PushPageModel<FavoriteDirectionsPageModel>(address, false, true);
                                }
                            }
                        }
                        break;
                    case 5:
                        menu = false;
                        await downloadData.DescargaAranceles();

                        // Tariffs are read after the download: only active ones for the user's
                        // tenant, with the lowest priority value first.
                        var TarifasRegistradas = db.GetList<vw_Tariffs>(t => t.tenantId == userConnected.tenantId && t.active == true).OrderBy(a => a.priority).ToList();

                        if (TarifasRegistradas.Count > 0)
                        {
                            await CoreMethods.PushPageModel<MapCoveragePageModel>(TarifasRegistradas, false, true);

                        }
                        else
                        {
                            await new MessageBox("belneren_basic_icons_attention", VALIDATE_COVERAGE_AREA, "belneren_basic_icons_line_arrow_right").Show();
                        }
                        break;
                    case 6:
                        menu = false;
                        // Pushes a new instance of this page model, which runs its own Init.
                        await CoreMethods.PushPageModel<ProfilePageModel>(true);
                        break;

                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                // Resets the menu and pending state, shows a generic error and logs the exception.
                // The flag resets here are repeated by finally.
                menu = false;
                isPending = false;
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
                variablesGlobal.action = false;
                status = 0;
            }
            finally
            {
                variablesGlobal.action = false;
                status = 0;
            }
        }

        #endregion

        #region-Async Methods-

        /// <summary>
        /// Acts only when SocialAuth reports a valid user. It writes the user's id and mail into
        /// the google fields for "gmail" and into the facebook fields for any other provider. It
        /// then posts the record to the server, passes it to db.Update, shows the mail and closes
        /// the page.
        /// </summary>
        async Task SetProfileSocial()
        {
            if (SocialAuth.isValidUser && SocialAuth.User != null)
            {
                // Read by userLoginId only, unlike the read in Init, which also filters by
                // tenantId.
                var Account = db.Get<userLogin>(a => a.userLoginId == variablesGlobal.current_employee.userLoginId);

                // variablesGlobal.ProviderName has to be non-null here; Login sets it before
                // pushing the page that runs this command.
                if (variablesGlobal.ProviderName.Equals("gmail"))
                {
                    Account.googleClientId = SocialAuth.User.Id;
                    Account.googleMail = SocialAuth.User.Email;
                }
                else
                {
                    Account.facebookClientId = SocialAuth.User.Id;
                    Account.facebookMail = SocialAuth.User.Email;
                }

                RestClient.Post<userLogin>("Suppliapi/userLogin/UpdateLogin", Account, userConnected.userName, userConnected.password);

                db.Update(Account);


                if (variablesGlobal.ProviderName.Equals("facebook"))
                    FacebookMail = SocialAuth.User.Email;
                else
                    GoogleMail = SocialAuth.User.Email;

                // Clearing these means a later Init shows no provider, and this method does
                // nothing until SocialAuth has a user again.
                SocialAuth.User = null;
                variablesGlobal.ProviderName = null;

                await CoreMethods.PopPageModel(false, true);
            }
        }

        /// <summary>
        /// Every case checks and sets status so only one action runs at a time, and each exit path
        /// puts status back to 0.
        /// </summary>
        async Task Profile(string parameter)
        {
            switch (parameter)
            {
                case "close":

                    if (status != 0)
                        return;
                    status = 1;

                    // Refreshes isSave so the check below reflects the current edits.
                    ValidateSave();

                    // Asks for confirmation when a field or the image changed; if the user
                    // declines, they stay on the page.
                    if (!isSave || isModifyImage == true)
                    {
                        if (!await new MessageBoxQuestion(QUESTIONEXITPROFILE).Show())
                        {
                            status = 0;
                            return;
                        }
                    }

                    await CoreMethods.PopPageModel(1, false, true);
                    status = 0;
                    break;

                case "save":
                    if (status != 0)
                        return;
                    status = 1;

                    if (!Email.Contains("@") || !Email.Substring(Email.IndexOf("@")).Contains("."))
                    {
                        await new MessageBox("belneren_basic_icons_attention", ValidateFormatEmail, "belneren_basic_icons_line_arrow_right").Show();
                        status = 0;
                        return;
                    }

                    // The phone must be non-empty and exactly longitudPhone characters long,
                    // unless that value is "0". With "8", "12345678" passes and "1234567" fails.
                    // The message replaces each '0' in ValidatePhoneNumber with the required
                    // length.
                    if (string.IsNullOrEmpty(Phone) || !(Phone.Length == Convert.ToInt32(longitudPhone) || Convert.ToInt32(longitudPhone) == 0))
                    {
                        await new MessageBox("belneren_basic_icons_attention", ValidatePhoneNumber.Replace("0", longitudPhone), "belneren_basic_icons_line_arrow_right").Show();
                        status = 0;
                        return;
                    }

                    if (!await new MessageBoxQuestion(QuestionSaveMessage).Show())
                    {
                        UserDialogs.Instance.HideLoading();
                        status = 0;
                        return;
                    }
                    else
                    {
                        try
                        {
                            UserDialogs.Instance.ShowLoading(WaitInfo);


                            // The cached employee is updated before anything is stored or sent, so
                            // it holds the edits even if the server call fails.
                            variablesGlobal.current_employee.name = Name;
                            variablesGlobal.current_employee.lastName = LastName;
                            variablesGlobal.current_employee.email = Email;
                            variablesGlobal.current_employee.number = Phone;
                            variablesGlobal.current_employee.datebirthday = Age;
                            variablesGlobal.current_employee.contactGenderId = GenderSelected.contactGenderId;
                            variablesGlobal.current_employee.addressLine = Address;
                            // The image and the address name and coordinates keep their old values
                            // unless a new image or address was picked.
                            variablesGlobal.current_employee.image = tempBase64 != null ? tempBase64 : variablesGlobal.current_employee.image;
                            variablesGlobal.current_employee.contactAddress_Name = address_info != null ? address_info.name : variablesGlobal.current_employee.contactAddress_Name;
                            variablesGlobal.current_employee.latitude = address_info != null ? address_info.latitude : variablesGlobal.current_employee.latitude;
                            variablesGlobal.current_employee.longitude = address_info != null ? address_info.longitude : variablesGlobal.current_employee.longitude;


                            // The stored employee is read again and its fields are copied one by
                            // one; a null Address is stored as "".
                            var employee = db.Get<vw_employees>(e => e.userLoginId == userConnected.userLoginId && e.tenantId == userConnected.tenantId);

                            if (employee != null)
                            {
                                employee.name = Name;
                                employee.lastName = LastName;
                                employee.email = Email;
                                employee.datebirthday = Age;
                                employee.number = Phone;
                                employee.contactGenderId = GenderSelected.contactGenderId;
                                employee.addressLine = Address != null ? Address : "";
                                employee.image = variablesGlobal.current_employee.image;

                                db.Update(employee);

                                // An address record is updated only when one came back from the
                                // map editor.
                                if (address_info != null)
                                    db.Update(address_info);
                            }

                            // A null result from the post counts as success: loading is hidden,
                            // isSave is set, a confirmation is shown and the page closes. Any
                            // non-null result falls through to ErrorSaveMessage.
                            if (await RestClient.Post<string>("Suppliapi/userLogin/UpdateEmployee", variablesGlobal.current_employee, userConnected.userName, userConnected.password) == null)
                            {
                                UserDialogs.Instance.HideLoading();
                                isSave = true;

                                await new MessageBox("belneren_basic_icons_attention", stringMessageSaveConfirmation, "belneren_basic_icons_line_arrow_right").Show();
                                await CoreMethods.PopPageModel(1, false, true);


                                status = 0;
                                return;
                            }

                            await new MessageBox("belneren_basic_icons_attention", ErrorSaveMessage, "belneren_basic_icons_line_arrow_right").Show();


                        }
                        catch (Exception ex)
                        {
                            // The error is logged, and then loading is hidden and status is reset
                            // below just as on the error path.
                            Crashes.TrackError(ex);
                        }

                        UserDialogs.Instance.HideLoading();
                        status = 0;
                    }
                    break;

                case "recovery":
                    if (status != 0)
                        return;
                    status = 1;

                    // Opens the password change page and passes the current image as its init
                    // data.
                    await CoreMethods.PushPageModel<ChangePasswordPageModel>(ImageUser, false, true);

                    status = 0;
                    break;

                case "map":
                    if (status != 0)
                        return;
                    status = 1;

                    // Opens the map editor on the employee's preferred address. The edited address
                    // comes back through ReverseInit.
                    await CoreMethods.PushPageModel<MapaEditPageModel>(db.Get<contactAddress>(a => a.contactAddressId == variablesGlobal.current_employee.PreferredContactAddressId), false, true);

                    status = 0;
                    break;

                case "image":

                    if (status != 0)
                        return;
                    status = 1;

                    try
                    {
                        // After the helper returns, ImageUser is rebuilt from
                        // variablesGlobal.current_employee.image, and isModifyImage makes closing
                        // the page ask for confirmation.
                        await mainHelpers.ChangeImageProfile(ImageUser, customer, db);

                        isModifyImage = true;
                        ImageUser = fill_object.convertToImage(variablesGlobal.current_employee.image);

                        status = 0;

                    }
                    catch (Exception ex)
                    {

                        Crashes.TrackError(ex);
                        status = 0;
                    }
                    break;


            }
        }

        /// <summary>
        /// Both providers follow the same steps. If CheckConnect returns false, the user can open a
        /// fixed web page in the browser and the method returns. Otherwise the provider is stored
        /// globally and a new ProfilePageModel is pushed, and its Init reads that provider.
        /// </summary>
        async Task Login(string parameter)
        {
            _providerName = parameter;

            switch (parameter)
            {
                case "gmail":

                    if (!(await cn.CheckConnect()))
                    {
                        if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OPEN_BROWSER, stringCancel))
                        {
                            Device.OpenUri(new Uri("https://www.google.com/"));
                        }

                        status = 0;
                        return;

                    }

                    variablesGlobal.ProviderName = parameter;
                    await CoreMethods.PushPageModel<ProfilePageModel>(true);
                    break;

                case "facebook":

                    if (!(await cn.CheckConnect()))
                    {
                        if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OPEN_BROWSER, stringCancel))
                        {
                            Device.OpenUri(new Uri("https://www.google.com/"));
                        }

                        status = 0;
                        return;
                    }

                    variablesGlobal.ProviderName = parameter;
                    await CoreMethods.PushPageModel<ProfilePageModel>(true);
                    break;

                default:
                    break;
            }


        }

        /// <summary>
        /// After confirmation, clears the client id and mail for "facebook" or "gmail"; any other
        /// parameter changes nothing, but the record is still posted. The closing message takes the
        /// provider name from variablesGlobal.ProviderName, not from the parameter.
        /// </summary>
        async Task DesActivateAccount(string parameter)
        {
            if (status != 0)
                return;
            status = 1;


            if (!await new MessageBoxQuestion(UnlinkACCOUNT).Show())
            {
                status = 0;
                return;
            }

            var Account = db.Get<userLogin>(a => a.userLoginId == variablesGlobal.current_employee.userLoginId);

            if (parameter.Equals("facebook"))
            {
                Account.facebookClientId = null;
                Account.facebookMail = null;
                FacebookMail = "";
            }
            else if (parameter.Equals("gmail"))
            {
                Account.googleClientId = null;
                Account.googleMail = null;
                GoogleMail = "";
            }

            // Sends the changed login record to the server under the connected user's credentials.
            RestClient.Post<userLogin>("Suppliapi/userLogin/UpdateLogin", Account, userConnected.userName, userConnected.password);

            await new MessageBox("belneren_basic_icons_ok", YOURACCOURN + variablesGlobal.ProviderName + HASREMOVED, "belneren_basic_icons_line_arrow_right").Show();

            status = 0;
        }

        #endregion

        #endregion

    }
}
