/*
 * Shows an icon and message as a popup; Show pushes the page and awaits a result that a tap
 * completes with true after popping the top popup.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Renmetor.Pages.ContentViews.PopupView
{
	public partial class MessageBox : PopupPage
	{
		TaskCompletionSource<bool> _tcs;

		public MessageBox(string iconName, string textMessage, string iconExitName)
		{
			InitializeComponent();
			imgAlert.Source = iconName;
			lblTextBody.Text = textMessage;
		}

		public async Task<bool> Show()
		{
			_tcs = new TaskCompletionSource<bool>();

			await PopupNavigation.Instance.PushAsync(this);
			return await _tcs.Task;
		}

		/// <summary>
		/// Set to 1 while a tap is being handled, so repeated taps during the awaited pop are
		/// ignored.
		/// </summary>
		int status = 0;

		async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			if (status == 0)
			{
				status = 1;
				if (PopupNavigation.Instance.PopupStack.Any())
				{
					await PopupNavigation.Instance.PopAsync();
					// Completed only after the pop finishes, so Show's caller resumes once the
					// popup is gone.
					_tcs?.SetResult(true);
				}

				status = 0;
			}
		}
	}
}
