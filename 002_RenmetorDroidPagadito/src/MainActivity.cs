// The start of the program here: what the Android head's activity does (Forms.Init, the head's
// services, LoadApplication(new App())), on the Xamarin.Forms stand-in platform of stubs/Platform.
using System;
using Stubs.Platform;
using Xamarin.Forms;
using Renmetor.Helpers;
using Renmetor.Services;

namespace Renmetor.Droid
{
    public static class MainActivity
    {
        /// <summary>Starts the app as the head does; RENMETOR_IDIOM=tablet gives a tablet.</summary>
        public static App Start()
        {
            var idiom = "tablet".Equals(Environment.GetEnvironmentVariable("RENMETOR_IDIOM"), StringComparison.OrdinalIgnoreCase)
                ? TargetIdiom.Tablet : TargetIdiom.Phone;
            FormsStandIn.Init(idiom);
            DependencyService.Register<IConfig, Config>();
            DependencyService.Register<IPagadito, PagaditoService>();
            DependencyService.Register<IScreenshotManager, ScreenshotManager>();
            PointAtServer(Environment.GetEnvironmentVariable("RENMETOR_SERVER"));

            var app = new App();
            FormsStandIn.LoadApplication(app);
            return app;
        }

        /// <summary>Points the app's hosts (API, reachability probe, gateways, ERP) at one server, e.g. http://127.0.0.1:5080/.</summary>
        static void PointAtServer(string server)
        {
            if (string.IsNullOrEmpty(server))
                return;
            var root = server.TrimEnd('/') + "/";
            Constants.BaseUrl = root;
            Connectivity.ProbeHost = new Uri(root).Authority;
            PagaditoService.Url = root + "pagadito";
            Constants.PostJalsaTro = root + "api/Preventas";
            Constants.PostJalsaTroDenegar = root + "api/Preventa/Denegar";
            Constants.PostJalsaTroUpsert = root + "api/DetallePagoPreventa/Upsert";
            Constants.AuthorizeUrl = Constants.AuthorizeUrlSandBox = root + "PGServiceXML/Authorize";
            Constants.AuthorizeUrl3DS = Constants.AuthorizeUrl3DSSandBox = root + "PGServiceXML/Authorize3DS";
            Constants.URLRESPONSEBAC = root + "SendTransaction/AuthorizacionConfirm?tenantId=";
            Renmetor.PageModels.Order.TrackingStatusPageModel.url_get_status = root + "WC/Customer.svc/ProcessStatusTxn?key=";
        }

        /// <summary>The page the user sees: the top of the modal stack, else of the navigation stack.</summary>
        public static Page CurrentPage(Application app)
        {
            var page = app.MainPage;
            if (page.Navigation.ModalStack.Count > 0)
                page = page.Navigation.ModalStack[page.Navigation.ModalStack.Count - 1];
            return page is NavigationPage navigation ? navigation.CurrentPage : page;
        }

        public static int Main(string[] args)
        {
            var app = Start();
            var page = CurrentPage(app);
            Console.WriteLine("Opened: " + page.GetType().FullName + " (" + page.BindingContext?.GetType().FullName + ")");
            return 0;
        }
    }
}
