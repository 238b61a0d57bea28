/*
 * Signs a user in after a social login, or registers them, from the login page model.
 * ValidateSocialEmail first gets a token with the shared demo credentials and asks the server
 * about the social email. It then either passes the answer to VALIDATE_USER_TASK or, if the user
 * confirms, creates an account, a login and the matching local records. The creation path makes
 * server calls in a fixed order: account, login, login read-back, addresses, email, login update,
 * device token, e-commerce user, orders and employee configuration, and only then navigates to a
 * main page. It reads SocialAuth.User and variablesGlobal.ProviderName, so both must be set before
 * the call, and it writes shared state such as status, userConnected, isBusiness and the local
 * database behind db.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using FreshMvvm;
using Renmetor.Modelo.SQL;
using Xamarin.Forms;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.ModelView;
using Renmetor.Services;
using Renmetor.Datos;
using Renmetor.PageModels.Ecommerce;
using Renmetor.Pages.ContentViews.PopupView;
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using Plugin.SecureStorage;

namespace Renmetor.PageModels.Login
{
    public partial class LoginEcommercePageModel:BasePageModel
    {
        /// <summary>
        /// Returns false only when an exception reaches the catch. Every other path returns true,
        /// including declined dialogs and server failures handled inline, so true alone does not
        /// mean an account was created.
        /// </summary>
        public async Task<bool> ValidateSocialEmail()
        {

            try
            {
                // The token is fetched before any other request and put into secure storage, so it
                // is in place for the email check and the calls after it. If this request throws,
                // nothing else runs and the catch shows the error.
                var token = await RestClient.GetAuthenticationToken("Suppliapi/Login/AuthenticateEcommerce?tenantId=" + Constants.tenantData.ToString(), Constants.demoUser, Constants.demoPass);
                CrossSecureStorage.Current.SetValue("AthorizationToken", token);                  
                // The email is escaped, and a null email is sent as an empty string. Tenant and
                // provider name are added so the server checks the address for this tenant and
                // this provider.
                var CheckInfo = await RestClient.Get<InfoSocial>("Suppliapi/Login/CheckMailUserSocial?email=" + Uri.EscapeDataString(SocialAuth.User.Email ?? "") + "&tenantId=" + Constants.tenantData.ToString()+"&providerName="+variablesGlobal.ProviderName, Constants.demoUser, Constants.demoPass);
                // A null response is treated as isValidate = true. That sends the flow into the
                // account-creation branch below rather than the VALIDATE_USER_TASK branch.
                var InfoUser = CheckInfo ?? new InfoSocial() { isValidate = true };
                // In both branches the loading indicator is hidden before the question popup and
                // shown again only if the user confirms.
                if (!InfoUser.isValidate)
                {
                    UserDialogs.Instance.HideLoading();
                    var popupsecurity = new MessageBoxQuestion(QuestionIsNewUser + Renmetor.Datos.variablesGlobal.ProviderName + "?");
                    if (await popupsecurity.Show())
                    {
                        UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);
                        // Passes the server's InfoSocial to VALIDATE_USER_TASK and returns true
                        // without showing anything more here.
                        VALIDATE_USER_TASK(InfoUser, true);
                        return true;
                    }
                    else
                    {
                        // Declining resets status to 0 and returns without creating anything or
                        // navigating.
                        status = 0;
                        return true;
                    }
                }
                else
                {                   
                    UserDialogs.Instance.HideLoading();
                    var popupsecurity2 = new MessageBoxQuestion(QuestionIsNewUser + Renmetor.Datos.variablesGlobal.ProviderName + "?");

                    // On confirmation, an account record is built from the social profile. Fields
                    // the profile does not supply are filled with empty strings, zeros or fixed
                    // values and sent to the server as they are.
                    if (await popupsecurity2.Show())
                    {
                        UserDialogs.Instance.ShowLoading(CreatingUser, MaskType.Black);
                        var newCustomer = new clienteModel();
                        newCustomer.companyName = "";
                        newCustomer.email = SocialAuth.User.Email;
                        newCustomer.number = "";
                        newCustomer.addressLine = "";
                        newCustomer.accountRepId = 0;
                        newCustomer.name = SocialAuth.User.First_Name;
                        newCustomer.lastName = SocialAuth.User.Last_Name;
                        newCustomer.companyName2 = "";
                        newCustomer.creditLine = Convert.ToDecimal(0);
                        newCustomer.tenantId = Constants.tenantData;
                        newCustomer.latitude = 0;
                        newCustomer.longitude = 0;
                        newCustomer.accountNumber = "";
                        newCustomer.refNumber = "";
                        newCustomer.primaryContactId = 0;
                        newCustomer.notes = "";
                        newCustomer.createdById = 1;
                        newCustomer.insertDateTime = DateTime.Now;
                        newCustomer.contactGenderId = 3;
                        newCustomer.webSite = "";
                        newCustomer.active = true;
                        newCustomer.accountId = 0;
                        newCustomer.amountLastOrder = Convert.ToDecimal(0);
                        newCustomer.contactId = 0;
                        newCustomer.contactDeptId = 0;
                        newCustomer.contactTitleId = 0;
                        newCustomer.contactGenderId = 0;
                        newCustomer.userLoginId = null;
                        newCustomer.preferredGenLanguageId = 0;
                        newCustomer.preferredShipAddressId = 0;
                        newCustomer.preferredBillAddressId = 0;
                        newCustomer.preferredPhoneId = 0;
                        newCustomer.notes = "";
                        newCustomer.contactPhoneId = 0;
                        newCustomer.contactPhoneTypeId = 0;
                        newCustomer.contactAddressId = 0;
                        newCustomer.contactAddressTypeId = 0;
                        newCustomer.countryCode = "";
                        newCustomer.postalCode = "";
                        newCustomer.sincronizado = true;
                        // A missing birthday becomes the current time. Otherwise it is parsed with
                        // the invariant culture, so "05/17/1990" gives May 17, 1990, while a value
                        // that does not parse also falls back to the current time.
                        if (string.IsNullOrEmpty( SocialAuth.User.Birthday))
                            newCustomer.datebirthday = DateTime.Now;
                        else
                            newCustomer.datebirthday = DateTime.TryParse(SocialAuth.User.Birthday, CultureInfo.InvariantCulture, DateTimeStyles.None, out var birthday) ? birthday : DateTime.Now;
                        // Posted with the demo credentials because the user has no login yet. A
                        // null result sends the flow to the last else below, which deletes any
                        // login stored under this email and shows the error.
                        var postCustomer = await RestClient.Post<clienteModel>("Suppliapi/account/PostAccount", newCustomer, Constants.demoUser, Constants.demoPass);

                        if (postCustomer != null)
                        {
                            // The login is built only after the account exists, because it links
                            // to the account through postCustomer.contactId.
                            userLogin user1 = new userLogin();
                            user1.userLoginTypeId = 2;
                            user1.contactId = postCustomer.contactId;
                            user1.userName = SocialAuth.User.Email;
                            user1.email = SocialAuth.User.Email;
                            // The password is a new GUID in "N" format, 32 hex digits with no
                            // hyphens. The user never types it. This generated value becomes
                            // userConnected.password, the credential for the later calls in this
                            // flow.
                            user1.password = Guid.NewGuid().ToString("N");
                            user1.password2 = "";
                            user1.iterations = 10002;
                            user1.confirmKey = "";
                            user1.secretQuestion = "";
                            user1.secretAnswer  = "";
                            user1.offset = null;
                            user1.lastLoginDateTime = null;
                            user1.lastPasswordReset = null;
                            user1.isLocked = false;
                            user1.active = true;
                            user1.tenantId = Constants.tenantData;
                            user1.createdById = 1;
                            user1.insertDateTime = DateTime.Now;
                            user1.isGuest = false;
                            user1.registrationForm = Renmetor.Datos.variablesGlobal.ProviderName;
                            // The comparison is case-sensitive. Only exactly "facebook" fills the
                            // facebook fields; any other value, such as "Facebook" or "google",
                            // fills the google fields. A null ProviderName throws here and ends in
                            // the catch.
                            if (Renmetor.Datos.variablesGlobal.ProviderName.Equals("facebook"))
                            {
                                user1.facebookClientId = SocialAuth.User.Id;
                                user1.facebookMail = SocialAuth.User.Email;
                            }
                            else
                            {
                                user1.googleClientId = SocialAuth.User.Id;
                                user1.googleMail = SocialAuth.User.Email;                                
                            }

                              // The server returns the new userLoginId. A positive value continues
                              // below; 0 and negative values are handled separately in the else
                              // branch.
                              var userLoginId = await RestClient.Post<int>("Suppliapi/userLogin/CreateUserLoginEcommerce", user1, Constants.demoUser, Constants.demoPass);

                            if (userLoginId > 0)
                            {
                                // The server-assigned account, contact and login ids are copied
                                // into the local customer before it is stored, so the local row
                                // matches the server records.
                                newCustomer.accountId = postCustomer.accountId;
                                newCustomer.contactId =  postCustomer.contactId;
                                newCustomer.userLoginId = userLoginId;
                                db.UpdateCustomer(newCustomer);

                                ///userLogin
                                var loginQuery = "?username=" + Uri.EscapeDataString(user1.userName) + "&pass=" + Uri.EscapeDataString(user1.password);
                                // Reads the new login back, sending the generated user name and
                                // password both in the query and as request credentials. A null or
                                // empty list leads to the rollback below.
                                var userResult = await RestClient.GetListado<userLogin>("Suppliapi/Login/GetExistEcommerceUserLogin" + loginQuery + "&tenantId=" + user1.tenantId + "&providerName="+variablesGlobal.ProviderName, user1.userName, user1.password);

                                // Only a login in the current tenant with useractive set is
                                // accepted; if several match, the first one wins.
                                var user3 = userResult?.Where(u => u.tenantId == Constants.tenantData && u.useractive).FirstOrDefault();
                                // No usable login came back. The server login is deleted by email,
                                // the error is shown, status is reset, and the method still
                                // returns true.
                                if (user3 == null)
                                {
                                    await RestClient.Get<int>("Suppliapi/userLogin/DeleteUserLoginEcommerce?email=" + Uri.EscapeDataString(SocialAuth.User.Email) + "&tenantId=" + Constants.tenantData, Constants.demoUser, Constants.demoPass);
                                    UserDialogs.Instance.HideLoading();
                                    await new MessageBox("belneren_basic_icons_attention", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right").Show();
                                    status = 0;
                                    return true;
                                }

                                // local_user combines ids and email from postCustomer, security
                                // and role fields from the read-back user3, and provider ids from
                                // user1. It is stored locally and later sent to the server through
                                // UpdateLogin.
                                var local_user = new userLogin();


                                local_user.accountRepId = 0;
                                local_user.useractive = user3.useractive;
                                local_user.confirmKey = user3.confirmKey;
                                local_user.contactId = postCustomer.contactId;
                                local_user.createdById = user3.createdById;


                                local_user.email = postCustomer.email;
                                local_user.insertDateTime = DateTime.Now;
                                local_user.isLocked = user3.isLocked;
                                local_user.iterations = user3.iterations;
                                local_user.lastLoginDateTime = DateTime.Now;
                                local_user.lastPasswordReset = null;
                                local_user.modifyDateTime = null;
                                local_user.offset = user3.offset;
                                local_user.password = user3.password;
                                local_user.password2 = user3.password2;
                                local_user.secretAnswer = user3.secretAnswer;
                                local_user.secretQuestion = user3.secretQuestion;
                                local_user.tenantId = user3.tenantId;
                                local_user.updatedById = null;
                                local_user.userLoginId = userLoginId;
                                local_user.userLoginTypeId = user3.userLoginTypeId;
                                local_user.userName = postCustomer.email;
                                local_user.userLoginRoleId = user3.userLoginRoleId;
                                local_user.userLoginRole = user3.userLoginRole;
                                local_user.employeeId = user3.employeeId;
                                local_user.employeeNumber = user3.employeeNumber;
                                local_user.external_userId = null;

                                local_user.registrationForm = Renmetor.Datos.variablesGlobal.ProviderName;
                                local_user.facebookClientId = user1.facebookClientId;
                                local_user.facebookMail = user1.facebookMail;
                                local_user.googleClientId = user1.googleClientId;
                                local_user.googleMail = user1.googleMail;
                                local_user.usu = user1.userName;
                                // The local record keeps an empty pass and the password value read
                                // back as user3.password. The generated password from user1 is
                                // placed in userConnected below.
                                local_user.pass = "";

                                // userConnected is the session object shared with the rest of the
                                // page model. From here on, its user name and generated password
                                // are the credentials for every server call in this method.
                                userConnected = new UserLog();
                                userConnected.accountRepId = 0;
                                userConnected.active = user3.useractive;
                                userConnected.contactId = local_user.contactId;
                                userConnected.createdById = user3.createdById;
                                userConnected.email = local_user.email;
                                userConnected.insertDateTime = local_user.insertDateTime;
                                userConnected.isLocked = user3.isLocked;
                                userConnected.lastLoginDateTime = local_user.lastLoginDateTime;
                                userConnected.lastPasswordReset = local_user.lastPasswordReset;
                                userConnected.modifyDateTime = local_user.modifyDateTime;
                                userConnected.password = user1.password;
                                userConnected.tenantId = user3.tenantId;
                                userConnected.updatedById = local_user.updatedById;
                                userConnected.userLoginId = local_user.userLoginId;
                                userConnected.userLoginRole = user3.userLoginRole;
                                userConnected.userLoginRoleId = user3.userLoginRoleId;
                                userConnected.userLoginTypeId = user3.userLoginTypeId;
                                userConnected.userName = local_user.userName;
                                userConnected.external_userId = local_user.external_userId;
                                userConnected.isGuest = false;

                                // Fetches the addresses the server holds for the new contact,
                                // using the session credentials just built.
                                var ResultAddress = await new SyncServerModel().GetAddress(userConnected, postCustomer.contactId);
                                if (ResultAddress != null) {
                                    foreach (var mAddress in ResultAddress)
                                    {
                                        // A null postal code is stored as "00000". An empty string
                                        // is kept as it is.
                                        mAddress.postalCode = mAddress.postalCode != null ? mAddress.postalCode : "00000";
                                        db.UpdateContactAddress(mAddress);
                                    }
                                }

                                // The login timestamp is refreshed just before the local user row
                                // is inserted.
                                local_user.lastLoginDateTime = DateTime.Now;
                                db.InsertUsuario(local_user);

                                // CleanUserLog runs before the insert, so the clean-up cannot
                                // remove the session record added next.
                                db.CleanUserLog();

                                userConnected.lastLoginDateTime = DateTime.Now;
                                db.Insert(userConnected);

                                var result = await RestClient.Get<string>("Suppliapi/account/SendEmailNewAccount?tenantId=" +userConnected.tenantId + "&email=" + Uri.EscapeDataString(SocialAuth.User.Email), userConnected.userName, userConnected.password);

                                // Sends local_user back to the server, including the provider
                                // fields and the empty pass, authenticated with the new session
                                // credentials.
                                var updateUser = await RestClient.Post<userLogin>("Suppliapi/userLogin/UpdateLogin", local_user, userConnected.userName, userConnected.password);

                                // The secure-storage flag is written only after the local user and
                                // session rows are stored. Loading is then hidden so the success
                                // popup is visible.
                                CrossSecureStorage.Current.SetValue("isLogin", "2");            
                                UserDialogs.Instance.HideLoading();                                

                                var popupAttention = new MessageBox("belneren_basic_icons_attention", ACCOUNT_CREATED_SUCCESS, "belneren_basic_icons_line_arrow_right");
                                await popupAttention.Show();                                
                                
                                // The right operand of + is a string, so the ids are joined as
                                // text, not added. For example, tenant 5 and login 42 on a model
                                // "X" give "542-X", followed by platform and version.
                                var ConcatInfo = (user3.tenantId+user3.userLoginId.ToString()+"-"+CrossDeviceInfo.Current.Model+CrossDeviceInfo.Current.Platform.ToString()+CrossDeviceInfo.Current.Version).ToString();

                                // The device token uses user3's ids, local_user's user name and
                                // the password read back from the server (not the generated one),
                                // together with ConcatInfo.
                                fill_object.CreateTokenDevice(new vw_EcommerceUsers()
                                {
                                    userLoginId = user3.userLoginId,
                                    tenantId = user3.tenantId,
                                    userName = local_user.userName,
                                    password = local_user.password
                                }, ConcatInfo, false);

                                // Fetches the e-commerce user view with the email and the
                                // generated password. The answer is stored unchanged after orders
                                // load, even when it is null.
                                var vw_ecommerceTemp = await RestClient.Get<vw_EcommerceUsers>("Suppliapi/EcommerceUsers/GetEcommerceLogin?userName=" + Uri.EscapeDataString(SocialAuth.User.Email) + 
                                    "&password=" + Uri.EscapeDataString(userConnected.password) + "&tenantId="+ Constants.tenantData + "&providerName=" + variablesGlobal.ProviderName, userConnected.userName, userConnected.password);

                                var vw_ecommerce = vw_ecommerceTemp;
                                // Awaited so orders for newCustomer, which now holds the server
                                // ids, finish loading before the e-commerce user and the employee
                                // data are stored.
                                await fill_object.GetOrdersClient(newCustomer, userConnected);

                                db.UpdateEcommerceUsers(vw_ecommerce);

                                #region employee
                                // One request with a fixed tenantIdAdmin=1 returns config,
                                // employee, genders, businesses, promotions and categories. Each
                                // part is null-checked on its own, so a partial answer stores
                                // whatever is present; a null response skips all of them.
                                var ResultEmployee = await RestClient.Get<ConfigMobile>("Suppliapi/Login/GetEmployeeInfo?tenantIdAdmin=1&tenantId=" + Constants.tenantData.ToString()+"&userLoginId="+userConnected.userLoginId.ToString(), userConnected.userName, userConnected.password);

                                if (ResultEmployee?.ResultConfig != null)
                                {
                                    foreach (var item in ResultEmployee.ResultConfig)
                                    {
                                        db.UpdateConfig(item);
                                    }

                                }

                                #region employee
                                // The employee is stored locally and also set as the current
                                // employee in variablesGlobal; the new vw_employees created first
                                // is replaced immediately.
                                if (ResultEmployee?.ResultEmployee != null)
                                {
                                    db.UpdateEmployeeInfo(ResultEmployee.ResultEmployee);
                                    variablesGlobal.current_employee = new vw_employees();
                                    variablesGlobal.current_employee = ResultEmployee.ResultEmployee;                            
                                }
                                #endregion
                                // Genders are stored locally and also cached in
                                // variablesGlobal.genders for later use.
                                if (ResultEmployee?.ResultGender != null)
                                {
                                    // Agregar Genders
                                    db.InsertListNew<contactGender>(ResultEmployee.ResultGender);
                                    variablesGlobal.genders = ResultEmployee.ResultGender;
                                }
                                if (ResultEmployee?.ResultBusiness != null)
                                {
                                    //Agregar business
                                    db.InsertListNew<accountBusiness>(ResultEmployee.ResultBusiness);
                                }

                                if (ResultEmployee?.BusinessPromotionResult != null)
                                {
                                    // agregar BusinessPromo
                                    db.InsertListNew<vw_itemPromotionBusiness>(ResultEmployee.BusinessPromotionResult);
                                }

                                if (ResultEmployee?.ResultCategories != null)
                                {
                                    db.InsertListNew<accountCategory>(ResultEmployee.ResultCategories);
                                }

                                #endregion


                                // ConfiScreenMain reads the data stored above for userConnected,
                                // so it runs after the configuration and employee records are
                                // saved. Its result chooses between the business and consumer main
                                // pages.
                                isBusiness = db.ConfiScreenMain(userConnected);
                                // On a phone, a business user goes to BusinessMainPageModel with
                                // "Login", and anyone else to MainEcommercePageModel. Any other
                                // idiom sends non-business users to the tablet main page.
                                if (Device.Idiom == TargetIdiom.Phone)
                                { 
                                    if(isBusiness)
                                        await CoreMethods.PushPageModel<Ecommerce.BusinessMainPageModel>("Login");
                                    else
                                        await CoreMethods.PushPageModel<Ecommerce.MainEcommercePageModel>();
                                }                    
                                else
                                {
                                    if(isBusiness)
                                        await CoreMethods.PushPageModel<Ecommerce.BusinessMainPageModel>("Login");
                                    else
                                        await CoreMethods.PushPageModel<Tablet.MainTabletPageModel>();
                                }

                                // After navigation, the provider name and status are reset and the
                                // local references are cleared, so a later social sign-in starts
                                // from a clean state.
                                _providerName = null;
                                status = 0;
                                user3 = null;
                                local_user = null;
                                vw_ecommerce = null;
                            }
                            else
                            {
                                // Both cases first delete the login by email. A result of 0 shows
                                // the ExecedNumberUserPermited message; a negative result shows
                                // the generic account error.
                                if (userLoginId == 0)
                                {
                                    await RestClient.Get<int>("Suppliapi/userLogin/DeleteUserLoginEcommerce?email=" + Uri.EscapeDataString(SocialAuth.User.Email) + "&tenantId="+Constants.tenantData, Constants.demoUser, Constants.demoPass);

                                    UserDialogs.Instance.HideLoading();
                                    var popupAttention1 = new MessageBox("belneren_basic_icons_attention", ExecedNumberUserPermited, "belneren_basic_icons_line_arrow_right");
                                    await popupAttention1.Show();
                                    status = 0;
                                }
                                else
                                {
                                    await RestClient.Get<int>("Suppliapi/userLogin/DeleteUserLoginEcommerce?email=" + Uri.EscapeDataString(SocialAuth.User.Email) + "&tenantId=" + Constants.tenantData, Constants.demoUser, Constants.demoPass);

                                    UserDialogs.Instance.HideLoading();
                                    var popupAttention1 = new MessageBox("belneren_basic_icons_attention", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right");
                                    await popupAttention1.Show();
                                    status = 0;
                                }
                            }

                            user1 = null;
                            
                        }
                        else
                        {
                            // The account post returned null. Any login stored under this email is
                            // deleted and the account error is shown.
                            await RestClient.Get<int>("Suppliapi/userLogin/DeleteUserLoginEcommerce?email=" + Uri.EscapeDataString(SocialAuth.User.Email) + "&tenantId=" + Constants.tenantData, Constants.demoUser, Constants.demoPass);

                            UserDialogs.Instance.HideLoading();
                            var popupAttention = new MessageBox("belneren_basic_icons_attention", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right");
                            await popupAttention.Show();
                        }


                    }
                    else
                    {
                        // Declining creation only hides the loading indicator; nothing is sent or
                        // stored.
                        UserDialogs.Instance.HideLoading();
                    }
                    
                }                
                // Reached by the creation paths and the declined dialog once their own messages or
                // navigation are done.
                return true;
            }
            catch
            {
                // Any exception from any step, including navigation, ends here: loading is hidden,
                // the generic error is shown, and false is returned. Nothing already stored on the
                // server or locally is undone.
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", ERROR_CREATE_ACCOUNT, "belneren_basic_icons_line_arrow_right").Show();
                return false;
            }                        
        }

    }
}
