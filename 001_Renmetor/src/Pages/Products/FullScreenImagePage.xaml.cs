/*
 * Shows a full-screen page with no navigation bar on a white background; its controls are declared
 * in the compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullScreenImagePage : ContentPage
    {
        public FullScreenImagePage()
        {
            // Builds the controls declared in the XAML before the lines below change the page's
            // own settings.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;
        }
    }
}
