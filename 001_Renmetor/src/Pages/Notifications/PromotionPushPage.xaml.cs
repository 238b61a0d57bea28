/*
 * Builds a content page from its compiled XAML, shown without a navigation bar on a white
 * background.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Notifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionPushPage : ContentPage
    {
        public PromotionPushPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Set after InitializeComponent, so this overrides any background color the XAML
            // assigns.
            BackgroundColor = Color.White;

        }
    }
}
