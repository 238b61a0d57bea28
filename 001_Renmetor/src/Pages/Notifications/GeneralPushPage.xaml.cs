/*
 * Builds the page from its compiled XAML layout, then hides the navigation bar and paints the
 * background white.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Notifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralPushPage : ContentPage
    {
        public GeneralPushPage()
        {
            InitializeComponent();
            // This only takes effect when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;
        }
    }
}
