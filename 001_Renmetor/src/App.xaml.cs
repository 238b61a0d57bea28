/*
 * Sets up the application and chooses its first page. The constructor clears some stored keys on
 * the very first launch and copies the language setting from secure storage into the application
 * properties. It then picks the first page from the stored "isLogin" value and, when that value is
 * "2", from the user log returned by DataAcces. Any exception in the constructor falls back to the
 * welcome page and is reported to Crashes. OnStart subscribes the push handler and starts App
 * Center, while OnSleep and OnResume register a session log entry with false or true when
 * "isLogin" is "2".
 */
using System;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.PageModels;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Login;
using Renmetor.PageModels.Tablet;
using Renmetor.PageModels.Wizard;
using Renmetor.Pages;
using Renmetor.Pages.Login;
using Renmetor.Pages.Wizard;
using FreshMvvm;
using Microsoft.AppCenter.Push;
using Plugin.SecureStorage;
using Renmetor.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Renmetor
{	
	public partial class App : Application
	{

		public static double ScreenHeight;
		public static double ScreenWidth;

		public App()
		{

			InitializeComponent();

			// FlowListView is initialized here, before any page model is resolved below.
			DLToolkit.Forms.Controls.FlowListView.Init();
			try {
                // On the first launch ever, the stored language, login flag and token are removed,
                // so that values already in secure storage are not reused.
                if (VersionTracking.IsFirstLaunchEver)
                {
                    CrossSecureStorage.Current.DeleteKey("Idioma");
                    CrossSecureStorage.Current.DeleteKey("isLogin");
                    CrossSecureStorage.Current.DeleteKey("AthorizationToken");
                }


                              /* GESTIONA EL IDIOMA */
                var idioma = CrossSecureStorage.Current.GetValue("Idioma");
				// A missing language falls back to Constants.idiomaDefault, and in both branches
				// the value is written back so that storage and Properties hold the same language.
				if (idioma == null)
				{
					
					Application.Current.Properties["Idioma"] = Constants.idiomaDefault;
					CrossSecureStorage.Current.SetValue("Idioma", Constants.idiomaDefault);
				}
				else
				{
					
					Application.Current.Properties["Idioma"] = idioma;
					CrossSecureStorage.Current.SetValue("Idioma", idioma);
				}


				var isLogin = CrossSecureStorage.Current.GetValue("isLogin");
				// A missing flag leads to the welcome page, and any value other than "2" leads to
				// the login page.
				if (isLogin != null)
				{
					if (isLogin.Equals("2"))
					{
						DataAcces dataAccess = new DataAcces();
						UserLog userLog = dataAccess.GetLog();
						// A null user log sends the user to the welcome page even when the flag is
						// "2".
						if (userLog != null) { 
							// A true result from ConfiScreenMain selects BusinessMainPageModel on
							// every device; when it is false, phones get the ecommerce main page
							// and every other idiom gets the tablet page.
							bool findmain = dataAccess.ConfiScreenMain(userLog);

							if (Device.Idiom == TargetIdiom.Phone)
							{
								if (findmain)
								{
									MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<BusinessMainPageModel>());
								}
								else {

									MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<MainEcommercePageModel>());
								}
							}
							else
							{
								if (findmain)
								{
									MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<BusinessMainPageModel>());
								}
								else {
									
									MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<MainTabletPageModel>());
								}
							}
						}
						else {
							MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<WelcomeEcommercePageModel>());
						}
					}
					else
					{
						MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<LoginEcommercePageModel>());
					}
				}
				else
				{
					MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<WelcomeEcommercePageModel>());
				}
			}
			catch (Exception ex)
			{
				MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<WelcomeEcommercePageModel>());
				Crashes.TrackError(ex);
			}

		}

		protected override void OnStart()
		{
			// Notifications received are stored for the notifications list (once, however often the app starts).
			Push.PushNotificationReceived -= PushReceived;
			Push.PushNotificationReceived += PushReceived;
			AppCenter.Start("android={android-app-secret};" +
							"ios={ios-app-secret};",
							typeof(Analytics),
							typeof(Crashes),
							typeof(Push));


        }

		/// <summary>
		/// Each notification is handled by a new DownLoadFirstTime instance.
		/// </summary>
		static void PushReceived(object sender, PushNotificationReceivedEventArgs e) => new DownLoadFirstTime().PushNotificationReceived(sender, e);

		protected override void OnSleep()
		{
			if (CrossSecureStorage.Current.GetValue("isLogin") != null && CrossSecureStorage.Current.GetValue("isLogin").Equals("2"))
            {
				var BasePage = new BasePageModel();
				// A failure while writing the session log is reported to Crashes and not rethrown,
				// so the app can still go to sleep.
				try
				{
					BasePage.log.RegisterLogSession(BasePage.userConnected, false);
                }
				catch(Exception ex){
					Crashes.TrackError(ex); 
				}
			}
		}

		protected override void OnResume()
		{

			if (CrossSecureStorage.Current.GetValue("isLogin") != null && CrossSecureStorage.Current.GetValue("isLogin") == "2")
            { 
				var BasePage = new BasePageModel();
				try
                {
					// Resuming records the session with true, the counterpart of the false written
					// in OnSleep.
					BasePage.log.RegisterLogSession(BasePage.userConnected, true);
				}
                catch (Exception ex)
                {
					Crashes.TrackError(ex);
				}
			}


		}
	}
}
