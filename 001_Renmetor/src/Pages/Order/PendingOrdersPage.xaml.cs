/*
 * Builds a compiled-XAML page for pending orders, shown without a navigation bar on a white
 * background.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingOrdersPage : ContentPage
    {
        public PendingOrdersPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Set after InitializeComponent, so it overrides any background the XAML assigns.
            BackgroundColor = Color.White;
        } 
    }
}
