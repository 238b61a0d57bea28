/*
 * Wraps a Pagadito payment service that is resolved through DependencyService and returns JSON
 * text, which these methods deserialize. getConnection opens a session and returns a result with a
 * code and a value. GetFormPagadito takes that result and starts a transaction only when the code
 * is "PG1001". GetStatusPagadito opens its own connection and then looks up a transaction by its
 * token. Only WebException is caught: it is sent to App Center, a redirect is retried, and any
 * other web error gives an empty result object. Other exceptions reach the caller.
 */
using System;
using System.Globalization;
using System.Net;
using Newtonsoft.Json;
using Renmetor.Datos;
using Renmetor.Modelo.Pagadito;
using Renmetor.Services;
using Xamarin.CustomControls;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;

namespace Renmetor.Helpers.PaymentAccount
{
    public class PagaditoAccount
    {
        /// <summary>
        /// Resolved once when the object is created and shared by all three methods.
        /// </summary>
        IPagadito wspg = DependencyService.Get<IPagadito>();
        /// <summary>
        /// connectModel is expected to come from getConnection. Any code other than "PG1001" makes
        /// this method return that connection result unchanged, so the caller can inspect the
        /// failure.
        /// </summary>
        public ResultPagadito GetFormPagadito(decimal amount, string detail, ResultPagadito connectModel, int redirects = 0)
        {
            try
            {

                if ("PG1001".Equals(connectModel.code))
                {
                    // The amount is formatted with the invariant culture, so 12.50 is sent as "12.50".
                    return JsonConvert.DeserializeObject<ResultPagadito>(wspg.Exec_TransPagadito(connectModel.value, "1", amount.ToString(CultureInfo.InvariantCulture), detail, "json", "CRC"));
                }
                return connectModel;


            }
            catch (WebException wex)
            {
                Crashes.TrackError(wex);
                // A redirect response retries the same call, at most three times. Any other web error
                // yields an empty result.
                if ((wex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Redirect && redirects < 3)
                {
                    return GetFormPagadito(amount, detail, connectModel, redirects + 1);
                }
                else
                {
                    return new ResultPagadito();
                }

            }
        }
        /// <summary>
        /// Opens a new connection on every call instead of taking one from the caller.
        /// </summary>
        public ResultStatusPagadito GetStatusPagadito(string token_trans, int redirects = 0)
        {
            try
            {
                var connectModel = getConnection();
                if ("PG1001".Equals(connectModel.code))
                {
                    return JsonConvert.DeserializeObject<ResultStatusPagadito>(wspg.Get_StatusPagadito(connectModel.value, token_trans, "json"));
                }
                // A failed connection and a web error both give an empty status object, so callers
                // can't tell them apart by the result.
                return new ResultStatusPagadito();
            }
            catch (WebException wex)
            {
                Crashes.TrackError(wex);
                // The counter starts at 0, so redirects at counts 0, 1 and 2 recurse. A fourth
                // redirect arrives with redirects at 3 and returns an empty status, which makes
                // four requests in all.
                if ((wex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Redirect && redirects < 3)
                {
                    return GetStatusPagadito(token_trans, redirects + 1);
                }
                else
                {
                    return new ResultStatusPagadito();
                }

            }
        }

        /// <summary>
        /// Connects with fixed uid and wsk values and asks for a JSON reply. The same redirect
        /// limit applies here as in the other two methods.
        /// </summary>
        public ResultPagadito getConnection(int redirects = 0)
        {
            try
            {
                return JsonConvert.DeserializeObject<ResultPagadito>(wspg.ConnectPagadito("YOUR_PAGADITO_UID", "YOUR_PAGADITO_WSK", "json"));
            }
            catch (WebException wex)
            {
                Crashes.TrackError(wex);
                if ((wex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Redirect && redirects < 3)
                {
                    return getConnection(redirects + 1);
                }
                else
                {
                    return new ResultPagadito();
                }
            }
        }        
    }
}
