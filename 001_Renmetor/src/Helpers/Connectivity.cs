using System;
using System.Threading.Tasks;

using Microsoft.AppCenter;
using Xamarin.Essentials;
using Plugin.Connectivity;

namespace Renmetor.Helpers
{
    public class Connectivity
    {
        public async Task<bool> CheckConnect()
        {
            bool isReachable = await CrossConnectivity.Current.IsRemoteReachable("api.orders.example", 80, 10000);

            if (isReachable && CrossConnectivity.Current.IsConnected)
                return true;
            else
                return false;
        }
    }
}
