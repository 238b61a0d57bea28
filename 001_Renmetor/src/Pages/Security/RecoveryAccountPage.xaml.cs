/*
 * Builds the page from its XAML, hides its navigation bar, and tints the back and backTablet
 * images with the app's StringAppColor resource.
 */
using System.Collections.Generic;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Security
{
    public partial class RecoveryAccountPage : ContentPage
    {
        public RecoveryAccountPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Converted to a string because TintTransformation takes its color as hex text.
            string appColor = Application.Current.Resources["StringAppColor"].ToString();

            // EnableSolidColor paints the image solidly in the color. Each image gets its own list
            // and transformation objects.
            back.Transformations = new List<FFImageLoading.Work.ITransformation> {new TintTransformation {HexColor = appColor, EnableSolidColor = true}};
            backTablet.Transformations = new List<FFImageLoading.Work.ITransformation> {new TintTransformation {HexColor = appColor, EnableSolidColor = true}};
        }
    }
}
