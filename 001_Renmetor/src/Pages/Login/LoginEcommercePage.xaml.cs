/*
 * Login page that shows a provider name and offers a command that runs the bound page model's
 * LoginProviderCommand. The name starts from variablesGlobal.ProviderName and is replaced by the
 * page model's value each time the page appears. OnAppearing stores the binding context in a
 * static property that the command reads when it runs.
 */
using System;
using Renmetor.Datos;
using Renmetor.PageModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginEcommercePage : ContentPage
    {
        private string _providerName;
        private Command _successfulLoginAction;

        public string ProviderName
        {
            get => _providerName;
            set
            {
                // Ordinal comparison skips the change notification when the name is unchanged,
                // including null to null.
                if (string.Equals(_providerName, value, StringComparison.Ordinal)) return;
                _providerName = value;
                OnPropertyChanged(nameof(ProviderName));
            }
        }

        /// <summary>
        /// Static, so every instance shares it and the last page to appear sets it.
        /// </summary>
        public static LoginEcommercePageModel viewModel { get; set; }

        public Command SuccessfulLoginAction
        {
            get => _successfulLoginAction;
            set
            {
                if (Equals(_successfulLoginAction, value)) return;
                _successfulLoginAction = value;
                OnPropertyChanged(nameof(SuccessfulLoginAction));
            }
        }

        public LoginEcommercePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;
            ProviderName = variablesGlobal.ProviderName;
            // The lambda reads viewModel when the command runs, not when it is created.
            SuccessfulLoginAction = new Command(() => { viewModel.LoginProviderCommand.Execute(null); });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A binding context of another type makes this cast throw; a null one passes through.
            viewModel = (LoginEcommercePageModel) BindingContext;
            if (viewModel != null) ProviderName = viewModel._providerName;
        }
    }
}
