/*
 * Signs a user into the e-commerce storefront with the fixed demo credentials and fills the local
 * database for that session. Init records the provider name, checks connectivity and pushes this
 * page model. ValidateUser then gets a token and fetches the user's configuration bundle. It
 * copies that bundle into the local user, session log, customer and lookup tables, downloads
 * orders and related data, and navigates to a main page chosen by device idiom and business mode.
 * The status field is a shared busy flag: it is 1 while a login runs and is reset to 0 on every
 * exit path, the catch block included.
 */
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using Plugin.SecureStorage;
using System;
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using Xamarin.Forms;
using System.Collections.Generic;

using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Tablet;

namespace Renmetor.PageModels.Login
{
    public partial class LoginEcommercePageModel : BasePageModel
    {
        /// <summary>
        /// Takes the provider name as navigation data. Because it returns void, callers cannot
        /// await it.
        /// </summary>
        public async void Init(string parameter)
        {
            // The private field keeps the provider even when offline, while the global copy below
            // is set only after the connection check passes.
            _providerName = parameter;
            conex = await cn.CheckConnect();
            if (!conex)
            {
                // DisplayAlert returns true only when the accept button labelled by OpenBrowser is
                // tapped, and only then is the browser opened.
                if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
                {
                    Device.OpenUri(new Uri("https://www.google.com/"));
                }
                // Leaves the busy flag idle so that a later ValidateUser call is not blocked.
                this.status = 0;
                return;
            }
            variablesGlobal.ProviderName = parameter;

            // FreshMvvm takes the data object as the first argument, so true is passed as the init
            // data for the pushed page model, not as a modal flag.
            await CoreMethods.PushPageModel<LoginEcommercePageModel>(true);
        }

        /// <summary>
        /// Always logs in as the demo account. The credentials come from Constants, the provider
        /// name is cleared, and demo is set, which later reaches CreateTokenDevice. It returns
        /// void, so callers cannot await it, and status keeps runs from overlapping.
        /// </summary>
        public async void ValidateUser()
        {
            usuario = Constants.demoUser;
            clave = Constants.demoPass;
            variablesGlobal.ProviderName = null;
            demo = true;

            try
            {
                // A second call while a login is running (status 1) does nothing. Every early
                // return below resets status to 0 before leaving.
                if (this.status == 0)
                {
                    this.status = 1;
                    string url = "?username=" + usuario + "&pass=" + clave;
                    conex = await cn.CheckConnect();

                    // The credential check runs before the connectivity check, so empty
                    // credentials are reported even when offline.
                    if (string.IsNullOrEmpty(this.usuario) || string.IsNullOrEmpty(this.clave))
                    {
                        await new MessageBox("belneren_basic_icons_attention", ValidateUserName, "belneren_basic_icons_line_arrow_right").Show();
                        this.status = 0;
                        return;
                    }
                    if (!conex)
                    {
                        if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
                        {
                            Device.OpenUri(new Uri("https://www.google.com/"));
                        }
                        this.status = 0;
                        return;
                    }

                    // The loading overlay stays up through the network and database work, and each
                    // failure branch hides it before showing its message.
                    UserDialogs.Instance.ShowLoading(SESSIONSTART, MaskType.Black);

                    //1. Pedimos token de sesion a WebServi
                    var strtoken = await RestClient.GetAuthenticationToken("Suppliapi/Login/AuthenticateEcommerce?tenantId=" + Constants.tenantData, usuario, clave);
                    // A null token gets the token-failure message. The strings "0" and "1" are
                    // treated as a rejected login and get the user-name message instead.
                    if (strtoken == null)
                    {
                        UserDialogs.Instance.HideLoading();
                        await new MessageBox("belneren_basic_icons_attention", NoGenerateToke, "belneren_basic_icons_line_arrow_right").Show();
                        this.status = 0;
                        return;
                    }

                    if (strtoken == "0" || strtoken == "1")
                    {
                        UserDialogs.Instance.HideLoading();
                        await new MessageBox("belneren_basic_icons_attention", ValidateUserName, "belneren_basic_icons_line_arrow_right").Show();
                        this.status = 0;
                        return;
                    }

                    // Stored under the key "AthorizationToken" exactly as spelled, so any reader
                    // must use the same key.
                    CrossSecureStorage.Current.SetValue("AthorizationToken", strtoken);

                    //2. Pedimos los datos de usuario
                    string url3 = "Suppliapi/EcommerceUsers/GetEcommerceInfo?tenantIdAdmin=1&tenantId=" + Constants.tenantData + "&userName=" + Uri.EscapeDataString(usuario)
                        + "&password=" + Uri.EscapeDataString(clave) + "&providerName=" + variablesGlobal.ProviderName;

                    // Credentials are URI-escaped so that reserved characters survive the query
                    // string. ProviderName was set to null above, and string concatenation turns
                    // that into an empty providerName. If the call returns null, reading
                    // ResultEcommerceUser throws and the catch block shows the connection alert.
                    var resultUser = await RestClient.Get<ConfigMobile>(url3, usuario, clave);

                    ConfigMobile response;

                    response = resultUser;

                    vw_EcommerceUsers user_array = new vw_EcommerceUsers();

                    // When the response has no user, the empty vw_EcommerceUsers instance still
                    // goes through the tenant and active checks below.
                    if (response.ResultEcommerceUser != null)
                        user_array = response.ResultEcommerceUser;

                    // The user must belong to the app's own tenant. A mismatch is reported with
                    // the same message as bad credentials.
                    if (user_array.tenantId != Constants.tenantData)
                    {
                        UserDialogs.Instance.HideLoading();
                        await new MessageBox("belneren_basic_icons_attention", ValidateUserName, "belneren_basic_icons_line_arrow_right").Show();
                        this.status = 0;
                        return;
                    }

                    // Inactive accounts are refused with their own message, after the token has
                    // already been stored.
                    if (!user_array.active)
                    {
                        UserDialogs.Instance.HideLoading();
                        await new MessageBox("belneren_basic_icons_attention", MessageUserInactive, "belneren_basic_icons_line_arrow_right").Show();
                        this.status = 0;
                        return;
                    }
                    //2.1 LLenamos datos de usuarios segun la nueva tabla vw_ecommerceUsers
                    user.accountRepId = 0;
                    // Copies the server user into the local user record. accountRepId is forced to
                    // 0, and usu and pass hold the credentials entered here, not the server's
                    // password fields.
                    user.useractive = user_array.active;
                    user.confirmKey = user_array.confirmKey;
                    user.contactId = Convert.ToInt32(user_array.contactId);
                    user.createdById = user_array.createdById;
                    user.email = user_array.email;
                    user.insertDateTime = user_array.insertDateTime;
                    user.isLocked = user_array.isLocked;
                    user.iterations = user_array.iterations;
                    user.lastLoginDateTime = user_array.lastLoginDateTime;
                    user.lastPasswordReset = user_array.lastPasswordReset;
                    user.modifyDateTime = user_array.modifyDateTime;
                    user.offset = user_array.offset;
                    user.password = user_array.password;
                    user.password2 = user_array.password2;
                    user.secretAnswer = user_array.secretAnswer;
                    user.secretQuestion = user_array.secretQuestion;
                    user.tenantId = user_array.tenantId;
                    user.updatedById = user_array.updatedById;
                    user.userLoginId = user_array.userLoginId;
                    user.userLoginTypeId = user_array.userLoginTypeId;
                    user.userName = user_array.userName;
                    user.external_userId = user_array.external_userId;
                    user.isGuest = Convert.ToBoolean(user_array.isGuest);
                    user.usu = this.usuario;
                    user.pass = this.clave;
                    user.facebookClientId = user_array.facebookClientId;
                    user.facebookMail = user_array.facebookMail;
                    user.googleClientId = user_array.googleClientId;
                    user.googleMail = user_array.googleMail;

                    //2.2 Generamos objeto UserLoG
                    userConnected = new UserLog();
                    // Builds the session log entry. Unlike user, its password is the entered
                    // credential, its role is fixed to "Ecommerce" and employeeId is 0. IsB2B is
                    // true only when accountTypeId equals 3.
                    userConnected.accountRepId = user.accountRepId;
                    userConnected.active = user_array.active;
                    userConnected.contactId = Convert.ToInt32(user_array.contactId);
                    userConnected.createdById = user_array.createdById;
                    userConnected.email = user_array.email;
                    userConnected.insertDateTime = user_array.insertDateTime;
                    userConnected.isLocked = user_array.isLocked;
                    userConnected.lastLoginDateTime = user_array.lastLoginDateTime;
                    userConnected.lastPasswordReset = user_array.lastPasswordReset;
                    userConnected.modifyDateTime = user_array.modifyDateTime;
                    userConnected.password = clave;
                    userConnected.tenantId = user_array.tenantId;
                    userConnected.updatedById = user_array.updatedById;
                    userConnected.userLoginId = user_array.userLoginId;
                    userConnected.userLoginRole = "Ecommerce";
                    userConnected.userLoginTypeId = user_array.userLoginTypeId;
                    userConnected.userName = user_array.userName;
                    userConnected.external_userId = user_array.external_userId;
                    userConnected.isGuest = Convert.ToBoolean(user_array.isGuest);
                    userConnected.employeeId = 0;
                    userConnected.IsB2B = user_array.accountTypeId == 3;

                    // The guest external id comes from the root of the response, not from the user
                    // record.
                    userConnected.ExternalIdGuest = response.externalGuestId;

                    if (response.ResultConfig != null)
                    {
                        // Config rows are updated one at a time instead of being bulk inserted.
                        foreach (vw_Config item in response.ResultConfig)
                        {
                            db.UpdateConfig(item);
                        }
                    }

                    if (response.ResultEmployee != null)
                    {
                        db.UpdateEmployeeInfo(response.ResultEmployee);

                        // The employee is kept both in the local database and in the global
                        // current_employee.
                        variablesGlobal.current_employee = new vw_employees();
                        variablesGlobal.current_employee = response.ResultEmployee;
                    }

                    if (response.ResultGender != null)
                    {
                        db.InsertListNew<contactGender>(response.ResultGender);
                        variablesGlobal.genders = response.ResultGender;
                    }

                    //Insert Business
                    if (response.ResultBusiness != null)
                    {
                        db.InsertListNew<accountBusiness>(response.ResultBusiness);
                    }

                    if (response.BusinessPromotionResult != null)
                    {
                        db.InsertListNew<vw_itemPromotionBusiness>(response.BusinessPromotionResult);
                    }

                    //Inserta cliente
                    clienteModel cliente;
                    // The customer row is built from both the server user and the session log. Its
                    // contactId and accountId drive the address and wishlist downloads below.
                    cliente = fill_object.ModelEcommerceToClienteModel(user_array, userConnected);
                    db.UpdateCustomer(cliente);

                    //Insert Paises
                    if (response.ResultCountry != null)
                    {
                        db.InsertListNew<genCountry>(response.ResultCountry);
                    }

                    //Insert Direcion de cliente
                    List<contactAddress> array = await new SyncServerModel().GetAddress(userConnected, cliente.contactId);

                    // Addresses come from a separate server call, and a null result leaves local
                    // addresses untouched.
                    if (array != null)
                    {
                        foreach (contactAddress item in array)
                        {
                            db.UpdateContactAddress(item);
                        }
                    }

                    //Insert Busines
                    if (response.ResultBusiness != null)
                    {
                        db.InsertListNew<accountBusiness>(response.ResultBusiness);
                    }

                    if (response.BusinessPromotionResult != null)
                    {
                        db.InsertListNew<vw_itemPromotionBusiness>(response.BusinessPromotionResult);
                    }

                    //Insert Categorias
                    if (response.ResultCategories != null)
                    {
                        db.InsertListNew<accountCategory>(response.ResultCategories);
                    }

                    // Currency setup runs synchronously. The integration config is awaited, so it
                    // completes before the user records are saved.
                    GetConfigCurrency();

                    await GetIntegrationConfig();

                    // The user is saved with a fresh lastLoginDateTime. CleanLog then runs before
                    // the new UserLog row is inserted, so the current session entry is written
                    // after the cleanup.
                    db.UpdateEcommerceUsers(user_array);
                    user.lastLoginDateTime = DateTime.Now;
                    db.InsertUsuario(user);
                    db.CleanLog();

                    userConnected.lastLoginDateTime = DateTime.Now;

                    db.Insert<UserLog>(userConnected);

                    // Concatenates tenantId and userLoginId with no separator, then a dash, then
                    // the device model, platform and version. For example, tenant 5 and login 42
                    // on model "X", platform "Android", version "11" give "542-XAndroid11".
                    string device_id = user_array.tenantId.ToString() + user_array.userLoginId + "-" + CrossDeviceInfo.Current.Model + CrossDeviceInfo.Current.Platform + CrossDeviceInfo.Current.Version;
                    fill.CreateTokenDevice(user_array, device_id, demo);

                    // Reports the login to the server with the session user name and the entered
                    // password. The call is not awaited, so the flow continues without its result.
                    RestClient.Post<userLogin>("Suppliapi/userLogin/UpdateLogin",
                        user, userConnected.userName, userConnected.password);

                    // These downloads run one after another, each awaited, before the session is
                    // registered.
                    await fill_object.GetOrdersClient(cliente, userConnected);

                    await fill_object.DescargaAranceles(userConnected);

                    await fill_object.DownloadWhislist(userConnected, cliente.accountId);


                    log.RegisterLogSession(userConnected, true);

                    // Marks the session as logged in by storing "2" under "isLogin" in secure
                    // storage.
                    CrossSecureStorage.Current.SetValue("isLogin", "2");

                    // ConfiScreenMain uses local data for this user to choose between the business
                    // home and the storefront.
                    isBusiness = db.ConfiScreenMain(userConnected);

                    // Business mode goes to BusinessMainPageModel with "Login" as data on every
                    // idiom. Otherwise phones get MainEcommercePageModel, and every other idiom,
                    // tablets included, gets MainTabletPageModel.
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        if (isBusiness)
                        {
                            await CoreMethods.PushPageModel<BusinessMainPageModel>("Login");
                        }
                        else
                        {
                            await CoreMethods.PushPageModel<MainEcommercePageModel>(true);
                        }
                    }
                    else
                    {
                        if (isBusiness)
                        {
                            await CoreMethods.PushPageModel<BusinessMainPageModel>("Login");
                        }
                        else
                        {
                            await CoreMethods.PushPageModel<MainTabletPageModel>(true);
                        }
                    }

                    // The busy flag is reset only after navigation has been awaited, so calls made
                    // during the push are still ignored.
                    this.status = 0;
                    response = null;
                    user_array = null;
                    cliente = null;
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether network, parsing or database, ends here with the same
                // connection alert. The exception is reported to App Center Crashes, and the busy
                // flag is freed so that login can be retried.
                UserDialogs.Instance.HideLoading();
                if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
                {
                    Device.OpenUri(new Uri("https://www.google.com/"));
                }
                Crashes.TrackError(ex);
                this.status = 0;
            }
        }
    }
}
