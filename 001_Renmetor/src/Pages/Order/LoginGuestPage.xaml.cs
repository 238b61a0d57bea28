/*
 * Shows a guest login screen whose provider name and login command are bindable properties. The
 * name starts from a global value, and each time the page appears the view model's value replaces
 * it. The command forwards to the view model's login command. After a login flagged in the view
 * model, leaving this page also removes the page beneath it.
 */
namespace Renmetor.Pages.Order {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LoginGuestPage : global::Xamarin.Forms.ContentPage {
        private string providerName;
        private global::Xamarin.Forms.Command successfulLoginAction;
        
        public string ProviderName {
            get {
                return this.providerName;
            }
            set {
                // Equal values under ordinal comparison return early, so no change notification
                // fires.
                if (string.Equals(this.providerName, value, global::System.StringComparison.Ordinal))
                    return;
                this.providerName = value;
                OnPropertyChanged("ProviderName");
            }
        }
        
        /// <summary>
        /// Static, so every instance shares it, and it stays null until OnAppearing runs.
        /// </summary>
        public static global::Renmetor.PageModels.Order.LoginGuestPageModel viewModel {
            get;
            set;
        }
        
        public global::Xamarin.Forms.Command SuccessfulLoginAction {
            get {
                return this.successfulLoginAction;
            }
            set {
                if (object.Equals(this.successfulLoginAction, value))
                    return;
                this.successfulLoginAction = value;
                OnPropertyChanged("SuccessfulLoginAction");
            }
        }
        
        public LoginGuestPage() {
            this.InitializeComponent();
            global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            base.BackgroundColor = global::Xamarin.Forms.Color.White;
            ProviderName = global::Renmetor.Datos.variablesGlobal.ProviderName;
            // The view model's command can only run after OnAppearing has set viewModel.
            SuccessfulLoginAction = new global::Xamarin.Forms.Command(() => {
                viewModel.LoginProviderCommand.Execute(null);
            });
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            viewModel = (global::Renmetor.PageModels.Order.LoginGuestPageModel)this.BindingContext;
            if (viewModel != null) {
                ProviderName = viewModel._providerName;
            }
        }
        
        protected override void OnDisappearing() {
            base.OnDisappearing();
            if (((global::Renmetor.PageModels.Order.LoginGuestPageModel)this.BindingContext).isLogin == 1) {
                // With a stack of A, B and this page, Count is 3 and index 1 removes B, leaving
                // this page directly above A.
                this.Navigation.RemovePage(this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2]);
            }
        }
    }
}
