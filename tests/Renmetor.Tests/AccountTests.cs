/*
 * Runs the app's account flows (creating an account, recovering a password by an emailed code,
 * changing it from the profile) by setting page-model fields and executing their commands, each
 * test against its own ServerProcess that is disposed when the test ends. On<T> waits for a page
 * model on top, and Message waits for a popup, reads its text and presses its button.
 * TapForMessage runs a command on another task so that its popup can be read and closed while the
 * command is still running. Results are checked in the server's _stub tables and emails, the app's
 * local database and secure storage. Collection("App") keeps xUnit from running these tests in
 * parallel with the others in that collection.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.AppCenter.Crashes;
using Plugin.SecureStorage;
using Renmetor.ModelView;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Login;
using Renmetor.PageModels.Security;
using Renmetor.PageModels.Setting;
using Renmetor.PageModels.Wizard;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

using static Renmetor.Tests.Popups;

namespace Renmetor.Tests
{
    // S8-S10: create an account, recover a password, change the password, against the replacement server.
    [Collection("App")]
    public class AccountTests
    {
        /// <summary>From the start with nothing stored: the welcome screen's START, then the login screen.</summary>
        static LoginEcommercePageModel StartAtLogin()
        {
            // A popup left open by an earlier test would end Message's wait at once and be read
            // instead of the new one, so the stack is emptied first.
            ClearPopups();
            AppStart.Store(isLogin: null);
            // Throws InvalidCastException if the first page's binding context is not the welcome
            // model.
            var welcome = (WelcomeEcommercePageModel)AppStart.Start().BindingContext;
            AppStart.Tap(welcome.ContinueCommand);
            return On<LoginEcommercePageModel>();
        }

        /// <summary>The page model on top once it is T; else fails with the errors the app tracked.</summary>
        static T On<T>() where T : class
        {
            var model = AppStart.WaitFor<T>();
            // The failure text names the model actually on top and each exception the app tracked,
            // so a wrong screen shows why it was reached.
            if (model == null)
                Assert.Fail(typeof(T).Name + " not reached; on top: " + AppStart.Current.BindingContext?.GetType().Name + "\n" + Errors());
            return model;
        }

        /// <summary>
        /// One exception per line; an empty string when the app tracked none.
        /// </summary>
        static string Errors() => string.Join("\n", Crashes.Errors.Select(e => e.Exception.ToString()));


        /// <summary>Waits for the app's popup (MessageBox / MessageBoxQuestion), returns its text and taps
        /// its button (the question: "yes").</summary>
        static string Message()
        {
            // Polls up to 200 times, 100 ms apart (about 20 seconds), and stops as soon as any
            // popup is on the stack; if none comes, LastOrDefault gives null and Assert.NotNull
            // fails.
            for (int i = 0; i < 200 && PopupNavigation.Instance.PopupStack.Count == 0; i++)
                System.Threading.Thread.Sleep(100);
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            Assert.NotNull(popup);
            // The two popup kinds name their body label differently; if neither label is found,
            // reading Text throws NullReferenceException.
            var text = (popup.FindByName<Label>("lblTextBody") ?? popup.FindByName<Label>("body_message")).Text;
            // The button handlers are private, so reflection with NonPublic | Instance finds them,
            // TapConfirm first; either is called with a null sender and EventArgs.Empty.
            var tap = popup.GetType().GetMethod("TapConfirm", BindingFlags.NonPublic | BindingFlags.Instance)
                      ?? popup.GetType().GetMethod("TapGestureRecognizer_Tapped", BindingFlags.NonPublic | BindingFlags.Instance);
            System.Threading.Tasks.Task.Run(() => tap.Invoke(popup, new object[] { null, EventArgs.Empty })).Wait();
            return text;
        }

        /// <summary>A tap that shows a message: the command runs on, the message is read and closed.</summary>
        static string TapForMessage(System.Windows.Input.ICommand command, object parameter = null)
        {
            // The command is started on another task because the test thread must stay free to
            // find and close the popup it shows. run.Wait then lets the command finish what
            // follows the message before the caller checks it, and rethrows a failure of the
            // command wrapped in an AggregateException.
            var run = System.Threading.Tasks.Task.Run(() => command.Execute(parameter));
            var text = Message();
            run.Wait();
            return text;
        }

        /// <summary>
        /// Same 20-second poll as Message; returns the last value, which is null if it never
        /// appeared.
        /// </summary>
        static T WaitUntil<T>(Func<T> value) where T : class
        {
            for (int i = 0; i < 200 && value() == null; i++)
                System.Threading.Thread.Sleep(100);
            return value();
        }

        static CreationFormPageModel FilledForm(string mail, string password, string confirm)
        {
            var form = On<CreationFormPageModel>();
            // longitudPhone is non-null only once the form's Init has finished, and the phone
            // below is built from it.
            Assert.True(WaitUntil(() => form.longitudPhone) != null, "the form's Init did not end\n" + Errors());
            form.firstname = "Ana";
            form.lastname = "Nueva";
            form.mail = mail;
            // The phone is '7' repeated to exactly the required length, e.g. a longitudPhone of
            // "8" gives "77777777"; int.Parse throws if it is not a number.
            form.phone = new string('7', int.Parse(form.longitudPhone));
            form.password = password;
            form.passwordConfirm = confirm;
            form.address = "Calle 9";
            form.DateSelected = new DateTime(1990, 5, 17);
            return form;
        }

        [Fact]
        public void S8_CreateAccount_MakesTheUserOnTheServer_LogsInAndOpensMain()
        {
            using (var server = new ServerProcess())
            {
                var login = StartAtLogin();
                AppStart.Tap(login.CreateUserCommand);
                var form = FilledForm("ana.nueva@example.com", "Nueva1234", "Nueva1234");

                Assert.Equal(form.ACCOUNT_CREATED_SUCCESS, TapForMessage(form.RegisterCommand));

                Assert.NotNull(On<MainEcommercePageModel>());
                // The main screen ready, on top, and no message left open over it.
                AppStart.WaitMain();
                Assert.Empty(PopupNavigation.Instance.PopupStack);
                Assert.IsType<MainEcommercePageModel>(AppStart.Current.BindingContext);
                // Creation must leave the session in three places: the secure-storage flag, the
                // local log's user name, and the rows on the server.
                Assert.Equal("2", CrossSecureStorage.Current.GetValue("isLogin"));
                using (var db = AppStart.Database())
                    Assert.Equal("ana.nueva@example.com", db.GetLog().userName);
                using (var web = new WebClient())
                {
                    // The _stub tables come back as raw text, so these checks only look for the
                    // values anywhere in it.
                    var users = web.DownloadString(server.Url + "_stub/tables/users");
                    Assert.Contains("ana.nueva@example.com", users);
                    Assert.Contains("Nueva1234", users);
                    Assert.Contains("Ana", web.DownloadString(server.Url + "_stub/tables/accounts"));
                }
            }
        }

        [Fact]
        public void S8_CreateAccount_EmailOfAnyDomainAndAPasswordWithAPlus_AreKeptAsTyped()
        {
            using (var server = new ServerProcess())
            {
                var login = StartAtLogin();
                AppStart.Tap(login.CreateUserCommand);
                var form = FilledForm("ana+compras@correo.cr", "Nueva+1234", "Nueva+1234");

                Assert.Equal(form.ACCOUNT_CREATED_SUCCESS, TapForMessage(form.RegisterCommand));
                var main = On<MainEcommercePageModel>();
                Assert.NotNull(main);
                // Single throws unless exactly one user row has this name, so the address must be
                // stored exactly as typed, '+' included.
                var user = server.Rows("users").Single(u => (string)u["userName"] == "ana+compras@correo.cr");
                Assert.Equal("Nueva+1234", (string)user["password"]);

                // The order history's download logs in with them too (the menu opens the history of an account with an order).
                AppStart.WaitMain();
                using (var db = AppStart.Database())
                    db.Insert(new Renmetor.Modelo.orderHeader { accountId = (int)server.Rows("accounts").Single(a => (string)a["email"] == "ana+compras@correo.cr")["accountId"], tenantId = 127 });
                main.OptionMenuSelected = new OptionMenu { codeOption = 8 };
                var history = On<HistoryOrdersPageModel>();
                ListsTests.Click(history.DownLoadCommand);
                Answer(true);
                Assert.Equal(history.MessageDownloadSuccess, CloseMessage());
            }
        }

        [Fact]
        public void S8_CreateAccount_FormErrorAndUsedEmail_ShowTheMessage()
        {
            using (new ServerProcess())
            {
                var login = StartAtLogin();
                AppStart.Tap(login.CreateUserCommand);
                var form = FilledForm("cliente@example.com", "Nueva1234", "Otra12345");

                // The confirmation differs from the password, so the form's check stops the
                // request before the server is asked.
                Assert.Equal(form.PASS_NOT_EQUAL, TapForMessage(form.RegisterCommand));

                form.passwordConfirm = "Nueva1234";
                // With matching passwords the request reaches the server, which already holds this
                // email (the same one the recovery tests find as a user).
                Assert.Equal(form.ALREADY_EXIST, TapForMessage(form.RegisterCommand));
                // After either message the form stays on top; neither error navigates away.
                Assert.Same(form, AppStart.Current.BindingContext);
            }
        }

        [Fact]
        public void S9_RecoverPassword_CodeByEmail_SavesTheNewPassword()
        {
            using (var server = new ServerProcess())
            {
                var login = StartAtLogin();
                AppStart.Tap(login.RecoveryCommand);
                var recovery = On<RecoveryAccountPageModel>();

                recovery.Email = "cliente@example.com";
                // The command's string parameter picks the step: "email" looks the user up, then
                // "recovery", "insertCode" and "save" follow in that order.
                AppStart.Tap(recovery.RecoveryAccountCommand, "email");
                // isUser with a user name means the lookup is done.
                Assert.NotNull(WaitUntil(() => recovery.isUser ? recovery.userName : null));

                // The question "send the code to ...?" is answered yes, then the confirmation is closed.
                var run = System.Threading.Tasks.Task.Run(() => recovery.RecoveryAccountCommand.Execute("recovery"));
                Assert.Contains("cliente@example.com", Message());
                Assert.StartsWith(recovery.CONFIRM_SEND_CODE_EMAIL, Message());
                // Waited only after both popups are closed, since the command shows them one after
                // the other.
                run.Wait();
                Assert.True(recovery.isShowEntryCode);

                string mails;
                using (var web = new WebClient())
                    mails = web.DownloadString(server.Url + "_stub/emails");
                // The email text may hold the accented letters as JSON escapes or as plain text;
                // the first group matches the escaped form, the second the plain one. For "código
                // de verificación es 4821", group 2 gives "4821".
                var code = Regex.Match(mails, @"c\\u00F3digo de verificaci\\u00F3n es (\d+)|código de verificación es (\d+)");
                var sent = code.Groups[1].Success ? code.Groups[1].Value : code.Groups[2].Value;
                Assert.False(string.IsNullOrEmpty(sent));

                // A code other than the one sent must be refused without ending the recovery.
                recovery.code = "0000";
                Assert.Equal(recovery.NOT_VALIDATE_MESSAGE_CODE, TapForMessage(recovery.RecoveryAccountCommand, "insertCode"));

                recovery.code = sent;
                Assert.StartsWith(recovery.SUCCESS_VALIDATE_CODE, TapForMessage(recovery.RecoveryAccountCommand, "insertCode"));
                // A valid code switches the view back to the password fields.
                Assert.True(recovery.isDefaultView);

                recovery.NewPassword = "Recupero99";
                recovery.ConfirmPassword = "Recupero99";
                Assert.Equal(recovery.CLOSE_SESSION_FOR_CHANGE_PASSWORD, TapForMessage(recovery.RecoveryAccountCommand, "save"));

                // Saving the new password ends on the login screen, and the server's users table
                // holds it.
                Assert.NotNull(On<LoginEcommercePageModel>());
                using (var web = new WebClient())
                    Assert.Contains("Recupero99", web.DownloadString(server.Url + "_stub/tables/users"));
            }
        }

        [Fact]
        public void S9_RecoverPassword_ThreeWrongCodes_EndTheRecovery()
        {
            using (new ServerProcess())
            {
                var login = StartAtLogin();
                AppStart.Tap(login.RecoveryCommand);
                var recovery = On<RecoveryAccountPageModel>();
                recovery.Email = "cliente@example.com";
                AppStart.Tap(recovery.RecoveryAccountCommand, "email");
                WaitUntil(() => recovery.isUser ? recovery.userName : null);
                var run = System.Threading.Tasks.Task.Run(() => recovery.RecoveryAccountCommand.Execute("recovery"));
                // Both popups of the "recovery" step (question, then confirmation) are closed;
                // their texts are not checked here.
                Message();
                Message();
                run.Wait();

                // The same wrong code three times: tries 1 and 2 give NOT_VALIDATE_MESSAGE_CODE,
                // try 3 gives MAX_TRIED_CODE_VALIDATE and returns to the login screen.
                recovery.code = "0000";
                Assert.Equal(recovery.NOT_VALIDATE_MESSAGE_CODE, TapForMessage(recovery.RecoveryAccountCommand, "insertCode"));
                Assert.Equal(recovery.NOT_VALIDATE_MESSAGE_CODE, TapForMessage(recovery.RecoveryAccountCommand, "insertCode"));
                Assert.Equal(recovery.MAX_TRIED_CODE_VALIDATE, TapForMessage(recovery.RecoveryAccountCommand, "insertCode"));
                Assert.NotNull(On<LoginEcommercePageModel>());
            }
        }

        [Fact]
        public void S10_ChangePasswordFromProfile_SavesIt_AndClosesTheSession()
        {
            using (var server = new ServerProcess())
            {
                ClearPopups();
                AppStart.LogIn();
                var main = On<MainEcommercePageModel>();
                // The slide menu's "profile" row (code 6) is picked.
                System.Threading.Tasks.Task.Run(() => main.OptionMenuSelected = new OptionMenu { codeOption = 6 }).Wait();
                var profile = On<ProfilePageModel>();
                // The "recovery" parameter of the profile command opens the change-password page.
                AppStart.Tap(profile.ProfileCommand, "recovery");
                var change = On<ChangePasswordPageModel>();

                change.CurrentPassword = "Cliente123";
                change.NewPassword = "Cambio2024";
                // The confirmation does not equal the new password, so this save is refused with
                // the message compared below.
                change.ConfirmPassword = "Cambio2025";
                Assert.Equal(change.NOT_MATCH_CURRENT_PASSWORD, TapForMessage(change.ChangePasswordCommand, "save"));

                change.ConfirmPassword = "Cambio2024";
                Assert.Equal(change.CLOSE_SESSION_FOR_CHANGE_PASSWORD, TapForMessage(change.ChangePasswordCommand, "save"));

                Assert.NotNull(On<LoginEcommercePageModel>());
                // A saved change ends the session: the flag is reset, the log has no user name (?.
                // also allows no log row) and the server holds the new password.
                Assert.Equal("0", CrossSecureStorage.Current.GetValue("isLogin"));
                using (var db = AppStart.Database())
                    Assert.Null(db.GetLog()?.userName);
                using (var web = new WebClient())
                    Assert.Contains("Cambio2024", web.DownloadString(server.Url + "_stub/tables/users"));
            }
        }
    }
}
