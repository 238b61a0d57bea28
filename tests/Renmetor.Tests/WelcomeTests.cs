/*
 * Checks that tapping continue on the welcome page, against a local server process, opens login
 * and leaves a stored token and config rows.
 */
using Plugin.SecureStorage;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels.Login;
using Renmetor.PageModels.Wizard;
using Xunit;

namespace Renmetor.Tests
{
    // S5: the welcome screen's START, against the replacement server.
    [Collection("App")]
    public class WelcomeTests
    {
        [Fact]
        public void S5_Start_GetsTheTokenAndConfig_OpensLogin()
        {
            using (new ServerProcess())
            {
                // With isLogin null, the app starts on the welcome page, so the cast on the next
                // line holds.
                AppStart.Store(isLogin: null);
                var welcome = (WelcomeEcommercePageModel)AppStart.Start().BindingContext;
                AppStart.Tap(welcome.ContinueCommand);

                // WaitFor returns null if the login page never appears.
                Assert.NotNull(AppStart.WaitFor<LoginEcommercePageModel>());
                Assert.NotNull(CrossSecureStorage.Current.GetValue("AthorizationToken"));
                using (var db = AppStart.Database())
                    Assert.NotEmpty(db.connection.Table<vw_Config>().ToList());
            }
        }
    }
}
