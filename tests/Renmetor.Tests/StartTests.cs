/*
 * Checks which page model the start opens, and in which language its texts appear, from what is
 * stored beforehand. AppStart.Store sets the isLogin flag and the language in secure storage, and
 * StoreSession sets the UserLog and vw_Config rows in the local database. Each case sets
 * everything it depends on before calling AppStart.Start, because this storage carries over
 * between tests.
 */
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Login;
using Renmetor.PageModels.Tablet;
using Renmetor.PageModels.Wizard;
using Xunit;

namespace Renmetor.Tests
{
    // S1-S4: the screen and the texts that the start opens, from what is stored.
    [Collection("App")]
    public class StartTests
    {
        static void StoreSession(bool withUserLog, string screenMain = null)
        {
            using (var db = AppStart.Database())
            {
                // Both tables are emptied first, so rows left by earlier tests cannot decide the
                // screen.
                db.connection.DeleteAll<UserLog>();
                db.connection.DeleteAll<vw_Config>();
                if (withUserLog)
                    db.connection.Insert(new UserLog { userLoginId = 2, contactId = 2, tenantId = 127, userName = "cliente@example.com", active = true });
                if (screenMain != null)
                    db.connection.Insert(new vw_Config { code = "SEM3", parameter = screenMain, tenantId = 127, active = true });
            }
        }

        [Fact]
        public void S1_NothingStored_OpensTheWelcomeScreen()
        {
            AppStart.Store(isLogin: null);
            Assert.IsType<WelcomeEcommercePageModel>(AppStart.Start().BindingContext);
        }

        [Fact]
        public void S2_LoginFlagOtherThan2_OpensTheLoginScreen()
        {
            AppStart.Store(isLogin: "0");
            Assert.IsType<LoginEcommercePageModel>(AppStart.Start().BindingContext);
        }

        [Fact]
        public void S3_Flag2_OpensTheMainScreenOfTheIdiomAndConfig()
        {
            AppStart.Store(isLogin: "2");
            StoreSession(withUserLog: true);
            // With flag "2" and a user log, the idiom decides: phone gives MainEcommercePageModel
            // and tablet gives MainTabletPageModel.
            Assert.IsType<MainEcommercePageModel>(AppStart.Start("phone").BindingContext);
            Assert.IsType<MainTabletPageModel>(AppStart.Start("tablet").BindingContext);

            StoreSession(withUserLog: true, screenMain: "BUSINESS");
            Assert.IsType<BusinessMainPageModel>(AppStart.Start("phone").BindingContext);

            // Flag "2" without a user log still opens the welcome screen.
            StoreSession(withUserLog: false);
            Assert.IsType<WelcomeEcommercePageModel>(AppStart.Start().BindingContext);
        }

        [Fact]
        public void S4_TextsFollowTheStoredLanguage_DefaultStored()
        {
            AppStart.Store(isLogin: "0", idioma: "es");
            Assert.Equal("inicio de sesión", ((BasePageModel)AppStart.Start().BindingContext).SESSIONSTART);

            // With no stored language, the texts come out in English and "en" is stored.
            AppStart.Store(isLogin: "0", idioma: null);
            Assert.Equal("session start", ((BasePageModel)AppStart.Start().BindingContext).SESSIONSTART);
            Assert.Equal("en", Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("Idioma"));
        }

        [Fact]
        public void S1_FirstLaunchEver_ClearsTheStoredLoginAndOpensWelcome()
        {
            AppStart.Store(isLogin: "0", idioma: "es");
            // RunProgram reports the page model it opened. A first launch clears the stored login,
            // so even the ordinary launch after it opens the welcome screen.
            Assert.Contains("LoginEcommercePageModel", AppStart.RunProgram(firstLaunchEver: false));
            Assert.Contains("WelcomeEcommercePageModel", AppStart.RunProgram(firstLaunchEver: true));
            Assert.Contains("WelcomeEcommercePageModel", AppStart.RunProgram(firstLaunchEver: false));
        }
    }
}
