/*
 * Reports the app as online only when the device is connected and ProbeHost answers on port 80
 * within 10000 milliseconds.
 */
using System;
using System.Threading.Tasks;

using Microsoft.AppCenter;
using Xamarin.Essentials;
using Plugin.Connectivity;

namespace Renmetor.Helpers
{
    public class Connectivity
    {
        // The host whose reachability tells that the app is online.
        public static string ProbeHost = "api.orders.example";

        /// <summary>
        /// The reachability probe is awaited first, so the call can wait the full timeout before
        /// IsConnected is checked.
        /// </summary>
        public async Task<bool> CheckConnect()
        {
            bool isReachable = await CrossConnectivity.Current.IsRemoteReachable(ProbeHost, 80, 10000);

            if (isReachable && CrossConnectivity.Current.IsConnected)
                return true;
            else
                return false;
        }
    }
}
