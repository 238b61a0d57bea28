/*
 * Starts App Center analytics, crash reporting and push when the app is constructed, then shows
 * the page resolved for SplashViewModel as the main page. When the app goes to sleep, it runs a
 * cache database connection call on a background task.
 */
using System;
using Xamarin.Forms;
using FreshMvvm;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using System.Threading.Tasks;
using Microsoft.AppCenter.Push;
using Renmetor.Helpers;
using Xamarin.Forms.Maps;
using Renmetor.Pages;

namespace Renmetor
{
    public partial class App : Application
    {
        public static double screenWidth { get; set; }
        public static double screenHeight { get; set; }
        public static double dpi { get; set; }
        /// <summary>
        /// Each App instance creates its own repository, which OnSleep uses.
        /// </summary>
        protected CacheRepository _manager { get; set; } = new CacheRepository();

        public App()
        {
            AppCenter.Start(APIKeys.AppCenterKey, typeof(Analytics), typeof(Crashes), typeof(Push));
            var navigationPage = FreshPageModelResolver.ResolvePageModel<SplashViewModel>();
            MainPage = navigationPage;
        }

        protected override void OnStart()
        {
            // Handle when your app starts

        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
            Task.Run(async () =>
            {
                await _manager.AsyncConnection(StaticStatements.databaseStatement);
            });
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
