/*
 * Code-behind for a page that builds its compiled XAML layout, then hides the navigation bar and
 * paints the background white.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Ecommerce
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListAddressPage : ContentPage
    {
        public ListAddressPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;
        }
    }
}
