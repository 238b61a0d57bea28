/*
 * Fetches the signed-in Google user's profile with an OAuth access token and maps the JSON onto
 * GoogleEmail.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Xamarin_GoogleAuth.Services
{
    public class GoogleService
    {
        public async System.Threading.Tasks.Task<GoogleEmail> GetEmailAsync(string tokenType, string accessToken)
        {
            using (HttpClient client = new HttpClient())
            {
                // tokenType becomes the Authorization scheme, for example "Bearer", followed by
                // the token.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(tokenType, accessToken);

                var uri = new Uri("https://www.googleapis.com/userinfo/v2/me");

                // GetStringAsync throws HttpRequestException on a non-success status, such as an
                // expired token.
                var response = await client.GetStringAsync(uri);
                var userInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<GoogleEmail>(response);

                return userInfo;
            }
        }
    }
}
