/*
 * Shows a yes/no popup and returns the answer as an awaitable task. Show pushes the page and waits
 * on a completion source; the confirm tap resolves it with true, the other tap with false, each
 * after popping the page.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Renmetor.Pages.ContentViews.PopupView
{
    public partial class MessageBoxQuestion : PopupPage
    {
        TaskCompletionSource<bool> _tcs;
        /// <summary>
        /// Set by the first tap so a second tap neither pops again nor sets the result a second
        /// time.
        /// </summary>
        bool _closing;
        public MessageBoxQuestion(string textMessage)
        {
            InitializeComponent();
            body_message.Text = textMessage;
        }

        public async Task<bool> Show()
        {
            _tcs = new TaskCompletionSource<bool>();
            _closing = false;
            await Task.Delay(5);
            await PopupNavigation.Instance.PushAsync(this);
            return await _tcs.Task;
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (_closing) return;
            _closing = true;
            await PopupNavigation.Instance.PopAsync();
            // The result is set only after the pop finishes, so the caller resumes once the popup
            // is gone.
            _tcs?.SetResult(false);
          
        }

        async void TapConfirm(object sender, EventArgs e)
        {
            if (_closing) return;
            _closing = true;
            await PopupNavigation.Instance.PopAsync();
            _tcs?.SetResult(true);
        }
    }
}
