/*
 * Shows a page built from its XAML markup, with the navigation bar hidden.
 */
using Xamarin.Forms;

namespace Renmetor.Pages.Business
{
    public partial class QRPage : ContentPage
    {
        public QRPage()
        {
            InitializeComponent();
            // Takes effect only when the page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
