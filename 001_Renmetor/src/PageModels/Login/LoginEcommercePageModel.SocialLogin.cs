/*
 * Finishes a social sign-in and provides the register and email-login commands of the login
 * screen. VALIDATE_USER_TASK takes an InfoSocial that already holds the ecommerce user record and
 * the mobile configuration, and rejects the user if the tenant does not match or the account is
 * inactive. Otherwise it builds a userLogin and a UserLog from that record, saves the customer,
 * configuration, employee, catalog lists and addresses locally, downloads orders, tariffs and the
 * wishlist, posts the login to the server and opens the main page. The status field acts as a busy
 * flag shared by all three methods: 0 means idle, and the commands only act while it is 0.
 */
using System;

using Xamarin.Forms;

using Renmetor.Datos;
using Renmetor.Modelo;
using Acr.UserDialogs;
using Renmetor.Helpers;
using Renmetor.ModelView;
using System.Net.Http;
using Microsoft.AppCenter.Crashes;
using Renmetor.Services;
using Renmetor.Modelo.SQL;

namespace Renmetor.PageModels.Login
{
    public partial class LoginEcommercePageModel : BasePageModel
    {
        /// <summary>
        /// Because this is async void, callers cannot await it, and every failure is caught below.
        /// When isLink is true, the employee's names and the provider id and email are taken from
        /// SocialAuth.User. Both early rejections reset status to 0, but the success path leaves
        /// status unchanged.
        /// </summary>
        public async void VALIDATE_USER_TASK(InfoSocial infoSocial, bool isLink)
        {
            try
            {
            UserDialogs.Instance.ShowLoading("Inciando sesión...", MaskType.Black);

            // The token is written before any check, so it is still stored when the tenant or
            // active checks below reject the user.
            Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("AthorizationToken", infoSocial.Token);

           var searchEcommerce = infoSocial.ResultEcommerce;

            // A user from another tenant is rejected before anything is written to the local
            // database.
            if (searchEcommerce.tenantId != Constants.tenantData)
            {
                UserDialogs.Instance.HideLoading();

                await (new Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", ValidateUserName, "belneren_basic_icons_line_arrow_right").Show());

                status = 0;
                return;
            }
 
            if (!searchEcommerce.active)
            {
                UserDialogs.Instance.HideLoading();

                await (new Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", MessageUserInactive, "belneren_basic_icons_line_arrow_right").Show());

                status = 0;
                return;
            }

			// vuser copies the server record for the local user table and the UpdateLogin post.
			// usu gets the user name and pass is left empty.
			userLogin vuser = new userLogin();
            vuser.accountRepId = 0;
            vuser.useractive = searchEcommerce.active;
            vuser.confirmKey = searchEcommerce.confirmKey;
            // If contactId cannot be converted to an int, the exception goes to the catch block,
            // which resets status so the user can try again.
            vuser.contactId = Convert.ToInt32(searchEcommerce.contactId);
            vuser.createdById = searchEcommerce.createdById;
            vuser.email = searchEcommerce.email;
            vuser.insertDateTime = searchEcommerce.insertDateTime;
            vuser.isLocked = searchEcommerce.isLocked;
            vuser.iterations = searchEcommerce.iterations;
            vuser.lastLoginDateTime = searchEcommerce.lastLoginDateTime;
            vuser.lastPasswordReset = searchEcommerce.lastPasswordReset;
            vuser.modifyDateTime = searchEcommerce.modifyDateTime;
            vuser.offset = searchEcommerce.offset;
            vuser.password = searchEcommerce.password;
            vuser.password2 = searchEcommerce.password2;
            vuser.secretAnswer = searchEcommerce.secretAnswer;
            vuser.secretQuestion = searchEcommerce.secretQuestion;
            vuser.tenantId = searchEcommerce.tenantId;
            vuser.updatedById = searchEcommerce.updatedById;
            vuser.userLoginId = searchEcommerce.userLoginId;
            vuser.userLoginTypeId = searchEcommerce.userLoginTypeId;
            vuser.userName = searchEcommerce.userName;
            vuser.external_userId = searchEcommerce.external_userId;

            vuser.isGuest = Convert.ToBoolean(searchEcommerce.isGuest);

            vuser.usu = searchEcommerce.userName;
            vuser.pass = "";

            vuser.facebookClientId = searchEcommerce.facebookClientId;
            vuser.facebookMail = searchEcommerce.facebookMail;
            vuser.googleClientId = searchEcommerce.googleClientId;
            vuser.googleMail = searchEcommerce.googleMail;

            // userConnected is the session user that the download and logging calls below receive,
            // so it must be filled before them.
            userConnected = new UserLog();

            userConnected.accountRepId = vuser.accountRepId;
            userConnected.active = searchEcommerce.active;
            userConnected.contactId = Convert.ToInt32(searchEcommerce.contactId);
            userConnected.createdById = searchEcommerce.createdById;
            userConnected.email = searchEcommerce.email;
            userConnected.insertDateTime = searchEcommerce.insertDateTime;
            userConnected.isLocked = searchEcommerce.isLocked;
            userConnected.lastLoginDateTime = searchEcommerce.lastLoginDateTime;
            userConnected.lastPasswordReset = searchEcommerce.lastPasswordReset;
            userConnected.modifyDateTime = searchEcommerce.modifyDateTime;
            // The password is blanked, so the later RestClient posts send userConnected.password
            // as an empty string.
            userConnected.password = "";
            userConnected.tenantId = searchEcommerce.tenantId;
            userConnected.updatedById = searchEcommerce.updatedById;
            userConnected.userLoginId = searchEcommerce.userLoginId;
            userConnected.userLoginRole = "Ecommerce";
            userConnected.userLoginTypeId = searchEcommerce.userLoginTypeId;
            userConnected.userName = searchEcommerce.userName;
            userConnected.external_userId = searchEcommerce.external_userId;

            userConnected.isGuest = Convert.ToBoolean(searchEcommerce.isGuest);

            userConnected.employeeId = 0;
            // Only accountTypeId 3 marks a B2B account. For example, 2 gives IsB2B false.
            userConnected.IsB2B = searchEcommerce.accountTypeId == 3;
            userConnected.ExternalIdGuest = infoSocial.ResultConfig.externalGuestId;

            //FillObjecto from eccomerce user
            var generalCustomerModel = fill_object.ModelEcommerceToClienteModel(searchEcommerce, userConnected);

            db.UpdateCustomer(generalCustomerModel);

            // bajamos la configuración
            ConfigMobile config_mobile = infoSocial.ResultConfig;

            // Each configuration list is optional; a null list is skipped instead of clearing
            // local data.
            if (config_mobile.ResultConfig != null)
            {
                foreach (var configuracion in config_mobile.ResultConfig)
                {
                    db.UpdateConfig(configuracion);
                }
            }

            if (infoSocial.ResultConfig.ResultEmployee != null)
            {
                variablesGlobal.current_employee = new vw_employees();
                variablesGlobal.current_employee = infoSocial.ResultConfig.ResultEmployee;

                // When linking an account, the social profile's first and last names replace the
                // employee's names before the employee is posted to the server and saved locally.
                if (isLink)
                {
                    variablesGlobal.current_employee.name = Renmetor.ModelView.SocialAuth.User.First_Name;
                    variablesGlobal.current_employee.lastName = Renmetor.ModelView.SocialAuth.User.Last_Name;

                    RestClient.Post<string>("Suppliapi/userLogin/UpdateEmployee", variablesGlobal.current_employee, userConnected.userName, userConnected.password);
                }

                db.UpdateEmployeeInfo(infoSocial.ResultConfig.ResultEmployee);
            }

            if (infoSocial.ResultConfig.ResultGender != null)
            {
                db.InsertListNew(infoSocial.ResultConfig.ResultGender);
                // The gender list is saved locally and also kept in variablesGlobal for in-memory
                // use.
                variablesGlobal.genders = config_mobile.ResultGender;
            }

            if (infoSocial.ResultConfig.ResultCountry != null)
            {
                db.InsertListNew(infoSocial.ResultConfig.ResultCountry);
            }

            // Addresses are requested for the customer's contactId. A null result skips the loop.
            var contactos = await new SyncServerModel().GetAddress(userConnected, generalCustomerModel.contactId);

            if (contactos != null)
            {
                foreach (var item in contactos)
                {
                    // A missing postal code is stored as "00000"; an address with postalCode null
                    // is saved with "00000".
                    item.postalCode = (item.postalCode != null) ? item.postalCode : "00000";
                    db.UpdateContactAddress(item);
                }
            }

            if (config_mobile.ResultBusiness != null)
            {
                db.InsertListNew(config_mobile.ResultBusiness);
            }

            if (config_mobile.BusinessPromotionResult != null)
            {
                db.InsertListNew(config_mobile.BusinessPromotionResult);
            }

            if (config_mobile.ResultCategories != null)
            {
                db.InsertListNew(config_mobile.ResultCategories);
            }

            // The currency configuration is loaded first, then the integration configuration is
            // awaited, before the user records are saved.
            GetConfigCurrency();

            await GetIntegrationConfig();

            db.UpdateEcommerceUsers(searchEcommerce);

            if (isLink)
            {
                // A ProviderName of "gmail" fills the Google fields, and any other provider value
                // fills the Facebook fields. A null ProviderName throws here and lands in the
                // catch block.
                if (variablesGlobal.ProviderName.Equals("gmail"))
                {
                    vuser.googleClientId = SocialAuth.User.Id;
                    vuser.googleMail = SocialAuth.User.Email;
                }
                else
                {
                    vuser.facebookClientId = SocialAuth.User.Id;
                    vuser.facebookMail = SocialAuth.User.Email;
                }
            }

            // The login time is stamped on vuser just before it is inserted and later posted with
            // UpdateLogin.
            vuser.lastLoginDateTime = DateTime.Now;

            db.InsertUsuario(vuser);

            db.CleanLog();

            // These downloads run one after another and each one is awaited. userConnected is
            // inserted only after all three finish.
            await fill_object.GetOrdersClient(generalCustomerModel, userConnected);

            await fill_object.DescargaAranceles(userConnected);

            await fill_object.DownloadWhislist(userConnected, generalCustomerModel.accountId);

            userConnected.lastLoginDateTime = DateTime.Now;

            db.Insert(userConnected);

            // The device code joins tenantId and userLoginId with no separator, then "-", then the
            // device model, platform and version. For example, tenant 5 and user 12 give "512-"
            // followed by the device text.
            string codId = (searchEcommerce.tenantId.ToString() + searchEcommerce.userLoginId.ToString() + "-" + Plugin.DeviceInfo.CrossDeviceInfo.Current.Model + Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform + Plugin.DeviceInfo.CrossDeviceInfo.Current.Version).ToString();

            fill_object.CreateTokenDevice(searchEcommerce, codId, false);

            RestClient.Post<userLogin>("Suppliapi/userLogin/UpdateLogin", vuser, userConnected.userName, userConnected.password);

            log.RegisterLogSession(userConnected, true, false, variablesGlobal.ProviderName);

            // This flag is written only after every previous step has succeeded.
            Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("isLogin", "2");

            // ConfiScreenMain decides whether the business main page or the regular main page
            // opens.
            isBusiness = db.ConfiScreenMain(userConnected);

            // Business users get the same page on every idiom. Other users get
            // MainEcommercePageModel on a phone and MainTabletPageModel on any other idiom.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                if (isBusiness)
                {
                    await CoreMethods.PushPageModel<Ecommerce.BusinessMainPageModel>("Login", false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<Ecommerce.MainEcommercePageModel>(true);
                }
            }
            else
            {
                if (isBusiness)
                {
                    await CoreMethods.PushPageModel<Ecommerce.BusinessMainPageModel>("Login", false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<Tablet.MainTabletPageModel>(true);
                }
            }
            }
            catch (Exception ex)
            {
                // Any failure hides the loading dialog, reports the error to App Center and resets
                // status, without showing a message to the user.
                UserDialogs.Instance.HideLoading();
                Crashes.TrackError(ex);
                status = 0;
            }
        }
        #region Command

        /// <summary>
        /// Opens the account creation form, but only after a connectivity check. status is set to 1
        /// during the check, which blocks repeated taps, and is reset to 0 on every path.
        /// </summary>
        public async void RegisterCommand()
        {
            try
            {
                if (status == 0)
                {
                    status = 1;

                    UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);

                    if (!await cn.CheckConnect())
                    {
                        // When there is no connection, the user can choose to open a web page in
                        // the browser; either way the loading dialog is hidden and status is
                        // reset.
                        if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
                        {
                            Xamarin.Forms.Device.OpenUri(new System.Uri("https://www.google.com/"));
                        }

                        UserDialogs.Instance.HideLoading();
                        status = 0;
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();

                        await CoreMethods.PushPageModel<Security.CreationFormPageModel>(true);
                        status = 0;
                    }
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();

                // Any exception while opening the form shows a popup with the NoIngresarAlRegistro
                // message.
                await (new Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", NoIngresarAlRegistro, "belneren_basic_icons_line_arrow_right").Show());

                status = 0;
            }
        }

        /// <summary>
        /// Opens the email login page, using the same status guard so that repeated taps do not
        /// push the page twice.
        /// </summary>
        public async void LoginEmailAddressCommand()
        {
            try
            {
                if (status == 0)
                {
                    status = 1;
                    await CoreMethods.PushPageModel<LoginForEmailPageModel>();
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();

                // Any exception here is shown to the user as the connection alert, whatever its
                // real cause, and is also reported to App Center.
                if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
                {
                    Xamarin.Forms.Device.OpenUri(new System.Uri("https://www.google.com/"));
                }

                Crashes.TrackError(ex);
                status = 0;
            }
        }
        #endregion
    }
}
