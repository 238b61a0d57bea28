/*
 * Sets up a white page without a navigation bar, whose notification list drops each selection as
 * soon as it is made.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Renmetor.Controls;
using Renmetor.Pages.ContentViews;
using MvvmHelpers;
using Renmetor.Language;

namespace Renmetor.Pages.Setting
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ListPushNotificationsPage : ContentPage
	{
		public ListPushNotificationsPage ()
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);

			BackgroundColor = Color.White;
			// Clearing SelectedItem removes the row highlight, so tapping the same row again still
			// raises ItemSelected.
			ListNotifications.ItemSelected += (sender, e) =>
			{
				((ListView)sender).SelectedItem = null;
			};
		}
	}
}
