/*
 * Gives the page's XAML a provider name and a login command to bind to. The name starts from a
 * global setting and is replaced by the bound FacebookLoginPageModel's value when the page
 * appears. OnAppearing also stores that model statically so the command can use it.
 */
using Renmetor.PageModels.Security;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Security
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacebookLoginPage : ContentPage
    {
        string providerName;
        public string ProviderName
        {
            get { return providerName; }
            set
            {
                if (providerName == value)
                    return;

                providerName = value;
                OnPropertyChanged(nameof(ProviderName));
            }
        }

        /// <summary>
        /// Static, so the page that appeared most recently sets it for every instance, and the
        /// command reads it only when run.
        /// </summary>
        public static FacebookLoginPageModel viewModel { get; set; }

        private Command _successfulLoginAction;
        public Command SuccessfulLoginAction
        {
            get { return _successfulLoginAction; }
            set
            {
                if (_successfulLoginAction == value)
                    return;

                _successfulLoginAction = value;
                OnPropertyChanged(nameof(SuccessfulLoginAction));
            }
        }

        public FacebookLoginPage()
        {
            InitializeComponent();
            ProviderName = Datos.variablesGlobal.ProviderName;

            // The command reaches viewModel only when invoked, so OnAppearing must already have
            // set it.
            SuccessfulLoginAction = new Command(() => {
                (viewModel).LoginProviderCommand.Execute(null);
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A BindingContext of another type makes this cast throw. A null context leaves
            // viewModel null and keeps the global provider name.
            viewModel = (FacebookLoginPageModel)this.BindingContext;
            if (viewModel != null)
            {
                ProviderName = viewModel._providerName;
            }
        }
    }
}
