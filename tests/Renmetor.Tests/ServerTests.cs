/*
 * Posts an address with RestClient as the logged-in user, then reads the user's addresses back
 * with SyncServerModel.GetAddress. The server process must keep what it receives between the two
 * calls.
 */
using System.Linq;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels.Ecommerce;
using Renmetor.Services;
using Xunit;

namespace Renmetor.Tests
{
    // The replacement server keeps what the app sends: an address posted after login is listed.
    [Collection("App")]
    public class ServerTests
    {
        [Fact]
        public void AddressPostedByTheApp_IsListedAfterwards()
        {
            // Disposing the server stops its process and clears RENMETOR_SERVER, so the using
            // block has to enclose the login and both requests.
            using (new ServerProcess())
            {
                AppStart.LogIn();
                var main = AppStart.WaitFor<MainEcommercePageModel>();
                var user = main.userConnected;

                var address = new contactAddress { contactId = user.contactId, tenantId = user.tenantId, name = "Oficina", addressLine = "Calle 5", active = true };
                Assert.NotNull(RestClient.Post<contactAddress>(Constants.PostAddress, address, user.userName, user.password).Result);

                var listed = new SyncServerModel().GetAddress(user, user.contactId).Result;
                Assert.Contains(listed, a => a.name == "Oficina" && a.addressLine == "Calle 5");
            }
        }
    }
}
