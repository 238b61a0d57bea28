/*
 * Handles the confirmation step that erases this device's session data. DataToSend checks the
 * entered username and password against the local database. Only on a match does it mark the
 * device inactive on the server (when online), clear local tables, drop the saved login flag and
 * open the welcome page. Failures are shown in a message box and sent to App Center Crashes.
 * GoBack uses status to ignore repeated taps.
 */
using System;
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using Plugin.SecureStorage;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels.Wizard;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using Xamarin.Forms;

namespace Renmetor.PageModels
{
    public partial class ConfirmationPageModel : BasePageModel
    {
        /// <summary>
        /// Nothing awaits this async void method, so every exception is caught inside rather than
        /// escaping to the caller.
        /// </summary>
        public async void DataToSend()
        {
            try
            {
                if (String.IsNullOrWhiteSpace(usuario))
                {
                    MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", ValidateWithOutUsername, "belneren_basic_icons_line_arrow_right");
                    await messageBox.Show();
                }
                else if (String.IsNullOrWhiteSpace(clave))
                {
                    MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", ValidateWithOutPass, "belneren_basic_icons_line_arrow_right");
                    await messageBox.Show();
                }
                else
                {
                    // A non-null result from UserLog counts as a match; otherwise the
                    // incorrect-account message is shown and no data is touched.
                    bool user = db.UserLog(usuario, clave) != null;

                    if (user)
                    {
                        MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", CURRENTSESSIONCLOSET, "belneren_basic_icons_line_arrow_right");
                        await messageBox.Show();

                        // When offline the server update is skipped, but the local wipe below
                        // still runs.
                        if (await cn.CheckConnect())
                        {
                            // The device row is read before CleanInfoTable runs, and active is set
                            // to false before posting so the server receives the deactivated
                            // record.
                            AppDevice appDevice = db.Get<AppDevice>(a => a.userLoginId == userConnected.userLoginId && a.tenantId == userConnected.tenantId);
                            if (appDevice != null)
                            {
                                appDevice.active = false;
                                await RestClient.Post<AppDevice>(Constants.PostDevice, appDevice, userConnected.userName, userConnected.password);
                            }
                        }

                        db.CleanInfoTable();

                        // The saved login flag in secure storage is removed in addition to the
                        // table wipe.
                        CrossSecureStorage.Current.DeleteKey("isLogin");

                        MessageBox message = new MessageBox("belneren_basic_icons_ok", "Información borrada del dispositivo exitosamente.", "belneren_basic_icons_line_arrow_right");
                        await message.Show();

                        await CoreMethods.PushPageModel<WelcomeEcommercePageModel>(true);
                    }
                    else
                    {
                        MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", INCORRECTACCOUNT, "belneren_basic_icons_line_arrow_right");
                        await messageBox.Show();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", stringErrorCloseSession, "belneren_basic_icons_line_arrow_right");
                await messageBox.Show();

                Crashes.TrackError(e);
            }
        }

        #region [METODOS]
        public async void GoBack()
        {
            // status is 1 while a pop is running, so further calls are ignored until it returns to
            // 0.
            if (status == 0)
            {
                status = 1;
                await CoreMethods.PopPageModel(false, true);
                status = 0;
            }
        }
        #endregion
    }
}
