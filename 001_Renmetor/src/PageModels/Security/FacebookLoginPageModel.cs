/*
 * Links a Google or Facebook login to the signed-in user's account. When LoginProviderCommand runs
 * with a valid SocialAuth user, it asks the server whether that email is already tied to a user
 * for this tenant and provider. If it is, the social user is cleared, a warning is shown and the
 * page closes. Otherwise the provider id and email are written onto the local userLogin record and
 * posted, and the page closes and returns the email. Init shows the provider name taken from
 * global state.
 */
using Xamarin.Forms;
using System.Net.Http;
using Renmetor.Services;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Helpers;
using System;
using Renmetor.Modelo;
using Dialogs = Acr.UserDialogs.UserDialogs;
using Renmetor.Datos;
using Renmetor.ModelView;

namespace Renmetor.PageModels.Security
{
    public class FacebookLoginPageModel : BasePageModel
    {
        string providerName;
        /// <summary>
        /// Provider name bound by the page; the setter raises no change event when the new value is
        /// equal by ordinal comparison.
        /// </summary>
        public string _providerName
        {
            get { return providerName; }
            set
            {
                if (String.Equals(providerName, value, StringComparison.Ordinal))
                    return;

                providerName = value;
                RaisePropertyChanged("_providerName");
            }
        }

        Command loginProviderCommand;
        public Command LoginProviderCommand
        {
            get { return loginProviderCommand; }
            set
            {
                if (Object.Equals(loginProviderCommand, value))
                    return;

                loginProviderCommand = value;
                RaisePropertyChanged("LoginProviderCommand");
            }
        }

        public FacebookLoginPageModel()
        {
            LoginProviderCommand = new Command(async () => 
            {

                // With no valid social user the command does nothing and the page stays open.
                if (SocialAuth.isValidUser)
                {
                    // The check uses the demo credentials, not the connected user's. A null email
                    // is sent as an empty string, and the email is URI-escaped so characters such
                    // as + survive in the query string.
                    if (await RestClient.Get<bool>(@"Suppliapi/Login/CheckMailUser?email=" + Uri.EscapeDataString(SocialAuth.User.Email ?? "") + "&tenantId=" + Constants.tenantData.ToString() + "&providerName=" + variablesGlobal.ProviderName, Constants.demoUser, Constants.demoPass))
                    {
                        // Clearing the user keeps the rejected social account from being used
                        // after the page closes.
                        SocialAuth.User = null;
                        await new MessageBox("belneren_basic_icons_attention", "La cuenta ingresada ya esta asignada a un usuario existente", "belneren_basic_icons_line_arrow_right").Show();
                        await CoreMethods.PopPageModel();
                    }
                    else
                    {
   
                        // Loads the current employee's local login record; the provider decides
                        // which fields are filled in below.
                        userLogin ul = db.Get<userLogin>(a => a.userLoginId == variablesGlobal.current_employee.userLoginId);
                        // Any provider name other than "gmail" is treated as Facebook.
                        if (variablesGlobal.ProviderName.Equals("gmail"))
                        {
                            ul.googleClientId = SocialAuth.User.Id;
                            ul.googleMail = SocialAuth.User.Email;
                        }
                        else
                        {
                            ul.facebookClientId = SocialAuth.User.Id;
                            ul.facebookMail = SocialAuth.User.Email;
                        }

                        // Sent with the connected user's own credentials rather than the demo
                        // ones.
                        RestClient.Post<userLogin>("Suppliapi/userLogin/UpdateLogin", ul, userConnected.userName, userConnected.password);

                        // The email is handed back to the previous page model as the result of the
                        // pop.
                        await CoreMethods.PopPageModel(SocialAuth.User.Email);
                       
                       
                    }
                }
            });
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            _providerName = variablesGlobal.ProviderName;
        }
    }
}
