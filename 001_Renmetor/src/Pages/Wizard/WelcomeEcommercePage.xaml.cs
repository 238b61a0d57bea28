/*
 * Shows the wizard's welcome page without a navigation bar and, each time it appears, sends the
 * "preventLandScape" message through MessagingCenter with the page as sender.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Wizard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeEcommercePage : ContentPage
    {
        public WelcomeEcommercePage()
		{
			InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send(this, "preventLandScape");
        }
    }
}
