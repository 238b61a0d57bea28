/*
 * Drives the login flows from the program's start. LoginScreen and EmailForm restart the app with
 * a given login flag, AppStart.Tap runs the commands, and the Popups helpers read or answer the
 * messages. Results are checked in three places: the isLogin value in secure storage, the local
 * database's log, and the server's tables through ServerProcess.Rows. Each test creates its
 * ServerProcess first, because that sets RENMETOR_SERVER before the app starts. Secure storage,
 * the database and the popup stack carry over between tests, so the helpers clear popups before
 * each start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.SecureStorage;
using Renmetor.Helpers;
using Renmetor.ModelView;
using Renmetor.PageModels;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Login;
using Renmetor.PageModels.Security;
using Renmetor.PageModels.Wizard;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Pages.Login;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Auth;
using Xamarin.Forms;
using Xunit;

using static Renmetor.Tests.Popups;

namespace Renmetor.Tests
{
    // S6, S7 (messages, show/hide password, remember me), S11, S12, S13: the login screen, social login,
    // log out and the session log, from the start against the replacement server.
    [Collection("App")]
    public class SessionTests
    {
        [Fact]
        public void S6_LoginScreen_EachChoiceOpensWhatItNames_ShownByConfig()
        {
            using (var server = new ServerProcess())
            {
                var login = LoginScreen();
                // With the server's default configuration all four options are on; the test's last
                // step turns them off.
                Assert.True(login.IsGuestConfig && login.IsSocialConfig && login.IsActiveCreateUser && login.IsActiveChangePassword);

                // Each choice opens its page, and that page's Back returns to the choices. Opened
                // waits until the page model on top has the named type before its command is
                // tapped.
                AppStart.Tap(login.LoginCommand);
                AppStart.Tap(Opened<LoginForEmailPageModel>().BackCommand);
                AppStart.Tap(Opened<LoginEcommercePageModel>().CreateUserCommand);
                AppStart.Tap(Opened<CreationFormPageModel>().BackCommand);
                AppStart.Tap(Opened<LoginEcommercePageModel>().RecoveryCommand);
                AppStart.Tap(Opened<RecoveryAccountPageModel>().BackCommand);
                // Back navigation must land on the same page model instance, not a newly created
                // one.
                Assert.Same(login, AppStart.WaitFor<LoginEcommercePageModel>());

                // Facebook opens its sign-in; cancelled, the message and back to the choices.
                AppStart.Tap(login.LoginActionCommand, "facebook");
                // The provider's sign-in opens as a second LoginEcommercePage, and ProviderName
                // must read "facebook".
                WaitForSignIn(login, "facebook");
                // Cancelling runs off the test's thread, like the other user actions here.
                Task.Run(() => Authenticator.CancelSignIn()).Wait();
                // The message is DONTEXISTUSERASIGNED with the provider's name appended, here
                // "facebook".
                Assert.Equal(login.DONTEXISTUSERASIGNED + "facebook", CloseMessage());
                // Polls, because the return to the choices happens off the test's thread.
                Wait(() => AppStart.Current.BindingContext == login);

                AppStart.Tap(login.GuestCommand);
                Assert.NotNull(AppStart.WaitFor<MainEcommercePageModel>());
                // A guest is recorded in the local log under Constants.demoUser.
                using (var db = AppStart.Database())
                    Assert.Equal(Constants.demoUser, db.GetLog().userName);

                // Setting these four configuration codes to "0" on the server hides all four
                // options. A fresh start reads them again.
                foreach (var code in new[] { "SM122", "SM133", "SM139", "SM141" })
                    server.Config(code, "0");
                login = LoginScreen();
                Assert.False(login.IsGuestConfig || login.IsSocialConfig || login.IsActiveCreateUser || login.IsActiveChangePassword);
            }
        }

        [Fact]
        public void S7_EmptyFieldsWrongPasswordInactiveUser_GiveTheMessage_ShowHidePassword()
        {
            using (new ServerProcess())
            {
                var form = EmailForm();
                // With both fields empty, the form answers with ValidateUserName.
                AppStart.Tap(form.LoginCommand);
                Assert.Equal(form.ValidateUserName, CloseMessage());

                form.usuario = "cliente@example.com";
                form.clave = "Wrong123";
                AppStart.Tap(form.LoginCommand);
                // A wrong password gives the same ValidateUserName text, not a separate message.
                Assert.Equal(form.ValidateUserName, CloseMessage());

                form.usuario = "inactivo@example.com";
                form.clave = "Inactivo123";
                AppStart.Tap(form.LoginCommand);
                Assert.Equal(form.MessageUserInactive, CloseMessage());
                // After the inactive-user message, the form stays on top.
                Assert.Same(form, AppStart.Current.BindingContext);

                // Example: if isPass is true, one tap makes it false and sets iconPass to
                // "HidePass"; a second tap brings back true.
                bool hidden = form.isPass;
                AppStart.Tap(form.ShowPasswordCommand);
                Assert.Equal(!hidden, form.isPass);
                Assert.Equal(hidden ? "HidePass" : "ShowPass", form.iconPass);
                AppStart.Tap(form.ShowPasswordCommand);
                Assert.Equal(hidden, form.isPass);
            }
        }

        [Fact]
        public void S7_RememberMe_KeepsUserAndPasswordForNextTime_UntilUnticked()
        {
            using (new ServerProcess())
            {
                var form = EmailForm();
                // The box is looked up on the page on top each time, so every start gets the new
                // page's box.
                Remember().IsChecked = true;
                form.usuario = "cliente@example.com";
                form.clave = "Cliente123";
                // Click goes through the button itself, so its Clicked handler runs as well as its
                // Command.
                Click("btnLoginMobile");
                Assert.NotNull(AppStart.WaitFor<MainEcommercePageModel>());

                // A new start with the flag "0" shows the form again, filled with the remembered
                // user and password.
                form = EmailForm();
                Assert.Equal("cliente@example.com", form.usuario);
                Assert.Equal("Cliente123", form.clave);
                Assert.True(Remember().IsChecked);

                // Because the box is unticked before this login, the next start shows an empty
                // user field and an unticked box.
                Remember().IsChecked = false;
                Click("btnLoginMobile");
                Assert.NotNull(AppStart.WaitFor<MainEcommercePageModel>());

                form = EmailForm();
                Assert.True(string.IsNullOrEmpty(form.usuario));
                Assert.False(Remember().IsChecked);
            }
        }

        [Fact]
        public void S11_KnownGoogleUser_LogsIn()
        {
            using (new ServerProcess())
            {
                var login = LoginScreen();
                // The Google choice is named "gmail", both for the command parameter and for
                // ProviderName.
                AppStart.Tap(login.LoginActionCommand, "gmail");
                WaitForSignIn(login, "gmail");
                // Completes the sign-in with an account whose id belongs to a user the server
                // already knows.
                SignIn("google-1004", "social@example.com", "Sofía", "Vargas");

                Assert.NotNull(AppStart.WaitFor<MainEcommercePageModel>());
                // "2" is the stored flag for a logged-in session, the one that opens the main
                // screen at start.
                Assert.Equal("2", CrossSecureStorage.Current.GetValue("isLogin"));
                using (var db = AppStart.Database())
                    Assert.Equal("social@example.com", db.GetLog().userName);
            }
        }

        [Fact]
        public void S11_UnknownFacebookUser_GetsAnAccount()
        {
            using (var server = new ServerProcess())
            {
                var login = LoginScreen();
                AppStart.Tap(login.LoginActionCommand, "facebook");
                WaitForSignIn(login, "facebook");
                SignIn("fb-2001", "nuevo.fb@example.com", "Nuevo", "Usuario");

                // For an unknown social user the app asks whether to create the account; Yes
                // creates it.
                Answer(true);
                Assert.Equal(login.ACCOUNT_CREATED_SUCCESS, CloseMessage());
                Assert.NotNull(AppStart.WaitFor<MainEcommercePageModel>());
                Assert.Equal("2", CrossSecureStorage.Current.GetValue("isLogin"));
                using (var db = AppStart.Database())
                    Assert.Equal("nuevo.fb@example.com", db.GetLog().userName);
                // The server's new user row keeps the provider's id in facebookClientId.
                var user = server.Rows("users").Single(u => (string)u["userName"] == "nuevo.fb@example.com");
                Assert.Equal("fb-2001", (string)user["facebookClientId"]);
                Assert.NotEqual("0", (string)user["password"]);   // no password shared by the social accounts
            }
        }

        [Fact]
        public void S12_LogOut_FromTheSlideMenusSettings()
        {
            using (var server = new ServerProcess())
            {
                // Popups left by an earlier test would satisfy the waits below too early.
                ClearPopups();
                AppStart.LogIn();
                var main = AppStart.WaitFor<MainEcommercePageModel>();
                // Looks the menu up by name first; otherwise it takes the first ListView whose
                // items are OptionMenu entries.
                var menu = AppStart.Current.FindByName<ListView>("OptionMenuList")
                           ?? AppStart.Current.Descendants().OfType<ListView>().First(l => l.ItemsSource is IEnumerable<OptionMenu>);
                var settingsOption = ((IEnumerable<OptionMenu>)menu.ItemsSource).First(o => o.codeOption == 2);
                // Selects the option as a user does, off the test's thread; codeOption 2 opens the
                // settings.
                Task.Run(() => menu.SelectedItem = settingsOption).Wait();
                var settings = Opened<SettingPageModel>();

                // "No" to the question: still logged in.
                AppStart.Tap(settings.CloseSession);
                Answer(false);
                // After "No", the settings page stays on top and the flag stays "2".
                Assert.Same(settings, AppStart.Current.BindingContext);
                Assert.Equal("2", CrossSecureStorage.Current.GetValue("isLogin"));

                AppStart.Tap(settings.CloseSession);
                Answer(true);
                // Clears any popup the logout leaves before waiting for the login screen.
                ClearPopups();
                Assert.NotNull(AppStart.WaitFor<LoginEcommercePageModel>());
                Assert.Equal("0", CrossSecureStorage.Current.GetValue("isLogin"));
                using (var db = AppStart.Database())
                    Assert.True(string.IsNullOrEmpty(db.GetLog()?.userName));
                // The server's device row for userLoginId 2 must now be inactive.
                Assert.Contains(server.Rows("devices"), d => (int?)d["userLoginId"] == 2 && (bool?)d["active"] == false);
            }
        }

        [Fact]
        public void S13_SleepAndResume_WhileLoggedIn_LogTheSession()
        {
            using (var server = new ServerProcess())
            {
                AppStart.LogIn();
                Assert.NotNull(AppStart.WaitFor<MainEcommercePageModel>());
                // Counts the server's accountLogs rows that carry a given accountLogId.
                Func<int, int> logs = id => server.Rows("accountLogs").Count(l => (int?)l["accountLogId"] == id);
                // Each count is polled, because the app posts these rows off the test's thread.
                Wait(() => logs(10) == 1);   // the login's own session start

                Task.Run(() => AppStart.App.SendSleep()).Wait();
                // Sleep adds one row each with IDs 11 and 13.
                Wait(() => logs(11) == 1 && logs(13) == 1);
                Task.Run(() => AppStart.App.SendResume()).Wait();
                // Resume brings IDs 10 and 12 to two rows each, while 11 stays at one, as checked
                // next.
                Wait(() => logs(10) == 2 && logs(12) == 2);
                Assert.Equal(1, logs(11));
            }
        }

        // ---------- helpers ----------

        /// <summary>From the program's start on a new install: the welcome screen's START, then the login screen.</summary>
        static LoginEcommercePageModel LoginScreen()
        {
            // Clears popups so that a message from the previous test is not taken for this one's.
            ClearPopups();
            // With no login flag, the start opens the welcome screen, whose START leads to the
            // login choices.
            AppStart.Store(isLogin: null);
            var welcome = (WelcomeEcommercePageModel)AppStart.Start().BindingContext;
            AppStart.Tap(welcome.ContinueCommand);
            return AppStart.WaitFor<LoginEcommercePageModel>();
        }

        /// <summary>From the start with a logged-out flag: the login screen, then "e-mail".</summary>
        static LoginForEmailPageModel EmailForm()
        {
            ClearPopups();
            // The flag "0" makes the start open the login screen directly; its LoginCommand then
            // opens the e-mail form.
            AppStart.Store(isLogin: "0");
            AppStart.Tap(((LoginEcommercePageModel)AppStart.Start().BindingContext).LoginCommand);
            return AppStart.WaitFor<LoginForEmailPageModel>();
        }

        /// <summary>The page model of the page on top once it is a T.</summary>
        static T Opened<T>() where T : class
        {
            // Polls because navigation finishes off the test's thread; the cast below depends on
            // this check.
            Wait(() => AppStart.Current.BindingContext is T);
            return (T)AppStart.Current.BindingContext;
        }

        static CheckBox Remember() => AppStart.Current.FindByName<CheckBox>("chkRememberMobile");

        /// <summary>A tap on a button of the page on top: its Command and its Clicked handler.</summary>
        static void Click(string name)
        {
            var button = AppStart.Current.FindByName<Button>(name);
            // SendClicked runs off the test's thread and is awaited before the method returns.
            Task.Run(() => button.SendClicked()).Wait();
        }

        /// <summary>Waits for the social sign-in page (a new LoginEcommercePage, opened with the provider) on top.</summary>
        static void WaitForSignIn(LoginEcommercePageModel login, string provider)
        {
            // The sign-in page is a LoginEcommercePage with its own page model, told apart from
            // the choices because its model is a different instance than login.
            Wait(() => AppStart.Current is LoginEcommercePage && AppStart.Current.BindingContext is LoginEcommercePageModel && AppStart.Current.BindingContext != login);
            Assert.Equal(provider, Renmetor.Datos.variablesGlobal.ProviderName);
        }

        /// <summary>The user signs in at the provider (the sign-in service's stand-in).</summary>
        static void SignIn(string id, string email, string firstName, string lastName)
        {
            var account = new Account(email, new Dictionary<string, string>
            {
                ["id"] = id, ["email"] = email, ["first_name"] = firstName, ["last_name"] = lastName, ["name"] = firstName + " " + lastName
            });
            // Retries until CompleteSignIn reports true, each attempt off the test's thread, since
            // the sign-in may not be ready to take the account yet.
            Wait(() => Task.Run(() => Authenticator.CompleteSignIn(account)).Result);
        }






    }
}
