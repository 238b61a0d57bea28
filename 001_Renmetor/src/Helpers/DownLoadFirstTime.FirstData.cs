/*
 * Runs the first-time download of a user's data, reporting each stage through a status label and
 * an optional progress bar. Preferences are fetched only when none are stored. Promotions,
 * catalog, products, product images, price lists and categories are then awaited one after another
 * with the user's access token. Account item exclusions are inserted into the local database only
 * if none exist for the account. It returns true on success, or false after logging a crash, and
 * pops the top popup either way.
 */
using FreshMvvm;
using Refractored.XamForms.PullToRefresh;
using Rg.Plugins.Popup.Services;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels;
using Renmetor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Renmetor.Helpers {
    public partial class DownLoadFirstTime : BasePageModel {
        public async Task<bool> DownloadFirstData(Label progresslb, ProgressBar progressBar, Modelo.UserLog userConnected) {
            // Both flags are cleared first; only the success path sets Completed to true, so any
            // exception leaves it false.
            Utility.FirstDownLoadCompleted = false;
            Utility.FirstDownLoadError = false;
            try {
                // Label text is set through the main-thread dispatcher because Xamarin.Forms
                // controls must be updated on the UI thread.
                Device.BeginInvokeOnMainThread(() => { progresslb.Text = "Status : Getting your map information..."; });

                // A null progress bar skips animation; otherwise the bar goes to 0.1 here and to 1
                // at the end.
                if (progressBar != null) {
                    await progressBar.ProgressTo(0.1, 150, Easing.CubicIn);
                }
                // Preferences are downloaded only when the stored string is null, empty or
                // whitespace.
                if (string.IsNullOrWhiteSpace(Utility.GetUserPreferences()))
                    await UserPreferences_GetData(userConnected, progresslb);

                Device.BeginInvokeOnMainThread(() => { progresslb.Text = "Status : Getting promotion information..."; });
                // Each download finishes before the next starts, so a failure stops every later
                // stage.
                await new DataAccess().GetDataAccessItemPromotion(userConnected.AccessToken);

                Device.BeginInvokeOnMainThread(() => { progresslb.Text = "Status : Getting Catalog information..."; });
                await new DataAccess().GetDataAccessCatalogo(userConnected.AccessToken);

                Device.BeginInvokeOnMainThread(() => { progresslb.Text = "Status : Getting Products information..."; });
                await new DataAccess().GetDataAccessItemByTenant(userConnected.AccessToken);

                Device.BeginInvokeOnMainThread(() => { progresslb.Text = "Status : Getting Products Images information..."; });
                await new DataAccess().GetDataAccessImagenesProducto(userConnected.AccessToken);

                Device.BeginInvokeOnMainThread(() => { progresslb.Text = "Status : Getting Prices List information..."; });
                await new DataAccess().GetDataAccessPriceList(userConnected.AccessToken);

                Device.BeginInvokeOnMainThread(() => { progresslb.Text = "Status : Getting Catedorys...."; });
                await UserPreferences_GetDataCatg();


                Device.BeginInvokeOnMainThread(() => { progresslb.Text = "Status : Getting item exclude recent order id"; });

                // The server is queried only when no local rows exist for this account, so
                // existing exclusions are never refreshed here.
                var ifexits = db.Table<accountExcludeItemXref>().Where(x => x.accountNumber == userConnected.AccountNumber).ToList();
                if (ifexits.Count() == 0) {
                    List<accountExcludeItemXref> item = await new DataAccess().accountExcludeItem(userConnected.AccountNumber, userConnected.AccessToken);
                    if (item != null) {
                        foreach (var bo in item) {
                            // Each row is stamped with the account number so the check above finds
                            // it next time; a null list inserts nothing.
                            bo.accountNumber = userConnected.AccountNumber;
                            db.Insert(bo);
                        }
                    }
                }

                Device.BeginInvokeOnMainThread(() => { progresslb.Text = "Status : Finaling..."; });
                if (progressBar != null) {
                    await progressBar.ProgressTo(1, 600, Easing.CubicIn);
                }
                Utility.FirstDownLoadCompleted = true;
                Utility.FirstDownLoadError = false;

                return true;
            } catch (Exception ex) {
                // An exception from any stage is reported with the user and yields false.
                App.CrashLogs.Report(ex, GetType().FullName, System.Reflection.MethodBase.GetCurrentMethod().Name, userConnected);
                return false;
            } finally {
                // The popup is popped on both success and failure, without awaiting it.
                PopupNavigation.Instance.PopAsync();
            }
        }
        
    }
}
