using Plugin.SecureStorage;
using Renmetor.Modelo;
using Renmetor.PageModels.Ecommerce;
using Xunit;

namespace Renmetor.Tests
{
    // S7: log in with e-mail and password from the login screen, against the replacement server.
    [Collection("App")]
    public class LoginTests
    {
        [Fact]
        public void S7_LogInWithEmail_StoresTheUserAndOpensTheMainScreen()
        {
            using (new ServerProcess())
            {
                AppStart.LogIn();

                Assert.NotNull(AppStart.WaitFor<MainEcommercePageModel>());
                Assert.Equal("2", CrossSecureStorage.Current.GetValue("isLogin"));
                using (var db = AppStart.Database())
                    Assert.Equal("cliente@example.com", db.GetLog().userName);
            }
        }
    }
}
