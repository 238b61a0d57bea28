/*
 * Builds a white page without a navigation bar, whose XAML-declared map shows the user's location
 * and a my-location button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Client
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessMapPage : ContentPage
    {
        #region Constructors

        public BusinessMapPage()
        {
            // This must run first, because it creates the map field from the XAML before the lines
            // below set it up.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;
            map.UiSettings.MyLocationButtonEnabled = true;
            map.MyLocationEnabled = true;
            map.IsShowingUser = true;
        }

        #endregion Constructors
    }
}
