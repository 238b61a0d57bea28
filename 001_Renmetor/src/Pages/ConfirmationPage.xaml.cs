/*
 * Builds a Xamarin.Forms page from its compiled XAML, then hides the navigation bar and paints a
 * white background.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : ContentPage
    {
        public ConfirmationPage()
        {
            InitializeComponent();
           
            // This has an effect only when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;
        }
    }
}
