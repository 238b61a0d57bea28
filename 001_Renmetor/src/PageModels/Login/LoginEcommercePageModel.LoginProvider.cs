/*
 * Handles the result of a social-network sign-in and opens the account-recovery page. When the
 * authenticator completes, a valid social user is looked up on the server by tenant, user id and
 * provider name. A validated match goes on to user validation, an unvalidated match shows a
 * message and returns to the previous page, and no match falls back to email validation. The
 * rejection paths clear both the local and the global provider name. The shared status field works
 * as a busy flag that the recovery navigation checks and resets.
 */
using FreshMvvm;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using Xamarin.Auth;
using Renmetor.Datos;
using Renmetor.Modelo;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.SecureStorage;
using Renmetor.Helpers;
using Renmetor.Pages.Login;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Net.Http;
using Renmetor.Pages.ContentViews;
using Renmetor.ModelView;
using Renmetor.Services;
using Renmetor.PageModels.Security;

namespace Renmetor.PageModels.Login
{
    public partial class LoginEcommercePageModel : BasePageModel
    {
        // This method Validate Social User Info
        private async void Singleton_GetAccountsCompleted(object sender, AuthenticatorCompletedEventArgs e)
        {
            Exception ex = null;

            // An invalid social user skips the server lookup and takes the rejection branch at the
            // end.
            if (SocialAuth.isValidUser)
            {
                UserDialogs.Instance.ShowLoading(WaitInfo);

                // Looks up the social account for the current tenant, the authenticated user's id
                // and the provider chosen earlier. A null result means no match and leads to email
                // validation.
                InfoSocial _infoSocial = await RestClient.Get<InfoSocial>("Suppliapi/Login/GetInfoBySocialNetwork?tenantId="+Constants.tenantData+
                                                                          "&id=" + SocialAuth.User.Id+
                                                                          "&providerName=" + variablesGlobal.ProviderName,Constants.demoUser,Constants.demoPass);

                if (_infoSocial != null)
                {
                    if (_infoSocial.isValidate)
                    {
                        try
                        {
                            VALIDATE_USER_TASK(_infoSocial, false);
                        }
                        catch (Exception exc)
                        {
                            ex = exc;

                            UserDialogs.Instance.HideLoading();
                            // On a connection failure the user may choose to open a browser;
                            // answering yes returns true.
                            bool answer_Ex = await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel);
                            if (answer_Ex)
                            {
                                Device.OpenUri(new Uri("https://www.google.com/"));
                            }

                            // Clears the provider name both locally and globally and resets status
                            // to 0, so a new sign-in or recovery can start.
                            _providerName = null;
                            variablesGlobal.ProviderName = null;
                            Crashes.TrackError(ex);
                            status = 0;
                            ex = null;
                        }


                    }
                    else
                    {
                        // The account was found but not validated, so the message names the
                        // provider. The page is then popped before the loading indicator is
                        // hidden.
                        await (new Renmetor.Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", DONTEXISTUSERASIGNED +
                                                                                                   variablesGlobal.ProviderName, "belneren_basic_icons_line_arrow_right")).Show();
                        await CoreMethods.PopPageModel();

                        _providerName = null;
                        variablesGlobal.ProviderName = null;
                        UserDialogs.Instance.HideLoading();
                    }
                }
                else
                {
                    try
                    {
                        // No matching account, so this falls back to email validation. Its
                        // exceptions are logged and reported as a connection problem.
                        await ValidateSocialEmail();
                    }
                    catch (Exception exc)
                    {
                        Crashes.TrackError(exc);
                        UserDialogs.Instance.HideLoading();
                        await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, stringCancel);
                    }
                }
            } // END IF VALIDATE USER
            else
            {
                // Hides the loading indicator on the main thread before the rejection message is
                // shown.
                Device.BeginInvokeOnMainThread(() => { UserDialogs.Instance.HideLoading(); });

                await (new Renmetor.Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", DONTEXISTUSERASIGNED +
                                                                                                   variablesGlobal.ProviderName, "belneren_basic_icons_line_arrow_right")).Show();
                _providerName = null;
                variablesGlobal.ProviderName = null;

                await CoreMethods.PopPageModel();
            }
        } // END GetAccountsCompleted

        #region Initialize



        /// <summary>
        /// Opens the recovery page modally only while status is 0. Status is 1 during the push and
        /// back to 0 afterwards, so a second tap during navigation returns at once.
        /// </summary>
        async void RecoveryAccount()
        {
            if (status!=0)
            {
                return;
            }
            status = 1;
            try
            {
                await CoreMethods.PushPageModel<RecoveryAccountPageModel>(true);
            }
            catch (Exception ex)
            {
                // Navigation errors are only logged to App Center, and status is still reset
                // below.
                Crashes.TrackError(ex);
            }
            status = 0;
        }

        #endregion
    }
}
