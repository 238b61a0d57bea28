/*
 * Requests a token string for the connected user's tenant and current device, and keeps that
 * user's name in the static Identity. TwilioResponse maps a JSON body with identity and token
 * fields.
 */
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Renmetor.Modelo;
using Renmetor.Services;
using System;
using System.Threading.Tasks;

namespace Renmetor.Helpers
{
    public static class TwilioHelper
    {
        public static string Identity { get; private set; }

        public async static Task<string> GetTokenAsync(UserLog userConnected)
        {
            var device = CrossDeviceInfo.Current.Id;

            string data = await RestClient.Get<string>("Suppliapi/Twilio/GetToken" + $"?tenantId={userConnected.tenantId}&device={device}", userConnected.userName, userConnected.password);

            // Set only after the request returns, so a call that throws leaves the previous
            // Identity unchanged.
            Identity = userConnected.userName;

            return data;
        }
    }

    public class TwilioResponse
    {
        [JsonProperty("identity")]
        public string Identity { get; set; } = string.Empty;
        [JsonProperty("token")]
        public string Token { get; set; } = string.Empty;
    }
}
