/*
 * Downloads today's visit logs for the connected user's tenant, saves each one through
 * db.UpdateLog, and reports progress on a label. Sales managers get every log for the tenant;
 * other roles get only the logs for their accountRepId.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels;
using Renmetor.Services;
using Xamarin.Forms;

namespace Renmetor.Helpers
{
    public partial class DownLoadFirstTime:BasePageModel
    {

        public async Task<bool> isAvalable(UserLog userConnected, Label progresslb)
        {
            
            String url_parameter = "?tenantId=" + userConnected.tenantId;

                var log = new List<vw_LogVisitSalesRep>();
                if (userConnected.userLoginRole.Equals(Constants.salesManager))
                {
                    // The date is formatted with the invariant culture, so the query always uses
                    // two-digit month/day/year whatever the device locale.
                    log = await RestClient.GetListado<vw_LogVisitSalesRep>("Suppliapi/LogVisitSalesRep/getLogVisit" + url_parameter + "&today=" + DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), userConnected.userName, userConnected.password);
                    int log_count = 0;
                    foreach (var o in log)
                    {
                        log_count ++;
                        // Each queued label update captures its own copy of the count; capturing
                        // log_count directly could show a later value.
                        int shownLogs = log_count;
                        // With 10 logs, the third pass queues "Descarga de Logs: 3/10".
                        Device.BeginInvokeOnMainThread(() => progresslb.Text = "Descarga de Logs: " + shownLogs + "/" + log.Count);
                        db.UpdateLog(o);
                    }
                }
                else
                {
                    log = await RestClient.GetListado<vw_LogVisitSalesRep>(Constants.getLogVisitSales + url_parameter + "&today=" + DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "&accountRepId=" + userConnected.accountRepId, userConnected.userName, userConnected.password);
                    int log_count = 0;
                    foreach (var o in log)
                    {
                        log_count ++;
                        int shownLogs = log_count;
                        Device.BeginInvokeOnMainThread(() => progresslb.Text = "Descarga de Logs: " + shownLogs + "/" + log.Count);
                        db.UpdateLog(o);
                    }
                }

                // Returns true only when the server returned at least one log.
                return log.Count > 0;
        }
    }
}
