// Test helper: starts the program as 002's MainActivity does, on a data folder of the tests' own.
using System;
using System.IO;
using Plugin.SecureStorage;
using Renmetor;
using Renmetor.Datos;
using Renmetor.Droid;
using Xamarin.Forms;
using Xunit;

namespace Renmetor.Tests
{
    public static class AppStart
    {
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "renmetor-tests-" + Guid.NewGuid().ToString("N"));

        static AppStart()
        {
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("RENMETOR_DATA", DataFolder);
            Environment.SetEnvironmentVariable("RENMETOR_FIRST_LAUNCH_EVER", "false");
            Stubs.Platform.FormsStandIn.StoreFolder = Path.Combine(DataFolder, "Forms");
            Stubs.Platform.FormsStandIn.Init(TargetIdiom.Phone);
        }

        /// <summary>The stored values the start reads: null removes the key.</summary>
        public static void Store(string isLogin, string idioma = null)
        {
            Set("isLogin", isLogin);
            Set("Idioma", idioma);
        }

        static void Set(string key, string value)
        {
            if (value == null) CrossSecureStorage.Current.DeleteKey(key);
            else CrossSecureStorage.Current.SetValue(key, value);
        }

        /// <summary>The local database as the app opens it.</summary>
        public static DataAcces Database()
        {
            DependencyService.Register<Renmetor.Services.IConfig, Config>();
            return new DataAcces();
        }

        /// <summary>Runs the program itself (a new process) and returns what it printed.</summary>
        public static string RunProgram(bool firstLaunchEver)
        {
            var start = new System.Diagnostics.ProcessStartInfo("mono", "RenmetorDroidPagadito.exe")
            {
                WorkingDirectory = Path.GetDirectoryName(typeof(AppStart).Assembly.Location),
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["RENMETOR_DATA"] = DataFolder;
            start.EnvironmentVariables["RENMETOR_FIRST_LAUNCH_EVER"] = firstLaunchEver ? "true" : "false";
            using (var program = System.Diagnostics.Process.Start(start))
            {
                var output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                return output;
            }
        }

        public static Page Start(string idiom = "phone")
        {
            Environment.SetEnvironmentVariable("RENMETOR_IDIOM", idiom);
            // The test's own thread too runs the app as the platform does: xunit would wait, after the
            // test, for an async void handler the test started (e.g. one waiting for a tap).
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            // A new start shows no popup of an earlier one.
            while (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync().Wait();
            // Off xunit's synchronization context, as on the device: xunit would wait for the
            // app's async void handlers (e.g. a message waiting for a tap).
            App = System.Threading.Tasks.Task.Run(() => MainActivity.Start()).Result;
            return Current;
        }

        public static App App { get; private set; }

        /// <summary>The page on top now.</summary>
        public static Page Current => MainActivity.CurrentPage(App);

        /// <summary>A user's tap: the command runs as the platform runs it, off the test's context.</summary>
        public static void Tap(System.Windows.Input.ICommand command, object parameter = null)
        {
            System.Threading.Tasks.Task.Run(() => command.Execute(parameter)).Wait();
        }

        /// <summary>From the login screen: e-mail login of the server's seeded user, as the user taps and types.</summary>
        public static void LogIn()
        {
            // The tests share one local database: no cart, wish list, address or notification of an earlier test.
            using (var db = Database())
            {
                db.connection.DeleteAll<Renmetor.Modelo.ShoppingCar>();
                db.connection.DeleteAll<Renmetor.Modelo.WishList>();
                db.connection.DeleteAll<Renmetor.Modelo.SQL.contactAddress>();
                db.connection.DeleteAll<Renmetor.Modelo.PushNotifications>();
            }
            Store(isLogin: "0");
            var login = (Renmetor.PageModels.Login.LoginEcommercePageModel)Start().BindingContext;
            Tap(login.LoginCommand);
            var form = WaitFor<Renmetor.PageModels.Login.LoginForEmailPageModel>();
            form.usuario = "cliente@example.com";
            form.clave = "Cliente123";
            Tap(form.LoginCommand);
        }

        /// <summary>The seeded user logs in (as in LogIn) and reaches the phone's main screen.</summary>
        public static Renmetor.PageModels.Ecommerce.MainEcommercePageModel OpenMainScreen()
        {
            LogIn();
            return WaitMain();
        }

        /// <summary>Waits (60 s at most) for the phone's main screen, ready: the catalogue shown, no handler running.</summary>
        public static Renmetor.PageModels.Ecommerce.MainEcommercePageModel WaitMain()
        {
            var main = WaitFor<Renmetor.PageModels.Ecommerce.MainEcommercePageModel>();
            Assert.NotNull(main);
            Popups.Wait(() => main.listCategoryOne != null && main.listCategoryOne.Count > 0 && main.ArbolCatalogo != null && main.IsMain && main.status == 0);
            return main;
        }

        /// <summary>Waits until the login's download has put the user's addresses on the phone.</summary>
        public static void WaitAddresses()
        {
            using (var db = Database())
                Popups.Wait(() => db.GetList<Renmetor.Modelo.SQL.contactAddress>().Count > 0);
        }

        /// <summary>After that download, none kept on the phone (as for a user who had none at the login).</summary>
        public static void ForgetAddresses()
        {
            WaitAddresses();
            using (var db = Database())
                db.connection.DeleteAll<Renmetor.Modelo.SQL.contactAddress>();
        }

        /// <summary>Waits (60 s at most) until the page on top has a page model of type T and is shown.</summary>
        public static T WaitFor<T>() where T : class
        {
            for (int i = 0; i < 600 && !(Current.BindingContext is T && Shown(Current)); i++)
                System.Threading.Thread.Sleep(100);
            return Current.BindingContext as T;
        }

        /// <summary>The page has appeared (Forms' private Page._hasAppeared): on the device, once its push's animation is over.</summary>
        static bool Shown(Page page) => (bool)typeof(Page).GetField("_hasAppeared", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
    }
}
