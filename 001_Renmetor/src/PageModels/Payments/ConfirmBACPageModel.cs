/*
 * Shows an HTML string received as navigation data in a web view and sends a reference value back
 * to the previous page when finishing. Init puts the string into both the web view source and a
 * bindable string, then hides the loading dialog. The finish command uses the inherited status
 * field as a busy flag, so repeated taps start only one pop.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Renmetor.PageModels.Payments
{
    public class ConfirmBACPageModel : BasePageModel
    {
        private string _body_webview;

        public string body_webview
        {
            get { return _body_webview; }

            set
            {
                // The setter returns early on an equal value, so bindings are notified only on a
                // real change.
                if (string.Equals(_body_webview, value))
                    return;

                _body_webview = value;
                RaisePropertyChanged("body_webview");
            }
        }

        private HtmlWebViewSource _htmlSource;

        public HtmlWebViewSource htmlSource
        {
            get { return _htmlSource; }

            set
            {
                if (Equals(_htmlSource, value))
                    return;

                _htmlSource = value;
                RaisePropertyChanged("htmlSource");
            }
        }

        private Command _FinishCommand;

        public Command FinishCommand
        {
            get { return _FinishCommand; }

            set
            {
                if (Equals(_FinishCommand, value))
                    return;

                _FinishCommand = value;
                RaisePropertyChanged("FinishCommand");
            }
        }


        public ConfirmBACPageModel()
        {
            // Init writes Html onto this existing object, so it must exist before Init runs.
            htmlSource = new HtmlWebViewSource();

            // The command parameter becomes the reference value passed back when popping.
            FinishCommand = new Command<string>(async (no_reference) => await finish(no_reference));
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // The cast throws if initData is not a string.
            htmlSource.Html = (string)initData;
            body_webview = (string)initData;

            UserDialogs.Instance.HideLoading();
        }
        

        private async Task finish(string no_reference)
        {
            if (status != 0)
                return;

            status = 1;

            // The reference value is handed to the previous page model as returned data.
            await CoreMethods.PopPageModel(no_reference, false, true);

            // Clearing the flag lets the command run again.
            status = 0;
        }
    }
}
