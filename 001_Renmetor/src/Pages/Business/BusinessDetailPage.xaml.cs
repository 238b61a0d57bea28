/*
 * Builds a content page from its XAML and hides the navigation bar.
 */
using Xamarin.Forms;
namespace Renmetor.Pages.Business
{
    public partial class BusinessDetailPage : ContentPage
    {

        public BusinessDetailPage()
        {
            InitializeComponent();
            // Only takes effect when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
