/*
 * Backs the sign-in choice screen shown during checkout. From here the user can open email login,
 * create an account, recover a password, continue as a guest, or sign in through a social
 * provider. Init receives the CheckOut being built, keeps it in infoOrder and in variablesGlobal,
 * and reads four display flags from the local database. All commands share the inherited status
 * field as a busy guard that is reset when they finish or fail. A social sign-in either loads an
 * existing server account into the local database and session, or creates one through
 * CreateUserFacebook; both then push a checkout page with infoOrder.
 */
using System;
using FreshMvvm;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using Renmetor.Modelo;
using System.Linq;
using Renmetor.Modelo.SQL;
using Renmetor.Helpers;
using Renmetor.ModelView;
using Newtonsoft.Json;
using Plugin.Messaging;
using Renmetor.Pages.ContentViews.PopupView;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using Plugin.SecureStorage;
using System.Net;
using Renmetor.Services;
using Renmetor.Datos;
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using Renmetor.PageModels.Login;
using Renmetor.PageModels.Security;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Tablet;

namespace Renmetor.PageModels.Order
{
    /// <summary>
    /// Page model for the checkout login screen; all behaviour is wired in the constructor and
    /// Init, and the social paths also write the inherited userConnected session and the local db.
    /// </summary>
    public class LoginGuestPageModel : BasePageModel
    {
        userLogin user = new userLogin();
        vw_TenantInfo tenantInfo = new vw_TenantInfo();
        /// <summary>
        /// Used only by Init to build the logo and header title; the social flows call the
        /// inherited fill_object instead.
        /// </summary>
        private FillObject fill = new FillObject();

        private bool isGuestConfig;
        /// <summary>
        /// Bound visibility flag set by Init from the local database; the equality check means no
        /// change notification is raised when Init writes the same value again, a pattern the other
        /// bound properties repeat.
        /// </summary>
        public bool IsGuestConfig
        {
            get => isGuestConfig;
            set
            {
                if (isGuestConfig == value)
                    return;

                isGuestConfig = value;
                RaisePropertyChanged(nameof(IsGuestConfig));
            }
        }

        private bool isSocialConfig;
        /// <summary>
        /// Bound flag set by Init from its own database code, in the same way as IsGuestConfig.
        /// </summary>
        public bool IsSocialConfig
        {
            get => isSocialConfig;
            set
            {
                if (isSocialConfig == value)
                    return;

                isSocialConfig = value;
                RaisePropertyChanged(nameof(IsSocialConfig));
            }
        }

        private bool isActiveCreateUser;

        /// <summary>
        /// Bound flag set by Init; only Init writes it in this class.
        /// </summary>
        public bool IsActiveCreateUser
        {
            get => isActiveCreateUser;
            set
            {
                if (isActiveCreateUser == value)
                    return;

                isActiveCreateUser = value;
                RaisePropertyChanged(nameof(IsActiveCreateUser));
            }
        }

        private bool isActiveChangePassword;

        /// <summary>
        /// Bound flag set by Init from the fourth database code it checks.
        /// </summary>
        public bool IsActiveChangePassword
        {
            get => isActiveChangePassword;
            set
            {
                if (isActiveChangePassword == value)
                    return;

                isActiveChangePassword = value;
                RaisePropertyChanged(nameof(IsActiveChangePassword));
            }
        }



        /// <summary>
        /// Backing fields for the bound commands; each is assigned once in the constructor, and the
        /// public setters raise a change notification only when a different instance is assigned.
        /// </summary>
        Command loginCommand;
        Command recoveryCommand;
        Command guestCommand;
        Command exitCommand;
        Command loginActionCommand;
        Command createUserCommand;
        Command loginProviderCommand;
        public Command LoginCommand { get => loginCommand; set { if (object.Equals(loginCommand, value)) return; loginCommand = value; RaisePropertyChanged(nameof(LoginCommand)); } }
        public Command CreateUserCommand { get => createUserCommand; set { if (object.Equals(createUserCommand, value)) return; createUserCommand = value; RaisePropertyChanged(nameof(CreateUserCommand)); } }
        public Command GuestCommand { get => guestCommand; set { if (object.Equals(guestCommand, value)) return; guestCommand = value; RaisePropertyChanged(nameof(GuestCommand)); } }
        public Command ExitCommand { get => exitCommand; set { if (object.Equals(exitCommand, value)) return; exitCommand = value; RaisePropertyChanged(nameof(ExitCommand)); } }
        public Command RecoveryCommand { get => recoveryCommand; set { if (object.Equals(recoveryCommand, value)) return; recoveryCommand = value; RaisePropertyChanged(nameof(RecoveryCommand)); } }

        /// <summary>
        /// Holds a Command&lt;string&gt;, which derives from Command, so the string parameter given
        /// by the view reaches the handler even though the property is typed as Command.
        /// </summary>
        public Command LoginActionCommand { get => loginActionCommand; set { if (object.Equals(loginActionCommand, value)) return; loginActionCommand = value; RaisePropertyChanged(nameof(LoginActionCommand)); } }

        public Command LoginProviderCommand { get => loginProviderCommand; set { if (object.Equals(loginProviderCommand, value)) return; loginProviderCommand = value; RaisePropertyChanged(nameof(LoginProviderCommand)); } }


        private string _usuario;

        /// <summary>
        /// Bound text property with change notification; string.Equals treats two nulls as equal,
        /// so setting null twice raises nothing.
        /// </summary>
        public string usuario
        {
            get { return _usuario; }
            set
            {
                if (string.Equals(_usuario, value))
                    return;
                _usuario = value;
                RaisePropertyChanged(nameof(usuario));
            }
        }

        private string _clave;

        public string clave
        {
            get { return _clave; }
            set
            {
                if (string.Equals(_clave, value))
                    return;
                _clave = value;
                RaisePropertyChanged(nameof(clave));
            }
        }


        /// <summary>
        /// Public field with no change notification; GuestCommand sets it to 1 just before pushing
        /// a checkout page.
        /// </summary>
        public int isLogin;

        private string providerName;

        /// <summary>
        /// Bound name of the chosen social provider: LoginActionCommand sets it from its parameter,
        /// and the social flows reset it to null after a rejected or completed sign-in.
        /// </summary>
        public string _providerName
        {
            get => providerName;
            set
            {

                if (string.Equals(providerName, value))
                    return;
                providerName = value;
                RaisePropertyChanged(nameof(_providerName));
            }
        }

        /// <summary>
        /// Starts as an empty CheckOut from the constructor and is replaced in Init with the
        /// navigation data; every checkout or account-creation push passes it on, and the social
        /// flows set its CustomerInfo first.
        /// </summary>
        private CheckOut infoOrder;
        private bool demo;
        /// <summary>
        /// Result of the most recent connectivity check, shared by GuestCommand and
        /// LoginActionCommand.
        /// </summary>
        private bool conex;
        private bool host;

        /// <summary>
        /// Only builds the commands; nothing runs until the view invokes one, and Init runs after
        /// construction to replace infoOrder.
        /// </summary>
        public LoginGuestPageModel()
        {
            infoOrder = new CheckOut();
            // Opens the email login page modally; status stays 1 until the pushed page's await
            // completes, so repeated taps in that time do nothing.
            LoginCommand = new Command(async () =>
            {
                try
                {
                    // Busy guard used by most commands here: with status 0 the command sets it to
                    // 1 and runs, while a second tap sees 1 and falls through without doing
                    // anything.
                    if (status == 0)
                    {
                        status = 1;
                        await CoreMethods.PushPageModel<LoginForEmailPageModel>(true);
                        status = 0;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure shows the connection error message, logs the exception to App
                    // Center Crashes, clears the busy flag and hides any loading dialog still on
                    // screen.
                    var MessageError = new MessageBox("belneren_basic_icons_attention", MessageErrorConexion, "belneren_basic_icons_line_arrow_right");
                    await MessageError.Show();
                    Crashes.TrackError(ex);
                    status = 0;
                    UserDialogs.Instance.HideLoading();
                }
            });

            // Shows a loading dialog, checks connectivity, then either warns about the connection
            // or opens the account creation form with infoOrder.
            CreateUserCommand = new Command(async () =>
            {
                try
                {
                    if (status == 0)
                    {
                        status = 1;
                        UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);
                        if (!await cn.CheckConnect())
                        {
                            // DisplayAlert returns true only when the accept button is chosen, and
                            // only then is the browser opened; either way the loading dialog is
                            // hidden and the guard is cleared.
                            if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
                            {
                                Device.OpenUri(new Uri("https://www.google.com/"));

                            }
                            UserDialogs.Instance.HideLoading();
                            status = 0;
                        }
                        else
                        {
                            // The loading dialog is hidden before the push, so it does not stay
                            // over the creation form.
                            UserDialogs.Instance.HideLoading();
                            await CoreMethods.PushPageModel<CreationFormPageModel>(infoOrder, false, true);
                            status = 0;
                        }

                    }
                }
                catch (Exception ex)
                {
                    // On failure the dialog is hidden and a layout error message is shown; this
                    // catch does not log the exception.
                    UserDialogs.Instance.HideLoading();
                    var MessageError = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                    await MessageError.Show();
                    status = 0;
                }
            });

            // Guest checkout: with no connection it shows the browser prompt, otherwise it marks
            // isLogin as 1 and opens checkout with infoOrder as it stands, without setting
            // CustomerInfo.
            GuestCommand = new Command(async () =>
            {
                try
                {
                    if (status == 0)
                    {
                        status = 1;
                        conex = await cn.CheckConnect();
                        if (!conex)
                        {
                            if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
                            {
                                Device.OpenUri(new Uri("https://www.google.com/"));

                            }
                            status = 0;
                        }
                        else
                        {
                            isLogin = 1;
                            // Phones get CheckOutEcommercePageModel; every other idiom, such as
                            // tablet or desktop, gets CheckoutCatalogoPageModel. The same choice
                            // ends both social sign-in paths.
                            if (Device.Idiom == TargetIdiom.Phone)
                                await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(infoOrder, false, true);
                            else
                                await CoreMethods.PushPageModel<CheckoutCatalogoPageModel>(infoOrder, false, true);

                        }



                        // Reached after both branches, so the guard is cleared whether or not the
                        // connection check passed.
                        status = 0;
                    }
                }
                catch (Exception ex)
                {
                    var MessageError = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                    await MessageError.Show();
                    status = 0;
                    Crashes.TrackError(ex);
                }
            });

            // Closes this page; the inner finally clears the guard even when PopPageModel throws,
            // and the outer catch then shows the message and logs the error.
            ExitCommand = new Command(async () =>
            {
                try
                {
                    if (status == 0)
                    {
                        status = 1;
                        try
                        {
                            await CoreMethods.PopPageModel();
                        }
                        finally
                        {
                            status = 0;
                        }
                    }
                }
                catch (Exception ex)
                {
                    var MessageError = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                    await MessageError.Show();
                    Crashes.TrackError(ex);
                    status = 0;
                }
            });
            // Opens account recovery modally; a failure is only logged, with no message, and the
            // guard is cleared after the try in both cases.
            RecoveryCommand = new Command(async () =>
            {
                if (status == 0)
                {
                    status = 1;
                    try
                    {
                        await CoreMethods.PushPageModel<RecoveryAccountPageModel>(true);
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                    status = 0;
                }
            });
            // Has no busy guard and never sets status to 1. _providerName is stored for any
            // parameter, but only "gmail" and "facebook" do anything further. After a passed
            // connection check it writes variablesGlobal.ProviderName, which LoginProviderCommand
            // and CreateUserFacebook read later, and pushes another LoginGuestPageModel with
            // infoOrder.
            LoginActionCommand = new Command<string>(async (parameter) =>
            {
                _providerName = parameter;
                switch (parameter)
                {
                    case "gmail":
                    case "facebook":

                        conex = await cn.CheckConnect();
                        if (!conex)
                        {
                            if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
                            {
                                Device.OpenUri(new Uri("https://www.google.com/"));

                            }
                            status = 0;
                        }
                        else
                        {
                            variablesGlobal.ProviderName = parameter;
                            await CoreMethods.PushPageModel<LoginGuestPageModel>(infoOrder, false, true);
                        }

                        break;
                    default:
                        break;
                }
            });
            // Completes a social sign-in and expects SocialAuth to already hold the provider's
            // user. Three cases: the user is valid and the server returns an account, the server
            // returns nothing and an account is offered, or the user is invalid and the page
            // closes.
            LoginProviderCommand = new Command(async () =>
            {
                if (SocialAuth.isValidUser)
                {
                    //descarga ecommerce
                    UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);
                    // The lookup uses the social user's id and the stored provider name, and
                    // authenticates with the Constants demo credentials because no user session
                    // exists yet.
                    InfoSocial resultEcommerce = await RestClient.Get<InfoSocial>($"Suppliapi/Login/GetInfoBySocialNetwork?tenantId={Constants.tenantData}&id={SocialAuth.User.Id}&providerName={variablesGlobal.ProviderName}", Constants.demoUser, Constants.demoPass);
                    // A null response means no linked account was found and leads to the
                    // create-account question further down; a response whose isValidate is false
                    // leads to the not-assigned message instead.
                    if (resultEcommerce != null)
                    {

                        if (resultEcommerce.isValidate)
                        {

                            try
                            {
                                UserDialogs.Instance.ShowLoading(IniciandoSes, MaskType.Black);
                                //Poner token en secure storage
                                CrossSecureStorage.Current.SetValue("AthorizationToken", resultEcommerce.Token);
                                vw_EcommerceUsers result = resultEcommerce.ResultEcommerce;

                                // Rejects an account that belongs to a tenant other than the app's
                                // Constants.tenantData, then, in the else branch, rejects an
                                // inactive account.
                                if (result.tenantId != Constants.tenantData)
                                {
                                    UserDialogs.Instance.HideLoading();
                                    var MessageError = new MessageBox("belneren_basic_icons_attention", UserIncorrect, "belneren_basic_icons_line_arrow_right");
                                    await MessageError.Show();

                                    status = 0;
                                }
                                else
                                {
                                    if (!result.active)
                                    {

                                        UserDialogs.Instance.HideLoading();
                                        var MessageError = new MessageBox("belneren_basic_icons_attention", AccountInactive, "belneren_basic_icons_line_arrow_right");
                                        await MessageError.Show();

                                        status = 0;
                                    }
                                    else
                                    {
                                        // Copies the server row into the local login record.
                                        // Convert.ToInt32 throws on values that do not fit an int,
                                        // and that exception lands in the catch below. The local
                                        // pass is left empty.
                                        userLogin newUser = new userLogin();
                                        newUser.accountRepId = 0;
                                        newUser.useractive = result.active;
                                        newUser.confirmKey = result.confirmKey;
                                        newUser.contactId = Convert.ToInt32(result.contactId);
                                        newUser.createdById = result.createdById;
                                        newUser.email = result.email;
                                        newUser.insertDateTime = result.insertDateTime;
                                        newUser.isLocked = result.isLocked;
                                        newUser.iterations = result.iterations;
                                        newUser.lastLoginDateTime = result.lastLoginDateTime;
                                        newUser.lastPasswordReset = result.lastPasswordReset;
                                        newUser.modifyDateTime = result.modifyDateTime;
                                        newUser.offset = result.offset;
                                        newUser.password = result.password;
                                        newUser.password2 = result.password2;
                                        newUser.secretAnswer = result.secretAnswer;
                                        newUser.secretQuestion = result.secretQuestion;
                                        newUser.tenantId = result.tenantId;
                                        newUser.updatedById = result.updatedById;
                                        newUser.userLoginId = result.userLoginId;
                                        newUser.userLoginTypeId = result.userLoginTypeId;
                                        newUser.userName = result.userName;
                                        newUser.external_userId = result.external_userId;
                                        newUser.isGuest = Convert.ToBoolean(result.isGuest);
                                        newUser.usu = result.userName;
                                        newUser.pass = "";
                                        newUser.facebookClientId = result.facebookClientId;
                                        newUser.facebookMail = result.facebookMail;
                                        newUser.googleClientId = result.googleClientId;
                                        newUser.googleMail = result.googleMail;

                                        // Replaces the inherited session with the server user,
                                        // with role "Ecommerce" and an empty password. Example:
                                        // accountTypeId 3 gives IsB2B true, and any other value
                                        // gives false.
                                        userConnected = new UserLog();
                                        userConnected.accountRepId = newUser.accountRepId;
                                        userConnected.active = result.active;
                                        userConnected.contactId = Convert.ToInt32(result.contactId);
                                        userConnected.createdById = result.createdById;
                                        userConnected.email = result.email;
                                        userConnected.insertDateTime = result.insertDateTime;
                                        userConnected.isLocked = result.isLocked;
                                        userConnected.lastLoginDateTime = result.lastLoginDateTime;
                                        userConnected.lastPasswordReset = result.lastPasswordReset;
                                        userConnected.modifyDateTime = result.modifyDateTime;
                                        userConnected.password = "";
                                        userConnected.tenantId = result.tenantId;
                                        userConnected.updatedById = result.updatedById;
                                        userConnected.userLoginId = result.userLoginId;
                                        userConnected.userLoginRole = "Ecommerce";
                                        userConnected.userLoginTypeId = result.userLoginTypeId;
                                        userConnected.userName = result.userName;
                                        userConnected.external_userId = result.external_userId;
                                        userConnected.isGuest = Convert.ToBoolean(result.isGuest);
                                        userConnected.employeeId = 0;
                                        userConnected.IsB2B = result.accountTypeId == 3;
                                        userConnected.ExternalIdGuest = resultEcommerce.ResultConfig.externalGuestId;
                                        // Maps the server user and the new session into the local
                                        // client record and saves it; myClient's contactId and
                                        // accountId feed the address, order and wishlist downloads
                                        // below.
                                        clienteModel myClient = fill_object.ModelEcommerceToClienteModel(result, userConnected);
                                        db.UpdateCustomer(myClient);

                                        ConfigMobile resultConfig = resultEcommerce.ResultConfig;

                                        // Config entries come from the first response; a null list
                                        // is skipped.
                                        if (resultConfig.ResultConfig != null)
                                        {
                                            foreach (var item in resultConfig.ResultConfig)
                                            {
                                                db.UpdateConfig(item);
                                            }
                                        }

                                        // The employee request authenticates with userConnected,
                                        // whose password was set to an empty string just above.
                                        ConfigMobile newEmp = await RestClient.Get<ConfigMobile>($"Suppliapi/Login/GetEmployeeInfo?tenantIdAdmin=1&tenantId={Constants.tenantData.ToString()}&userLoginId={userConnected.userLoginId.ToString()}", userConnected.userName, userConnected.password);

                                        // The null-conditional lets a null response skip both the
                                        // employee and the gender updates instead of throwing.
                                        if (newEmp?.ResultEmployee != null)
                                        {
                                            db.UpdateEmployeeInfo(newEmp.ResultEmployee);
                                            variablesGlobal.current_employee = new vw_employees();
                                            variablesGlobal.current_employee = newEmp.ResultEmployee;
                                        }

                                        if (newEmp?.ResultGender != null)
                                        {
                                            db.InsertListNew<contactGender>(newEmp.ResultGender);
                                            variablesGlobal.genders = newEmp.ResultGender;
                                        }

                                        if (resultConfig.ResultCountry != null)
                                        {
                                            db.InsertListNew<genCountry>(resultConfig.ResultCountry);
                                        }


                                        // A null postal code on any address is replaced with
                                        // "00000" before the address is saved locally.
                                        List<contactAddress> addressUpdate = await new SyncServerModel().GetAddress(userConnected, myClient.contactId);
                                        if (addressUpdate != null)
                                        {
                                            foreach (var item in addressUpdate)
                                            {
                                                item.postalCode = item.postalCode != null ? item.postalCode : "00000";
                                                db.UpdateContactAddress(item);
                                            }
                                        }

                                        // Downloads payment, mapping and web-service settings for
                                        // the new session. It also fetches the addresses again,
                                        // this time without the postal code default. Its own catch
                                        // swallows errors, so this flow continues even if it
                                        // fails.
                                        await GetIntegrationConfig();

                                        db.UpdateEcommerceUsers(result);

                                        // The local login row and the session row are both stamped
                                        // with the current time just before insert; CleanLog runs
                                        // between the two inserts.
                                        newUser.lastLoginDateTime = DateTime.Now;
                                        db.InsertUsuario(newUser);

                                        db.CleanLog();

                                        //crear login

                                        userConnected.lastLoginDateTime = DateTime.Now;
                                        db.Insert(userConnected);

                                        //INICIALIZAR LA INFORMACION NECESARIA

                                        string token = string.Concat(result.tenantId.ToString(), result.userLoginId.ToString(), "-", CrossDeviceInfo.Current.Model, CrossDeviceInfo.Current.Platform.ToString(), CrossDeviceInfo.Current.Version).ToString();
                                        fill_object.CreateTokenDevice(result, token, false);


                                        // Downloads the client's orders, then the tariff data,
                                        // then the wishlist for the account, each awaited in turn.
                                        await fill_object.GetOrdersClient(myClient, userConnected);
                                        await fill_object.DescargaAranceles(userConnected);
                                        await fill_object.DownloadWhislist(userConnected, myClient.accountId);

                                        // This Post is not awaited, so navigation goes on without
                                        // waiting for its result.
                                        RestClient.Post<userLogin>("Suppliapi/userLogin/UpdateLogin", newUser, userConnected.userName, userConnected.password);

                                        // Secure storage records "2" under "isLogin" for a social
                                        // session; GuestCommand instead sets only the in-memory
                                        // isLogin field.
                                        CrossSecureStorage.Current.SetValue("isLogin", "2");


                                        log.RegisterLogSession(userConnected, true, false, variablesGlobal.ProviderName);

                                        // The customer is attached to the order before the
                                        // checkout page receives it.
                                        infoOrder.CustomerInfo = myClient;
                                        if (Device.Idiom == TargetIdiom.Phone)
                                            await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(infoOrder, false, true);
                                        else
                                            await CoreMethods.PushPageModel<CheckoutCatalogoPageModel>(infoOrder, false, true);

                                        status = 0;
                                        result = null;
                                        newUser = null;
                                        myClient = null;
                                        resultConfig = null;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception in the existing-account branch, whether from the
                                // server, a conversion or the database, ends here and is shown as
                                // a connection alert with the browser option.
                                UserDialogs.Instance.HideLoading();
                                if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
                                {
                                    Device.OpenUri(new Uri("https://www.google.com/"));
                                }

                                Crashes.TrackError(ex);
                                status = 0;
                            }
                        }
                        else
                        {
                            // The server found a record but did not validate it: the user is told
                            // no account is assigned for the provider, the page is popped, and the
                            // provider name is cleared.
                            var MessageError = new MessageBox("belneren_basic_icons_attention", DONTEXISTUSERASIGNED + variablesGlobal.ProviderName, "belneren_basic_icons_line_arrow_right");
                            await MessageError.Show();
                            await CoreMethods.PopPageModel(false, true);
                            _providerName = null;

                            UserDialogs.Instance.HideLoading();

                        }
                    }
                    else
                    {
                        try
                        {
                            // With no server record, the user is asked whether to create a new
                            // account; answering no only hides the loading dialog.
                            bool isCreateNew = false;

                            //if new user true
                            MessageBoxQuestion messageBox = new MessageBoxQuestion($"{QuestionIsNewUser}{variablesGlobal.ProviderName}?");
                            isCreateNew = await messageBox.Show();
                            if (isCreateNew)
                            {
                                // Any loading dialog left on screen by CreateUserFacebook is
                                // hidden here once it returns; exceptions it throws are logged by
                                // the catch below.
                                UserDialogs.Instance.ShowLoading("Creando usuario...", MaskType.Black);
                                await CreateUserFacebook();
                                UserDialogs.Instance.HideLoading();
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                            UserDialogs.Instance.HideLoading();
                        }
                    }
                }
                else
                {
                    //MENSAJE DEBE CREAR USUARIO
                    var MessageError = new MessageBox("belneren_basic_icons_attention", DONTEXISTUSERASIGNED + variablesGlobal.ProviderName, "belneren_basic_icons_line_arrow_right");
                    // An invalid SocialAuth user closes this page; the dialog is hidden through
                    // the main thread because this may run after the pop has finished.
                    await MessageError.Show();
                    await CoreMethods.PopPageModel(false, true);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UserDialogs.Instance.HideLoading();
                    });

                }
            });
        }



        /// <summary>
        /// initData is cast directly, so a value of another type throws InvalidCastException, and
        /// null replaces the constructor's empty CheckOut with null.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            infoOrder = (CheckOut)initData;
            // Publishing the order globally lets other code read the same CheckOut instance this
            // page passes on.
            variablesGlobal.objCheckout = infoOrder;


            // Each flag comes from validate.IsShowElement against the local db with its own
            // element code.
            IsGuestConfig = validate.IsShowElement(db, "SM122");
            IsSocialConfig = validate.IsShowElement(db, "SM133");
            IsActiveCreateUser = validate.IsShowElement(db, "SM139");

            IsActiveChangePassword = validate.IsShowElement(db, "SM142");

            // Logo and title are built from the local db and the current inherited session, which
            // may be from an earlier login.
            LogoSplash = fill.FillLogoSplash(db, userConnected);
            TitleHeader = fill.FillMainTitle(db, userConnected);

        }

        /// <summary>
        /// Pulls integration settings for userConnected in a fixed order: addresses, payment
        /// gateways, mappings, URL parameters, web-service URLs, then custom fields. A null list
        /// skips only its own step. An exception stops the remaining steps, is logged, and the task
        /// still completes normally.
        /// </summary>
        async Task GetIntegrationConfig()
        {
            try
            {
            SyncServerModel sync = new SyncServerModel();


            List<contactAddress> addressUpdate = await sync.GetAddress(userConnected, userConnected.contactId);
            if (addressUpdate != null)
            {
                foreach (var item in addressUpdate)
                {
                    db.UpdateContactAddress(item);
                }
            }

            List<vw_paymentGatewayByTenant> payment = await sync.GetPaymentGateway(userConnected);
            if (payment != null)
            {
                foreach (var item in payment)
                {
                    db.UpdatePaymentGateway(item);
                }
            }

            // User name and password are URL-encoded into the query string and also passed as
            // credentials to the call.
            List<intEquivalencia> Equi = await RestClient.GetListado<intEquivalencia>($"Suppliapi/intUrlWebServices/GetEquivalencia?username={WebUtility.UrlEncode(userConnected.userName)}&pass={WebUtility.UrlEncode(userConnected.password)}&tenantId={userConnected.tenantId}", userConnected.userName, userConnected.password);

            if (Equi != null)
            {
                foreach (var item in Equi)
                {
                    db.UpdateEquivalencia(item);
                }
            }


            // The parameter list is kept in allParametersUrl because the web-service loop below
            // builds URLs from it.
            var controler = await RestClient.GetListado<intParameterUrlWebService>($"Suppliapi/intUrlWebServices/GetParameterUrl?tenantId={userConnected.tenantId}", userConnected.userName, userConnected.password);

            List<intParameterUrlWebService> allParametersUrl;

            allParametersUrl = controler;

            if (allParametersUrl != null)
            {
                foreach (var item in allParametersUrl)
                {
                    db.UpdateUrlParameter(item);
                }
            }

            List<intUrlWebServices> ws = await RestClient.GetListado<intUrlWebServices>($"Suppliapi/intUrlWebServices/GetUrl?username={WebUtility.UrlEncode(userConnected.userName)}&pass={WebUtility.UrlEncode(userConnected.password)}&tenantId={userConnected.tenantId}", userConnected.userName, userConnected.password);

            if (ws != null)
            {
                foreach (var u in ws)
                {
                    // Example: urlBase "B/" and urlController "c" start "B/c?"; matching
                    // parameters a=1 and b="x y" give "B/c?a=1&b=x+y". With no matching parameters
                    // the URL keeps its trailing "?".
                    u.urlComplete = $"{u.urlBase}{u.urlController}?";

                    // A parameter belongs to a service only when both the service id and the
                    // tenant match; a null parameter list is treated as empty.
                    foreach (var parame in (allParametersUrl ?? new List<intParameterUrlWebService>()).Where(a => a.intUrlWebServicesId == u.intUrlWebServicesId && a.tenantId == u.tenantId))
                    {
                        // The first parameter follows "?" directly and each later one is prefixed
                        // with "&"; values are URL-encoded with WebUtility, which turns spaces
                        // into "+".
                        u.urlComplete += $"{(u.urlComplete.EndsWith("?") ? "" : "&")}{parame.parameterKey}={WebUtility.UrlEncode(parame.parameterValue)}";
                    }
                    db.UpdateUrlWebServices(u);
                }
            }

            //id customfield
            List<CustomField> customFields = await RestClient.GetListado<CustomField>($"Suppliapi/CustomField/GetCustomField?tenantId={userConnected.tenantId}", userConnected.userName, userConnected.password);

            // Custom fields are added with Insert, while every earlier step uses the Update
            // methods.
            if (customFields != null)
            {
                foreach (var item in customFields)
                {
                    db.Insert(item);
                }
            }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Creates a server account and login for the SocialAuth user, saves them locally, starts a
        /// session and opens checkout. Every path returns true, and exceptions propagate to the
        /// caller's catch.
        /// </summary>
        async Task<bool> CreateUserFacebook()
        {
            // Checks the email first; if it is already registered for the tenant, the social user
            // is cleared, a message is shown, and nothing is created.
            bool mailExists = await RestClient.Get<bool>($"Suppliapi/Login/CheckMailUser?email={WebUtility.UrlEncode(SocialAuth.User.Email)}&tenantId={Constants.tenantData.ToString()}&providerName={variablesGlobal.ProviderName}", Constants.demoUser, Constants.demoPass);

            if (mailExists)
            {
                UserDialogs.Instance.HideLoading();
                SocialAuth.User = null;
                var MessageExists = new MessageBox("belneren_basic_icons_attention", CORREOYAASIGNADO, "belneren_basic_icons_line_arrow_right");
                await MessageExists.Show();
                return true;
            }

            // Builds the new client with the social name and email and fills the remaining fields
            // with empty strings, zeros or defaults.
            clienteModel newClient = new clienteModel();
            newClient.companyName = "";
            newClient.email = SocialAuth.User.Email;
            newClient.number = "";
            newClient.addressLine = "";
            newClient.accountRepId = 0;
            newClient.name = SocialAuth.User.First_Name;
            newClient.lastName = SocialAuth.User.Last_Name;
            newClient.companyName2 = "";
            newClient.creditLine = 0;
            newClient.tenantId = Constants.tenantData;
            newClient.latitude = 0d;
            newClient.longitude = 0d;
            newClient.accountNumber = "";
            newClient.refNumber = "";
            newClient.primaryContactId = 0;
            newClient.notes = "";
            newClient.createdById = 1;
            newClient.insertDateTime = DateTime.Now;
            newClient.contactGenderId = 3;
            newClient.webSite = "";
            newClient.active = true;
            newClient.accountId = 0;
            newClient.amountLastOrder = 0;
            newClient.contactId = 0;
            newClient.contactDeptId = 0;
            newClient.contactTitleId = 0;
            newClient.contactGenderId = 0;
            newClient.userLoginId = null;
            newClient.preferredGenLanguageId = 0;
            newClient.preferredShipAddressId = 0;
            newClient.preferredBillAddressId = 0;
            newClient.preferredPhoneId = 0;
            newClient.notes = "";
            newClient.contactPhoneId = 0;
            newClient.contactPhoneTypeId = 0;
            newClient.contactAddressId = 0;
            newClient.contactAddressTypeId = 0;
            newClient.countryCode = "";
            newClient.postalCode = "";
            newClient.sincronizado = true;
            // The birthday is parsed with the invariant culture, which reads month first, so
            // "05/01/1990" becomes May 1; an empty or unparseable value falls back to the current
            // time.
            newClient.datebirthday = DateTime.TryParse(SocialAuth.User.Birthday, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime birthday) ? birthday : DateTime.Now;




            //crear usuario 
            clienteModel newUser = await RestClient.Post<clienteModel>("Suppliapi/account/PostAccount", newClient, Constants.demoUser, Constants.demoPass);

            // A null account response jumps to the final else, which deletes any login for the
            // email and reports the error.
            if (newUser != null)
            {

                userLogin newLoginClient = new userLogin();
                // The login gets a random password: Guid format "N" gives 32 hex digits with no
                // dashes. The value is kept in pass and in the session so later calls can
                // authenticate.
                newLoginClient.userLoginTypeId = 2;

                newLoginClient.contactId = newUser.contactId;
                newLoginClient.userName = SocialAuth.User.Email;
                newLoginClient.email = SocialAuth.User.Email;
                newLoginClient.password = Guid.NewGuid().ToString("N");
                newLoginClient.password2 = "";
                newLoginClient.iterations = 10002;
                newLoginClient.confirmKey = "";
                newLoginClient.secretQuestion = "";
                newLoginClient.secretAnswer = "";
                newLoginClient.offset = null;
                newLoginClient.lastLoginDateTime = null;
                newLoginClient.lastPasswordReset = null;
                newLoginClient.isLocked = false;
                newLoginClient.active = true;
                newLoginClient.tenantId = Constants.tenantData;
                newLoginClient.createdById = 1;
                newLoginClient.insertDateTime = DateTime.Now;
                newLoginClient.isGuest = false;
                newLoginClient.registrationForm = variablesGlobal.ProviderName;
                // Only "facebook" fills the facebook fields; any other provider name is stored in
                // the google fields.
                if (variablesGlobal.ProviderName.Equals("facebook"))
                {
                    newLoginClient.facebookClientId = SocialAuth.User.Id;
                    newLoginClient.facebookMail = SocialAuth.User.Email;
                }
                else
                {
                    newLoginClient.googleClientId = SocialAuth.User.Id;
                    newLoginClient.googleMail = SocialAuth.User.Email;
                }

                int newUserLoginID = await RestClient.Post<int>("Suppliapi/userLogin/CreateUserLoginEcommerce", newLoginClient, Constants.demoUser, Constants.demoPass);

                // The returned id decides the outcome: a positive id continues, 0 deletes the
                // login and reports the user limit, and a negative id deletes it and reports a
                // creation error.
                if (newUserLoginID > 0)
                {
                    
                    // The local client gets the server's account, contact and login ids before it
                    // is saved, so the order and wishlist downloads below use real ids.
                    newClient.accountId = newUser.accountId;
                    newClient.contactId = newUser.contactId;
                    newClient.userLoginId = newUserLoginID;

                    db.UpdateCustomer(newClient);

                    string param_user = "?username=" + WebUtility.UrlEncode(newLoginClient.userName) + "&pass=" + WebUtility.UrlEncode(newLoginClient.password);

                    // Validates the new login with the generated credentials; a null or empty list
                    // ends the flow with the creation error.
                    List<userLogin> resultEcommerce = await RestClient.GetListado<userLogin>($"Suppliapi/Login/ValidateExistSocialUserLogin{param_user}&tenantId={newLoginClient.tenantId}&providerName={variablesGlobal.ProviderName}", newLoginClient.userName, newLoginClient.password);

                    userLogin result = resultEcommerce?.FirstOrDefault();
                    if (result == null)
                    {
                        UserDialogs.Instance.HideLoading();
                        var MessageValidate = new MessageBox("belneren_basic_icons_attention", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right");
                        await MessageValidate.Show();
                        status = 0;
                        return true;
                    }
                    // The local login combines server-returned fields with the created contact,
                    // the new login id and the generated password.
                    userLogin newUser2 = new userLogin();
                    newUser2.accountRepId = 0;
                    newUser2.useractive = result.useractive;
                    newUser2.confirmKey = result.confirmKey;
                    newUser2.contactId = newUser.contactId;
                    newUser2.createdById = result.createdById;
                    newUser2.email = newUser.email;

                    newUser2.insertDateTime = DateTime.Now;
                    newUser2.isLocked = result.isLocked;
                    newUser2.iterations = result.iterations;
                    newUser2.lastLoginDateTime = DateTime.Now;
                    newUser2.lastPasswordReset = null;
                    newUser2.modifyDateTime = null;
                    newUser2.offset = result.offset;
                    newUser2.password = result.password;
                    newUser2.password2 = result.password2;
                    newUser2.secretAnswer = result.secretAnswer;
                    newUser2.secretQuestion = result.secretQuestion;
                    newUser2.tenantId = result.tenantId;
                    newUser2.updatedById = null;
                    newUser2.userLoginId = newUserLoginID;
                    newUser2.userLoginTypeId = result.userLoginTypeId;
                    newUser2.userName = newUser.email;
                    newUser2.userLoginRoleId = result.userLoginRoleId;
                    newUser2.userLoginRole = result.userLoginRole;
                    newUser2.employeeId = result.employeeId;
                    newUser2.employeeNumber = result.employeeNumber;
                    newUser2.external_userId = null;
                    newUser2.registrationForm = variablesGlobal.ProviderName;
                    newUser2.facebookClientId = newLoginClient.facebookClientId;
                    newUser2.facebookMail = newLoginClient.facebookMail;

                    newUser2.googleClientId = newLoginClient.googleClientId;
                    newUser2.googleMail = newLoginClient.googleMail;

                    newUser2.usu = newLoginClient.userName;
                    newUser2.pass = newLoginClient.password;

                    // The new session uses the generated password, so every later request in this
                    // method authenticates as the new user.
                    userConnected = new UserLog();
                    userConnected.accountRepId = 0;
                    userConnected.active = result.useractive;
                    userConnected.contactId = newUser2.contactId;
                    userConnected.createdById = result.createdById;
                    userConnected.email = newUser2.email;
                    userConnected.insertDateTime = newUser2.insertDateTime;
                    userConnected.isLocked = result.isLocked;
                    userConnected.lastLoginDateTime = newUser2.lastLoginDateTime;
                    userConnected.lastPasswordReset = newUser2.lastPasswordReset;
                    userConnected.modifyDateTime = newUser2.modifyDateTime;
                    userConnected.password = newLoginClient.password;
                    userConnected.tenantId = result.tenantId;
                    userConnected.updatedById = newUser2.updatedById;
                    userConnected.userLoginId = newUser2.userLoginId;
                    userConnected.userLoginRole = result.userLoginRole;
                    userConnected.userLoginRoleId = result.userLoginRoleId;
                    userConnected.userLoginTypeId = result.userLoginTypeId;
                    userConnected.userName = newUser2.userName;
                    userConnected.external_userId = newUser2.external_userId;
                    userConnected.isGuest = false;




                    // As in the existing-account path, a null postal code becomes "00000" before
                    // each address is saved.
                    List<contactAddress> addressUpdate = await new SyncServerModel().GetAddress(userConnected, newUser.contactId);
                    if (addressUpdate != null)
                    {
                        foreach (var item in addressUpdate)
                        {
                            item.postalCode = item.postalCode != null ? item.postalCode : "00000";
                            db.UpdateContactAddress(item);
                        }
                    }

                    newUser2.lastLoginDateTime = DateTime.Now;
                    db.InsertUsuario(newUser2);

                    // CleanUserLog runs before the new session row is inserted.
                    db.CleanUserLog();
                    userConnected.lastLoginDateTime = DateTime.Now;
                    //crear login
                    db.Insert(userConnected);


                    //SEND EMAIL CONFIRM
                    RestClient.Get<string>($"Suppliapi/account/SendEmailNewAccount?tenantId={userConnected.tenantId}&email={WebUtility.UrlEncode(SocialAuth.User.Email)}", userConnected.userName, userConnected.password);

                    RestClient.Post<userLogin>("Suppliapi/userLogin/UpdateLogin", newUser2, userConnected.userName, userConnected.password);

                    CrossSecureStorage.Current.SetValue("isLogin", "2");


                    log.RegisterLogSession(userConnected, true, false, variablesGlobal.ProviderName);



                    await fill_object.GetOrdersClient(newClient, userConnected);
                    await fill_object.DescargaAranceles(userConnected);
                    await fill_object.DownloadWhislist(userConnected, newClient.accountId);


                    var MessageError = new MessageBox("belneren_basic_icons_ok", ACCOUNT_CREATED_SUCCESS, "belneren_basic_icons_line_arrow_right");
                    await MessageError.Show();

                    // The loading dialog shown after the success message stays up through the
                    // remaining awaits and is hidden by the caller once this method returns.
                    UserDialogs.Instance.ShowLoading("Inciando sesión...", MaskType.Black);

                    string token = string.Concat(result.tenantId.ToString(), result.userLoginId.ToString(), "-", CrossDeviceInfo.Current.Model, CrossDeviceInfo.Current.Platform.ToString(), CrossDeviceInfo.Current.Version).ToString();
                    // The device token is built as in the existing-account path, but from a small
                    // vw_EcommerceUsers holding only the ids and credentials.
                    fill_object.CreateTokenDevice(new vw_EcommerceUsers { userLoginId = result.userLoginId, tenantId = result.tenantId, userName = newUser2.userName, password = newUser2.password }, token, false);

                    vw_EcommerceUsers ecommerceUser = await RestClient.Get<vw_EcommerceUsers>($"Suppliapi/EcommerceUsers/GetSocialEcommerceLogin?userName={WebUtility.UrlEncode(SocialAuth.User.Email)}&password={WebUtility.UrlEncode(userConnected.password)}&tenantId={Constants.tenantData.ToString()}&providerName={variablesGlobal.ProviderName}", userConnected.userName, userConnected.password);
                    db.UpdateEcommerceUsers(ecommerceUser);

                    // Config, employee and gender data come from one response here, and each is
                    // skipped independently when null.
                    ConfigMobile resultConfig = await RestClient.Get<ConfigMobile>($"Suppliapi/Login/GetEmployeeInfo?tenantIdAdmin=1&tenantId={Constants.tenantData.ToString()}&userLoginId={userConnected.userLoginId.ToString()}", userConnected.userName, userConnected.password);

                    if (resultConfig?.ResultConfig != null)
                    {
                        foreach (var item in resultConfig.ResultConfig)
                        {
                            db.UpdateConfig(item);
                        }
                    }
                    if (resultConfig?.ResultEmployee != null)
                    {
                        db.UpdateEmployeeInfo(resultConfig.ResultEmployee);
                        variablesGlobal.current_employee = new vw_employees();
                        variablesGlobal.current_employee = resultConfig.ResultEmployee;
                    }

                    if (resultConfig?.ResultGender != null)
                    {
                        db.InsertListNew<contactGender>(resultConfig.ResultGender);
                        variablesGlobal.genders = resultConfig.ResultGender;
                    }


                    // Finishes like the existing-account path: the client is attached to the order
                    // and the page is chosen by device idiom.
                    infoOrder.CustomerInfo = newClient;
                    if (Device.Idiom == TargetIdiom.Phone)
                        await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(infoOrder, false, true);
                    else
                        await CoreMethods.PushPageModel<CheckoutCatalogoPageModel>(infoOrder, false, true);

                    _providerName = null;
                    status = 0;

                    result = null;
                    newUser2 = null;
                }
                else if (newUserLoginID == 0)
                {
                    // On a zero id the email's login is deleted using the credentials of the
                    // current userConnected, which is not replaced on this path.
                    await RestClient.Get<int>($"Suppliapi/userLogin/DeleteUserLoginEcommerce?email={WebUtility.UrlEncode(SocialAuth.User.Email)}&tenantId={userConnected.tenantId}", userConnected.userName, userConnected.password);
                    var MessageError = new MessageBox("belneren_basic_icons_attention", ExecedNumberUserPermited, "belneren_basic_icons_line_arrow_right");
                    await MessageError.Show();
                    status = 0;
                }
                else
                {
                    await RestClient.Get<int>($"Suppliapi/userLogin/DeleteUserLoginEcommerce?email={WebUtility.UrlEncode(SocialAuth.User.Email)}&tenantId={userConnected.tenantId}", userConnected.userName, userConnected.password);
                    var MessageError = new MessageBox("belneren_basic_icons_attention", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right");
                    await MessageError.Show();
                    status = 0;
                }

                newLoginClient = null;
            }
            else
            {
                // With no account created, the delete uses the Constants demo credentials and
                // tenant instead of a session.
                await RestClient.Get<int>($"Suppliapi/userLogin/DeleteUserLoginEcommerce?email={WebUtility.UrlEncode(SocialAuth.User.Email)}&tenantId={Constants.tenantData.ToString()}", Constants.demoUser, Constants.demoPass);


                var MessageError = new MessageBox("belneren_basic_icons_attention", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right");
                await MessageError.Show();
            }

            return true;
        }


    }
}
