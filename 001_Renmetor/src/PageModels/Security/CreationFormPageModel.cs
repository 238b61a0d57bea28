/*
 * Runs the account sign-up screen. Bound properties hold the form entries. Init reads local
 * configuration to decide whether a birth date is requested, and uses the device position to
 * choose a phone mask and the expected phone length. RegisterCommand calls ValidateForm, then runs
 * a chain of server calls: token, account request, account, login, then downloads of tenant data.
 * It stores the results in the local db and secure storage and finally pushes one of several main
 * pages. The shared status field is set to 1 while BackCommand or RegisterCommand runs and back to
 * 0 on every exit path, so taps made in the meantime are ignored.
 */
using System;
using FreshMvvm;
using Xamarin.Forms;
using System.Linq.Expressions;
using System.Linq;
using System.Net;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Datos;
using Renmetor.Modelo.SQL;
using Renmetor.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renmetor.Helpers;
using Plugin.DeviceInfo;
using Plugin.SecureStorage;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Plugin.Geolocator.Abstractions;
using Renmetor.Modelo;
using Renmetor.ModelView;
using Microsoft.AppCenter.Crashes;

using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Tablet;
using Renmetor.PageModels.Login;

namespace Renmetor.PageModels.Security
{
    /// <summary>
    /// Page model for the registration form. Its constructor only builds commands, and Init (called
    /// with the navigation data) loads configuration, so the phone rules exist only after Init's
    /// awaits complete.
    /// </summary>
    public class CreationFormPageModel : BasePageModel
    {

        /// <summary>
        /// Set to 1 after a successful registration; nothing in this class reads it.
        /// </summary>
        public int isLogin;
        /// <summary>
        /// Holds the result of db.ConfiScreenMain for the newly created user, and decides whether
        /// registration ends on BusinessMainPageModel.
        /// </summary>
        private bool isBusiness;

        /// <summary>
        /// Starts as an empty CheckOut from the constructor and is then replaced by Init with the
        /// navigation data, so it is null when the page was opened without data. When it is
        /// non-null and the user is not a business user, the new customer is attached to it and it
        /// is passed to the checkout page.
        /// </summary>
        private CheckOut infoOrder;
        private FillObject fill;
        /// <summary>
        /// Geocoding results for the current position; the first placemark's country code selects
        /// the country whose phone mask is used.
        /// </summary>
        private IEnumerable<Placemark> placemarks;
        /// <summary>
        /// Supplies the current device position to Init for the phone-mask lookup.
        /// </summary>
        private ValidateList validacion = new ValidateList();

        #region Properties
        private bool _wait;
        public bool wait
        {
            get { return _wait; }
            // Like every setter here, it returns early when the value is unchanged, so
            // PropertyChanged is raised only on a real change.
            set
            {
                if (_wait == value)
                    return;

                _wait = value;
                RaisePropertyChanged(nameof(wait));
            }
        }

        /// <summary>
        /// Starts true and is flipped together with iconPass by ShowPasswordCommand with parameter
        /// "new".
        /// </summary>
        private bool _isPass = true;
        public bool isPass
        {
            get { return _isPass; }
            set
            {
                if (_isPass == value)
                    return;

                _isPass = value;
                RaisePropertyChanged(nameof(isPass));
            }
        }

        /// <summary>
        /// Starts true and is flipped together with iconPassConfirm by ShowPasswordCommand with
        /// parameter "confirm".
        /// </summary>
        private bool _isPassConfirm = true;
        public bool isPassConfirm
        {
            get { return _isPassConfirm; }
            set
            {
                if (_isPassConfirm == value)
                    return;

                _isPassConfirm = value;
                RaisePropertyChanged(nameof(isPassConfirm));
            }
        }

        private Xamarin.Forms.Image _ImageLoad;
        public Xamarin.Forms.Image ImageLoad
        {
            get { return _ImageLoad; }
            set
            {
                if (Equals(_ImageLoad, value))
                    return;

                _ImageLoad = value;
                RaisePropertyChanged(nameof(ImageLoad));
            }
        }

        private Xamarin.Forms.Command _RegisterCommand;
        public Xamarin.Forms.Command RegisterCommand
        {
            get { return _RegisterCommand; }
            set
            {
                if (Equals(_RegisterCommand, value))
                    return;

                _RegisterCommand = value;
                RaisePropertyChanged(nameof(RegisterCommand));
            }
        }

        private Xamarin.Forms.Command _ExitCommand;
        public Xamarin.Forms.Command ExitCommand
        {
            get { return _ExitCommand; }
            set
            {
                if (Equals(_ExitCommand, value))
                    return;

                _ExitCommand = value;
                RaisePropertyChanged(nameof(ExitCommand));
            }
        }

        private Xamarin.Forms.Command _FocusCommand;
        public Xamarin.Forms.Command FocusCommand
        {
            get { return _FocusCommand; }
            set
            {
                if (Equals(_FocusCommand, value))
                    return;

                _FocusCommand = value;
                RaisePropertyChanged(nameof(FocusCommand));
            }
        }

        private Xamarin.Forms.Command _ShowPasswordCommand;
        public Xamarin.Forms.Command ShowPasswordCommand
        {
            get { return _ShowPasswordCommand; }
            set
            {
                if (Equals(_ShowPasswordCommand, value))
                    return;

                _ShowPasswordCommand = value;
                RaisePropertyChanged(nameof(ShowPasswordCommand));
            }
        }

        /// <summary>
        /// Holds "ShowPass" while isPass is true and "HidePass" after the first toggle.
        /// </summary>
        string _iconPass = "ShowPass";
        public string iconPass
        {
            get { return _iconPass; }
            set
            {
                // The comparison ignores case under the current culture, so a case-only change of
                // the icon name is treated as no change.
                if (string.Equals(_iconPass, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _iconPass = value;
                RaisePropertyChanged(nameof(iconPass));
            }
        }

        string _iconPassConfirm = "ShowPass";
        public string iconPassConfirm
        {
            get { return _iconPassConfirm; }
            set
            {
                if (string.Equals(_iconPassConfirm, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _iconPassConfirm = value;
                RaisePropertyChanged(nameof(iconPassConfirm));
            }
        }

        /// <summary>
        /// Sent as the name of the account request and of the customer; ValidateForm requires 1 to
        /// 60 characters.
        /// </summary>
        string _firstname;
        public string firstname
        {
            get { return _firstname; }
            set
            {
                // Case-insensitive: setting "ana" while "Ana" is stored keeps "Ana" and raises no
                // notification, so the stored casing is the first one typed.
                if (string.Equals(_firstname, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _firstname = value;
                RaisePropertyChanged(nameof(firstname));
            }
        }

        string _lastname;
        public string lastname
        {
            get { return _lastname; }
            set
            {
                if (string.Equals(_lastname, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _lastname = value;
                RaisePropertyChanged(nameof(lastname));
            }
        }

        /// <summary>
        /// May stay null on the form; RegisterCommand turns null into "" before building the
        /// request.
        /// </summary>
        string _company;
        public string company
        {
            get { return _company; }
            set
            {
                if (string.Equals(_company, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _company = value;
                RaisePropertyChanged(nameof(company));
            }
        }

        /// <summary>
        /// Used as the account e-mail and also as the new login's user name. ValidateForm checks
        /// its length and a minimal "@" and "." format.
        /// </summary>
        string _mail;
        public string mail
        {
            get { return _mail; }
            set
            {
                if (string.Equals(_mail, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _mail = value;
                RaisePropertyChanged(nameof(mail));
            }
        }

        /// <summary>
        /// Checked against longitudPhone in ValidateForm and sent unchanged as the customer's
        /// number.
        /// </summary>
        string _phone;
        public string phone
        {
            get { return _phone; }
            set
            {
                if (string.Equals(_phone, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _phone = value;
                RaisePropertyChanged(nameof(phone));
            }
        }

        /// <summary>
        /// Not sent by RegisterCommand; the request always carries employees = 0.
        /// </summary>
        string _employee;
        public string employee
        {
            get { return _employee; }
            set
            {
                if (string.Equals(_employee, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _employee = value;
                RaisePropertyChanged(nameof(employee));
            }
        }

        /// <summary>
        /// Sent as the customer's address line; ValidateForm rejects it when empty.
        /// </summary>
        string _address;
        public string address
        {
            get { return _address; }
            set
            {
                if (string.Equals(_address, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _address = value;
                RaisePropertyChanged(nameof(address));
            }
        }

        string _password;
        public string password
        {
            get { return _password; }
            set
            {
                // Unlike the text fields above, passwords compare ordinally, so a change in letter
                // case alone is stored and notified.
                if (string.Equals(_password, value, StringComparison.Ordinal))
                    return;

                _password = value;
                RaisePropertyChanged(nameof(password));
            }
        }

        string _passwordConfirm;
        public string passwordConfirm
        {
            get { return _passwordConfirm; }
            set
            {
                // Only used by ValidateForm, which requires it to equal password exactly.
                if (string.Equals(_passwordConfirm, value, StringComparison.Ordinal))
                    return;

                _passwordConfirm = value;
                RaisePropertyChanged(nameof(passwordConfirm));
            }
        }

        /// <summary>
        /// Active configuration rows for the current tenant, loaded in Init; rows are looked up by
        /// their code field.
        /// </summary>
        private List<vw_Config> listConfig = new List<vw_Config>();

        /// <summary>
        /// Set in Init from the country's maskPhone. It falls back to "XXXXXXXX" when no country is
        /// found and to "" when any step of the lookup throws.
        /// </summary>
        private string _maskedPhone;
        public string maskedPhone
        {
            get { return _maskedPhone; }
            set
            {
                if (string.Equals(_maskedPhone, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _maskedPhone = value;
                RaisePropertyChanged(nameof(maskedPhone));
            }
        }

        /// <summary>
        /// Expected phone length kept as text. Init stores the mask's length, for example a
        /// 9-character mask gives "9", or "8" as the fallback. ValidateForm converts it with
        /// Convert.ToInt32, and a value of 0 disables the length check.
        /// </summary>
        string _longitudPhone;
        public string longitudPhone
        {
            get { return _longitudPhone; }
            set
            {
                if (string.Equals(_longitudPhone, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _longitudPhone = value;
                RaisePropertyChanged(nameof(longitudPhone));
            }
        }

        /// <summary>
        /// True only when the local configuration row with code SM140 has parameter "1"; otherwise
        /// false, including when the row is missing.
        /// </summary>
        private bool _IsActiveBirthdayDate;
        public bool IsActiveBirthdayDate
        {
            get { return _IsActiveBirthdayDate; }
            set
            {
                if (_IsActiveBirthdayDate == value)
                    return;

                _IsActiveBirthdayDate = value;
                RaisePropertyChanged(nameof(IsActiveBirthdayDate));
            }
        }

        private Xamarin.Forms.DatePicker __datePicker;
        public Xamarin.Forms.DatePicker _datePicker
        {
            get { return __datePicker; }
            set
            {
                if (Equals(__datePicker, value))
                    return;

                __datePicker = value;
                RaisePropertyChanged(nameof(_datePicker));
            }
        }

        /// <summary>
        /// Sent as the customer's datebirthday. ValidateForm rejects it when it equals today's
        /// date.
        /// </summary>
        private DateTime _dateSelected;
        public DateTime DateSelected
        {
            get { return _dateSelected; }
            set
            {
                if (Equals(_dateSelected, value))
                    return;

                _dateSelected = value;
                RaisePropertyChanged(nameof(DateSelected));
            }
        }

        #endregion

        /// <summary>
        /// Only builds the commands and header values; configuration-dependent state is filled
        /// later by Init.
        /// </summary>
        public CreationFormPageModel()
        {
            infoOrder = new CheckOut();
            fill = new FillObject();
            TitleHeader = REGISTER_ACCOUNT;
            IsOneTitle = true;
            Icon = "";

            // The status gate drops repeated taps while a pop is in progress. The finally block
            // resets status even when the pop throws, and the outer catch then shows the error
            // popup and reports the exception.
            BackCommand = new Xamarin.Forms.Command(async () => {
                try
                {
                    if (status == 0)
                    {
                        status = 1;

                        try
                        {
                            await CoreMethods.PopPageModel(false, true);
                        }
                        finally
                        {
                            status = 0;
                        }
                    }
                }
                catch (Exception ex)
                {
                    var over_box = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                    await over_box.Show();

                    Crashes.TrackError(ex);
                }
            });

            #region RegisterCommand
            // Registration flow; the steps run in order and each depends on ids returned by the
            // previous server call. Any non-success result shows a popup and resets status;
            // failures after the account request also call the delete-user endpoint for the
            // e-mail.
            RegisterCommand = new Xamarin.Forms.Command(async () => {
                try
                {
                    // Re-entry guard: while one registration is running status is 1, so further
                    // taps do nothing. Every branch below, including both catch blocks, sets it
                    // back to 0.
                    if (status == 0)
                    {
                        // The loading dialog is shown before validation; ValidateForm hides it
                        // itself on each failure before showing its message.
                        UserDialogs.Instance.ShowLoading("Creando usuario...", MaskType.None);
                        status = 1;


                        // Without a user in memory, one is rebuilt from the credentials saved in
                        // secure storage. These credentials authenticate the account-request,
                        // account and login posts until userConnected is replaced after the login
                        // is created.
                        if (userConnected == null)
                        {
                            userConnected = new UserLog() { userName = CrossSecureStorage.Current.GetValue("userName"), password = CrossSecureStorage.Current.GetValue("password") };
                        }

                        if (await ValidateForm())
                        {
                            // With no connection, the else branch offers to open a browser instead
                            // of calling any endpoint.
                            if (await cn.CheckConnect())
                            {
                                // The result is checked as a string. "0" and "1" select the
                                // user-name and password messages, null selects the generic error,
                                // and any other value is treated as the token.
                                string isToken = await RestClient.GetAuthenticationToken("Suppliapi/Login/AuthenticateEcommerce?tenantId=" + Constants.tenantData, Constants.demoUser, Constants.demoPass);

                                if (isToken == "0")
                                {
                                    UserDialogs.Instance.HideLoading();
                                    var over_box = new MessageBox("belneren_basic_icons_ok", ValidateUserName, "belneren_basic_icons_line_arrow_right");
                                    await over_box.Show();

                                    status = 0;
                                }
                                else if (isToken == "1")
                                {
                                    UserDialogs.Instance.HideLoading();
                                    var over_box = new MessageBox("belneren_basic_icons_ok", ValidatePass, "belneren_basic_icons_line_arrow_right");
                                    await over_box.Show();

                                    status = 0;
                                }
                                else if (isToken != null)
                                {
                                    // The token is saved before any further call, and it stays
                                    // saved even if a later step fails.
                                    CrossSecureStorage.Current.SetValue("AthorizationToken", isToken);

                                    // Looks up the login for the fixed demo credentials, not
                                    // URL-encoded here. Its first row supplies the tenantId,
                                    // userLoginId and confirmKey stamped on every record created
                                    // below.
                                    string nametouse = string.Concat("?username=", Constants.demoUser, "&pass=", Constants.demoPass);

                                    List<userLogin> ExisInDB = await RestClient.GetListado<userLogin>("Suppliapi/Login/ValidateExistSocialUserLogin" + nametouse + "&tenantId=" + Constants.tenantData + "&providerName=", Constants.demoUser, Constants.demoPass);
                                    // FirstOrDefault yields null on an empty list; the code reads
                                    // validaUser's members right after without a check.
                                    userLogin validaUser = ExisInDB.FirstOrDefault();

                                    company = (company != null ? company : "");

                                    // The account request is the first write; the server's
                                    // isValidate answer decides whether the e-mail may be used.
                                    eUserRequestDemo requestDemo = new eUserRequestDemo();
                                    requestDemo.company = company;
                                    requestDemo.createdById = validaUser.userLoginId;
                                    requestDemo.email = mail;
                                    requestDemo.employees = 0;
                                    requestDemo.firstName = firstname;
                                    requestDemo.insertDateTime = DateTime.Now;
                                    requestDemo.lastName = lastname;
                                    requestDemo.phone = phone;
                                    requestDemo.tenantId = validaUser.tenantId;

                                    // Null means the request failed and selects the generic error.
                                    // A non-null result with isValidate false selects the
                                    // ALREADY_EXIST message.
                                    InfoSocial requestResult = await RestClient.Post<InfoSocial>("Suppliapi/userLogin/CreateRequestUserEcommerce", requestDemo, userConnected.userName, userConnected.password);

                                    if (requestResult != null)
                                    {
                                        if (requestResult.isValidate)
                                        {
                                            // Created here but filled only after the account post
                                            // returns the new contactId.
                                            userLogin user = new userLogin();
                                            // Most ids are sent as 0 and text fields as "", to be
                                            // assigned by the server. Location is left at 0,0, and
                                            // createdById and userLoginId come from the demo
                                            // login.
                                            clienteModel customer = new clienteModel();
                                            clienteModel response = new clienteModel();
                                            customer.companyName = company;
                                            customer.email = mail;
                                            customer.number = phone;
                                            customer.addressLine = address;
                                            customer.accountRepId = 0;
                                            customer.name = firstname;
                                            customer.lastName = lastname;
                                            customer.companyName2 = "";
                                            customer.creditLine = 0;
                                            customer.tenantId = validaUser.tenantId;
                                            customer.latitude = 0;
                                            customer.longitude = 0;
                                            customer.accountNumber = "";
                                            customer.refNumber = "";
                                            customer.primaryContactId = 0;
                                            customer.notes = "";
                                            customer.createdById = validaUser.userLoginId;
                                            customer.insertDateTime = DateTime.Now;
                                            customer.contactGenderId = 3;
                                            customer.webSite = "";
                                            customer.active = true;
                                            customer.accountId = 0;
                                            customer.amountLastOrder = 0;
                                            customer.contactId = 0;
                                            customer.contactDeptId = 0;
                                            customer.contactTitleId = 0;
                                            customer.contactGenderId = 0;
                                            customer.userLoginId = validaUser.userLoginId;
                                            customer.preferredGenLanguageId = 0;
                                            customer.preferredShipAddressId = 0;
                                            customer.preferredBillAddressId = 0;
                                            customer.preferredPhoneId = 0;
                                            customer.notes = "";
                                            customer.contactPhoneId = 0;
                                            customer.contactPhoneTypeId = 0;
                                            customer.contactAddressId = 0;
                                            customer.contactAddressTypeId = 0;
                                            customer.countryCode = "";
                                            customer.postalCode = "";
                                            customer.sincronizado = true;
                                            customer.datebirthday = DateSelected;


                                            // Returns the saved account with its server ids. A
                                            // null response skips login creation and calls the
                                            // delete-user endpoint for the e-mail.
                                            response = await RestClient.Post<clienteModel>("Suppliapi/account/PostAccount", customer, userConnected.userName, userConnected.password);

                                            if (response != null)
                                            {                                               

                                                // The login uses the e-mail as its user name and the
                                                // form password. It is linked to the new contact,
                                                // and its confirmKey is copied from the demo login.
                                                user.userLoginTypeId = 2;
                                                user.contactId = response.contactId;
                                                user.userName = mail; //mail user
                                                user.email = mail;
                                                user.password = password;
                                                user.password2 = "";
                                                user.iterations = 10002;
                                                user.confirmKey = validaUser.confirmKey;
                                                user.secretQuestion = "";
                                                user.secretAnswer = "";
                                                user.offset = null;
                                                user.lastLoginDateTime = null;
                                                user.lastPasswordReset = null;
                                                user.isLocked = false;
                                                user.active = true;
                                                user.tenantId = validaUser.tenantId;
                                                user.createdById = validaUser.userLoginId;
                                                user.insertDateTime = DateTime.Now;
                                                user.isGuest = false;

                                                // A positive result is the new userLoginId. 0 leads
                                                // to the "too many users" message and a negative
                                                // value to the generic error; both branches call the
                                                // delete-user endpoint.
                                                int saveUpdateResult = await RestClient.Post<int>("Suppliapi/userLogin/CreateUserLoginEcommerce", user, userConnected.userName, userConnected.password);

                                                if (saveUpdateResult > 0)
                                                {
                                                    // Server ids are copied into the local customer
                                                    // before it is saved, so the local row matches the
                                                    // server account; the later checkout and order
                                                    // download use this same object.
                                                    customer.accountId = response.accountId;
                                                    customer.contactId = response.contactId;
                                                    customer.external_accountId = response.external_accountId;
                                                    customer.accountTypeId = response.accountTypeId;
                                                    db.UpdateCustomer(customer);

                                                    // Same lookup as before, but with the new user's
                                                    // credentials, now URL-encoded. From here on
                                                    // validaUser holds the new user's login.
                                                    nametouse = string.Concat("?username=", WebUtility.UrlEncode(user.userName), "&pass=", WebUtility.UrlEncode(user.password));

                                                    ExisInDB = await RestClient.GetListado<userLogin>("Suppliapi/Login/ValidateExistSocialUserLogin" + nametouse + "&tenantId=" + Constants.tenantData + "&providerName=", user.userName, user.password);
                                                    validaUser = ExisInDB.FirstOrDefault();

                                                    // Local login record: the id comes from
                                                    // saveUpdateResult, the contact id and e-mail from
                                                    // the account response, and the remaining fields
                                                    // from the re-queried login. usu and pass keep the
                                                    // form's credentials.
                                                    userLogin respUserlogin = new userLogin();
                                                    respUserlogin.accountRepId = 0;
                                                    respUserlogin.useractive = validaUser.useractive; ;
                                                    respUserlogin.confirmKey = validaUser.confirmKey;
                                                    respUserlogin.contactId = response.contactId;
                                                    respUserlogin.createdById = validaUser.createdById;
                                                    respUserlogin.email = response.email;
                                                    respUserlogin.insertDateTime = DateTime.Now;
                                                    respUserlogin.isLocked = validaUser.isLocked;
                                                    respUserlogin.iterations = validaUser.iterations;
                                                    respUserlogin.lastLoginDateTime = DateTime.Now;
                                                    respUserlogin.lastPasswordReset = null;
                                                    respUserlogin.modifyDateTime = null;
                                                    respUserlogin.offset = validaUser.offset;
                                                    respUserlogin.password = validaUser.password;
                                                    respUserlogin.password2 = validaUser.password2;
                                                    respUserlogin.secretAnswer = validaUser.secretAnswer;
                                                    respUserlogin.secretQuestion = validaUser.secretQuestion;
                                                    respUserlogin.tenantId = validaUser.tenantId;
                                                    respUserlogin.updatedById = null;
                                                    respUserlogin.userLoginId = saveUpdateResult;
                                                    respUserlogin.userLoginTypeId = validaUser.userLoginTypeId;
                                                    respUserlogin.userName = response.email;
                                                    respUserlogin.userLoginRoleId = validaUser.userLoginRoleId;
                                                    respUserlogin.userLoginRole = validaUser.userLoginRole;
                                                    respUserlogin.employeeId = validaUser.employeeId;
                                                    respUserlogin.employeeNumber = validaUser.employeeNumber;
                                                    respUserlogin.external_userId = null;
                                                    respUserlogin.usu = user.userName;
                                                    respUserlogin.pass = user.password;


                                                    // userConnected is rebuilt from scratch for the new
                                                    // user. Every call below authenticates with the
                                                    // e-mail and form password instead of the stored
                                                    // credentials.
                                                    userConnected = new UserLog();
                                                    userConnected.accountRepId = 0;
                                                    userConnected.active = validaUser.useractive; ;
                                                    userConnected.contactId = respUserlogin.contactId;
                                                    userConnected.createdById = validaUser.createdById;
                                                    userConnected.email = respUserlogin.email;
                                                    userConnected.insertDateTime = respUserlogin.insertDateTime;
                                                    userConnected.isLocked = validaUser.isLocked;
                                                    userConnected.lastLoginDateTime = respUserlogin.lastLoginDateTime;
                                                    userConnected.lastPasswordReset = respUserlogin.lastPasswordReset;
                                                    userConnected.modifyDateTime = respUserlogin.modifyDateTime;
                                                    userConnected.password = user.password;
                                                    userConnected.tenantId = validaUser.tenantId;
                                                    userConnected.updatedById = respUserlogin.updatedById;
                                                    userConnected.userLoginId = respUserlogin.userLoginId;
                                                    userConnected.userLoginRole = validaUser.userLoginRole;
                                                    userConnected.userLoginRoleId = validaUser.userLoginRoleId;
                                                    userConnected.userLoginTypeId = validaUser.userLoginTypeId;
                                                    userConnected.userName = respUserlogin.userName;
                                                    userConnected.external_userId = respUserlogin.external_userId;
                                                    userConnected.external_userId = response.external_accountId;
                                                    userConnected.isGuest = false;
                                                    userConnected.ExternalIdGuest = response.accountNumber;

                                                    // Web-service URL parameters for the tenant are
                                                    // saved one by one. They are then reused below to
                                                    // build the full URLs.
                                                    List<intParameterUrlWebService> urlParameters = await RestClient.GetListado<intParameterUrlWebService>("Suppliapi/intUrlWebServices/GetParameterUrl?tenantId=" + validaUser.tenantId, userConnected.userName, userConnected.password);
                                                    if (urlParameters != null)
                                                    {
                                                        foreach (intParameterUrlWebService currentparameterforwebservice in urlParameters)
                                                        {
                                                            db.UpdateUrlParameter(currentparameterforwebservice);
                                                        }
                                                    }

                                                    // Each service URL is rebuilt as urlBase +
                                                    // urlController + "?" followed by its parameters.
                                                    // For example, parameters a=1 and b=2 give
                                                    // "...?a=1&b=2". With no matching parameters the URL
                                                    // ends in "?".
                                                    List<intUrlWebServices> urlall = await RestClient.GetListado<intUrlWebServices>("Suppliapi/intUrlWebServices/GetUrl?username=" + WebUtility.UrlEncode(userConnected.userName) + "&pass=" + WebUtility.UrlEncode(userConnected.password) + "&tenantId=" + validaUser.tenantId, userConnected.userName, userConnected.password);
                                                    if (urlall != null)
                                                    {
                                                        foreach (intUrlWebServices currentwebservice in urlall)
                                                        {
                                                            currentwebservice.urlComplete = currentwebservice.urlBase + currentwebservice.urlController + "?";

                                                            // A null parameter list is replaced by an empty one.
                                                            // Parameters match on both service id and tenant,
                                                            // and each value is URL-encoded.
                                                            foreach (intParameterUrlWebService currentparameterforwebservice in (urlParameters ?? new List<intParameterUrlWebService>()).Where(a => a.intUrlWebServicesId == currentwebservice.intUrlWebServicesId && a.tenantId == currentwebservice.tenantId))
                                                            {
                                                                // The first parameter follows the "?" directly, and
                                                                // later ones are joined with "&".
                                                                currentwebservice.urlComplete = currentwebservice.urlComplete + (currentwebservice.urlComplete.EndsWith("?") ? "" : "&") + currentparameterforwebservice.parameterKey + "=" + WebUtility.UrlEncode(currentparameterforwebservice.parameterValue);
                                                            }

                                                            db.UpdateUrlWebServices(currentwebservice);
                                                        }
                                                    }

                                                    // Custom fields are inserted, not updated, each time
                                                    // this step runs.
                                                    List<CustomField> getCustomFields = await RestClient.GetListado<CustomField>("Suppliapi/CustomField/GetCustomField?tenantId=" + validaUser.tenantId, userConnected.userName, userConnected.password);
                                                    if (getCustomFields != null)
                                                    {
                                                        foreach (var customField in getCustomFields)
                                                        {
                                                            db.Insert(customField);
                                                        }
                                                    }

                                                    //Maneja usuario empleado                                               
                                                    ConfigMobile UpdateConfig = await RestClient.Get<ConfigMobile>(string.Concat("Suppliapi/Login/GetEmployeeInfo?tenantIdAdmin=1", "&tenantId=", Renmetor.Helpers.Constants.tenantData.ToString(), "&userLoginId=", userConnected.userLoginId.ToString()), userConnected.userName, userConnected.password);
                                                    // The null-conditional checks let a missing response
                                                    // skip the configuration, employee and gender blocks
                                                    // without throwing.
                                                    if (UpdateConfig?.ResultConfig != null)
                                                    {
                                                        foreach (vw_Config currentconfig in UpdateConfig.ResultConfig)
                                                        {
                                                            db.UpdateConfig(currentconfig);
                                                        }
                                                    }

                                                    if (UpdateConfig?.ResultEmployee != null)
                                                    {
                                                        db.UpdateEmployeeInfo(UpdateConfig.ResultEmployee);
                                                        // The global current employee is replaced by the
                                                        // server's record; the intermediate new object is
                                                        // overwritten on the next line.
                                                        Renmetor.Datos.variablesGlobal.current_employee = new vw_employees();
                                                        Renmetor.Datos.variablesGlobal.current_employee = UpdateConfig.ResultEmployee;
                                                    }

                                                    //Genders
                                                    if (UpdateConfig?.ResultGender != null)
                                                    {
                                                        // Genders are stored locally and also kept in the
                                                        // global list.
                                                        db.InsertListNew(UpdateConfig.ResultGender);
                                                        Renmetor.Datos.variablesGlobal.genders = UpdateConfig.ResultGender;
                                                    }

                                                    //Recupero direccion
                                                    var contactaddress = await new SyncServerModel().GetAddress(userConnected, customer.contactId);
                                                    // Addresses come from SyncServerModel for the new
                                                    // contact id. A null postal code is stored as
                                                    // "00000".
                                                    if (contactaddress != null)
                                                    {
                                                        foreach (var item in contactaddress)
                                                        {
                                                            item.postalCode = item.postalCode != null ? item.postalCode : "00000";
                                                            db.UpdateContactAddress(item);
                                                        }
                                                    }

                                                    // The login time is stamped right before the local
                                                    // login row is written.
                                                    respUserlogin.lastLoginDateTime = DateTime.Now;

                                                    db.InsertUsuario(respUserlogin);

                                                    // Called after the login row is inserted and before
                                                    // userConnected is inserted further down.
                                                    db.CleanUserLog();

                                                    //Envia correo
                                                    string sendCorreo_result = await RestClient.Get<string>("Suppliapi/account/SendEmailNewAccount?tenantId=" + userConnected.tenantId + "&email=" + WebUtility.UrlEncode(mail), userConnected.userName, userConnected.password);

                                                    var result_update_login = await RestClient.Post<userLogin>("Suppliapi/userLogin/UpdateLogin", respUserlogin, userConnected.userName, userConnected.password);

                                                    // Marks the stored session state as "2" once the
                                                    // local records and the welcome e-mail request are
                                                    // done.
                                                    CrossSecureStorage.Current.SetValue("isLogin", "2");

                                                    UserDialogs.Instance.HideLoading();
                                                    // The success popup is awaited before the device
                                                    // token is created and the user's data is
                                                    // downloaded, so those steps run after the user
                                                    // closes it.
                                                    var over_box = new MessageBox("belneren_basic_icons_ok", ACCOUNT_CREATED_SUCCESS, "belneren_basic_icons_line_arrow_right");
                                                    await over_box.Show();

                                                    // A local FillObject shadows the field. The device
                                                    // key joins tenantId and userLoginId, then "-", then
                                                    // model, platform and version; tenant 5 and login 42
                                                    // give "542-" followed by the device text.
                                                    FillObject fill = new FillObject();
                                                    fill.CreateTokenDevice(new vw_EcommerceUsers() { userLoginId = validaUser.userLoginId, tenantId = validaUser.tenantId, userName = respUserlogin.userName, password = respUserlogin.password }, string.Concat(validaUser.tenantId, validaUser.userLoginId, "-", CrossDeviceInfo.Current.Model, CrossDeviceInfo.Current.Platform, CrossDeviceInfo.Current.Version), false);

                                                    isLogin = 1;

                                                    // Fetches the e-commerce user with the form e-mail
                                                    // and password. accountTypeId 3 marks the user as
                                                    // B2B.
                                                    var result = await RestClient.Get<vw_EcommerceUsers>(string.Concat("Suppliapi/EcommerceUsers/GetSocialEcommerceLogin?userName=", WebUtility.UrlEncode(mail), "&password=", WebUtility.UrlEncode(password), "&tenantId=", Constants.tenantData, "&providerName=", variablesGlobal.ProviderName), userConnected.userName, userConnected.password);

                                                    userConnected.IsB2B = (result.accountTypeId == 3 ? true : false);
                                                                                                        
                                                    userConnected.lastLoginDateTime = DateTime.Now;

                                                    // The fully built userConnected, with IsB2B and
                                                    // login time set, is saved locally only at this
                                                    // point.
                                                    db.Insert(userConnected);

                                                    db.UpdateEcommerceUsers(result);

                                                    await fill_object.DescargaAranceles(userConnected);

                                                    // Must run after userConnected is saved and the
                                                    // tariffs are downloaded, since its result picks the
                                                    // landing page.
                                                    isBusiness = db.ConfiScreenMain(userConnected);

                                                    await fill_object.GetOrdersClient(customer, userConnected);

                                                    // Navigation order: business users go to
                                                    // BusinessMainPageModel first. Otherwise pending
                                                    // checkout data goes to the checkout page with the
                                                    // new customer attached, and otherwise phones get
                                                    // MainEcommercePageModel and other idioms get
                                                    // MainTabletPageModel.
                                                    if (isBusiness)
                                                    {
                                                        await CoreMethods.PushPageModel<BusinessMainPageModel>(true);
                                                    }
                                                    else if (infoOrder != null)
                                                    {
                                                        infoOrder.CustomerInfo = customer;

                                                        await CoreMethods.PushPageModel<CheckOutEcommercePageModel>((object)infoOrder, false, true);
                                                    }
                                                    else
                                                    {
                                                        if (Device.Idiom == TargetIdiom.Phone)
                                                        {
                                                            await CoreMethods.PushPageModel<MainEcommercePageModel>(true);
                                                        }
                                                        else
                                                        {
                                                            await CoreMethods.PushPageModel<MainTabletPageModel>(true);
                                                        }
                                                    }

                                                    status = 0;
                                                }
                                                else if (saveUpdateResult == 0)
                                                {
                                                    // Login creation returned 0: the account request is
                                                    // removed by e-mail and tenant before the limit
                                                    // message is shown.
                                                    int resultDeleteUser = await RestClient.Get<int>("Suppliapi/userLogin/DeleteUserLoginEcommerce?email=" + WebUtility.UrlEncode(mail) + "&tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);

                                                    UserDialogs.Instance.HideLoading();
                                                    var over_box = new MessageBox("belneren_basic_icons_ok", "Se ha excedido el número de usuarios permitidos.", "belneren_basic_icons_line_arrow_right");
                                                    await over_box.Show();

                                                    status = 0;

                                                }
                                                else
                                                {
                                                    // Negative login result: same cleanup call, followed
                                                    // by the generic error.
                                                    int resultDeleteUser = await RestClient.Get<int>("Suppliapi/userLogin/DeleteUserLoginEcommerce?email=" + WebUtility.UrlEncode(mail) + "&tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);

                                                    UserDialogs.Instance.HideLoading();
                                                    var over_box = new MessageBox("belneren_basic_icons_ok", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right");
                                                    await over_box.Show();

                                                    status = 0;
                                                }
                                            }
                                            else
                                            {
                                                // The account post returned null: the e-mail's
                                                // request is removed and the generic error is shown.
                                                int resultDeleteUser = await RestClient.Get<int>("Suppliapi/userLogin/DeleteUserLoginEcommerce?email=" + WebUtility.UrlEncode(mail) + "&tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);

                                                UserDialogs.Instance.HideLoading();
                                                var over_box = new MessageBox("belneren_basic_icons_ok", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right");
                                                await over_box.Show();

                                                status = 0;
                                            }
                                        }
                                        else
                                        {
                                            // The server rejected the account request, so nothing
                                            // was created and no cleanup call is made.
                                            UserDialogs.Instance.HideLoading();
                                            var over_box = new MessageBox("belneren_basic_icons_ok", ALREADY_EXIST, "belneren_basic_icons_line_arrow_right");
                                            await over_box.Show();

                                            status = 0;
                                        }
                                    }
                                    else
                                    {
                                        // The account request returned null; nothing is rolled
                                        // back here.
                                        UserDialogs.Instance.HideLoading();
                                        var over_box = new MessageBox("belneren_basic_icons_ok", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right");
                                        await over_box.Show();

                                        status = 0;
                                    }
                                    // Cleared after each token-success path, so the next attempt
                                    // performs its own lookup.
                                    validaUser = null;
                                }
                                else
                                {
                                    // A null token leads to the generic error without any further
                                    // server call.
                                    UserDialogs.Instance.HideLoading();
                                    var over_box = new MessageBox("belneren_basic_icons_ok", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right");
                                    await over_box.Show();

                                    status = 0;
                                }
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                // DisplayAlert returns true when the accept button (OPEN_BROWSER)
                                // is chosen, which opens a browser page.
                                if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OPEN_BROWSER, stringCancel))
                                {
                                    Device.OpenUri(new Uri("https://www.google.com/"));
                                }

                                status = 0;
                            }
                        }
                        else
                        {
                            // Validation failed; ValidateForm has already shown its message, so
                            // only the loading state and status are reset here.
                            UserDialogs.Instance.HideLoading();
                            status = 0;
                        }
                    }
                }
                catch (System.Threading.Tasks.TaskCanceledException ex)
                {
                    UserDialogs.Instance.HideLoading();

                    var over_box = new MessageBox("belneren_basic_icons_ok", "No se pudo finalizar el proceso, por favor verifique si su conexion a internet es estable y vuelva a internarlo.", "belneren_basic_icons_line_arrow_right");
                    await over_box.Show();

                    // The returned task is not awaited, so status resets and the error is reported
                    // without waiting for the delete request.
                    RestClient.Get<int>("Suppliapi/userLogin/DeleteUserLoginEcommerce?email=" + WebUtility.UrlEncode(mail) + "&tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);

                    status = 0;
                    Crashes.TrackError(ex);
                }
                catch (Exception ex)
                {
                    // Any other exception shows the generic error, resets status and reports the
                    // exception; nothing is rolled back.
                    UserDialogs.Instance.HideLoading();

                    var over_box = new MessageBox("belneren_basic_icons_ok", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right");
                    await over_box.Show();

                    status = 0;
                    Crashes.TrackError(ex);
                }
            });
            #endregion

            #region ShowPasswordCommand
            // Parameter "new" toggles the password field's flag and icon, and "confirm" toggles
            // the confirmation's. Other values do nothing, and a null parameter throws on Equals.
            ShowPasswordCommand = new Xamarin.Forms.Command<string>((parameter) =>
            {
                if (parameter.Equals("new"))
                {
                    if (isPass)
                    {
                        isPass = false;
                        iconPass = "HidePass";
                    }
                    else
                    {
                        isPass = true;
                        iconPass = "ShowPass";
                    }
                }
                else if (parameter.Equals("confirm"))
                {
                    if (isPassConfirm)
                    {
                        isPassConfirm = false;
                        iconPassConfirm = "HidePass";
                    }
                    else
                    {
                        isPassConfirm = true;
                        iconPassConfirm = "ShowPass";
                    }
                }
            });
            #endregion
        }

        /// <summary>
        /// async void: the caller does not wait, so the phone mask is set after the awaits below
        /// finish, possibly after the page is shown.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            // A null initData leaves infoOrder null; any other type than CheckOut throws
            // InvalidCastException.
            infoOrder = (CheckOut)initData;
            Icon = "";

            // Only active rows of the current tenant are kept; both SM140 and ADC02 are read from
            // this list.
            listConfig = db.GetList<vw_Config>(a => a.active == true && a.tenantId == Constants.tenantData).ToList();

            var ConfigBirth = listConfig.Where(a => a.code.Equals("SM140")).FirstOrDefault();

            if (ConfigBirth != null)
            {
                IsActiveBirthdayDate = (ConfigBirth.parameter == "1" ? true : false);
            }
            else
            {
                IsActiveBirthdayDate = false;
            }

            #region phone mask
            // Any failure, such as no position, a geocoding error or a missing configuration row,
            // lands in the catch. The catch leaves an empty mask and a length of "8".
            try
            {
                Position position;

                position = await validacion.PosicionActual();

                await Task.Delay(100);

                // Configured country id, used only when geocoding gives no country code.
                var PaisDeConfiguracion = listConfig.Where(a => a.code.Equals("ADC02")).FirstOrDefault();

                placemarks = await Geocoding.GetPlacemarksAsync(position.Latitude, position.Longitude);

                //Current Country
                string countryCode = (placemarks.Count() > 0 ? placemarks.FirstOrDefault().CountryCode : "");

                genCountry currentCountry = new genCountry();

                // No placemark or an empty code falls back to the configured country. A missing
                // ADC02 row then throws inside the try and selects the catch defaults.
                if (string.IsNullOrEmpty(countryCode))
                {
                    currentCountry = db.Get<genCountry>(country => country.genCountryId.Equals(PaisDeConfiguracion.parameter));
                }
                else
                {
                    currentCountry = db.Get<genCountry>(country => country.countryCode.Equals(countryCode));
                }
                
                // A missing country gives "XXXXXXXX", which has length 8. A country with a null
                // mask gives a null maskedPhone and a length of "8".
                maskedPhone = (currentCountry != null ? currentCountry.maskPhone : "XXXXXXXX");
                longitudPhone = maskedPhone != null ? maskedPhone.Length.ToString() : "8";
            }
            catch (Exception)
            {
                maskedPhone = "";
                longitudPhone = "8";
            }
            #endregion
        }

        /// <summary>
        /// Checks fields in a fixed order: first name, last name, e-mail length, e-mail format,
        /// phone, password, confirmation, address, birth date. It stops at the first failure, shows
        /// its message and returns false; true means every check passed.
        /// </summary>
        private async Task<bool> ValidateForm()
        {
            // Names must be 1 to 60 characters; null and "" both fail.
            if (string.IsNullOrEmpty(firstname) || firstname.Length > 60)
            {
                UserDialogs.Instance.HideLoading();
                var over_box = new MessageBox("belneren_basic_icons_attention", ValidateName, "belneren_basic_icons_line_arrow_right");
                await over_box.Show();

                return false;
            }
            else if (string.IsNullOrEmpty(lastname) || lastname.Length > 60)
            {
                UserDialogs.Instance.HideLoading();
                var over_box = new MessageBox("belneren_basic_icons_attention", ValidateLastName, "belneren_basic_icons_line_arrow_right");
                await over_box.Show();

                return false;
            }
            else if (string.IsNullOrEmpty(mail) || mail.Length > 60 || mail.Length < 10)
            {
                UserDialogs.Instance.HideLoading();
                var over_box = new MessageBox("belneren_basic_icons_attention", ValidateEmail, "belneren_basic_icons_line_arrow_right");
                await over_box.Show();

                return false;
            }
            else if (!mail.Contains("@") || !mail.Substring(mail.IndexOf("@")).Contains("."))
            {
                UserDialogs.Instance.HideLoading();
                var over_box = new MessageBox("belneren_basic_icons_attention", ValidateFormatEmail, "belneren_basic_icons_line_arrow_right");
                await over_box.Show();

                return false;
            }
            else if (string.IsNullOrEmpty(phone) || ((phone.Length != Convert.ToInt32(longitudPhone)) && (Convert.ToInt32(longitudPhone) != 0)))
            {
                UserDialogs.Instance.HideLoading();
                var over_box = new MessageBox("belneren_basic_icons_attention", ValidatePhoneNumber.Replace("0", longitudPhone), "belneren_basic_icons_line_arrow_right");
                await over_box.Show();

                return false;
            }
            else if (!string.IsNullOrEmpty(password))
            {
                bool hasUpper = password.Cast<char>().Any(char.IsUpper);
                bool hasAnyDigit = password.Cast<char>().Any(char.IsDigit);

                if ((!hasUpper || !hasAnyDigit) || password.Length < 8)
                {
                    UserDialogs.Instance.HideLoading();
                    var over_box = new MessageBox("belneren_basic_icons_attention", VALIDATESTANDARPASSWORD, "belneren_basic_icons_line_arrow_right");
                    await over_box.Show();

                    return false;
                }
                else if (!password.Equals(passwordConfirm))
                {
                    UserDialogs.Instance.HideLoading();
                    var over_box = new MessageBox("belneren_basic_icons_attention", PASS_NOT_EQUAL, "belneren_basic_icons_line_arrow_right");
                    await over_box.Show();

                    return false;
                }
            }
            else
            {
                UserDialogs.Instance.HideLoading();
                var over_box = new MessageBox("belneren_basic_icons_attention", PASS_IS_BLANK, "belneren_basic_icons_line_arrow_right");
                await over_box.Show();

                return false;
            }

            // Reached only after the password checks pass; the address must not be empty.
            if (string.IsNullOrEmpty(address))
            {
                UserDialogs.Instance.HideLoading();
                var over_box = new MessageBox("belneren_basic_icons_attention", ValidateDeliveryAddress, "belneren_basic_icons_line_arrow_right");
                await over_box.Show();

                return false;
            }
            else if (DateSelected == DateTime.Now.Date)
            {
                Renmetor.Pages.ContentViews.PopupView.MessageBox over_box = new Renmetor.Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", "Debe seleccionar una fecha de nacimiento.", "belneren_basic_icons_line_arrow_right");
                await over_box.Show();
                return false;
            }
            else
            {
                return true;
            }
        }


    }
}
