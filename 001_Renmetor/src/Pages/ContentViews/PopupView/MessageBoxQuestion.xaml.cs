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
        public MessageBoxQuestion(string textMessage)
        {
            InitializeComponent();
            body_message.Text = textMessage;
        }

        public async Task<bool> Show()
        {
            _tcs = new TaskCompletionSource<bool>();
            await Task.Delay(5);
            await PopupNavigation.Instance.PushAsync(this);
            return await _tcs.Task;
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            _tcs?.SetResult(false);
          
        }

        async void TapConfirm(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            _tcs?.SetResult(true);
        }
    }
}
