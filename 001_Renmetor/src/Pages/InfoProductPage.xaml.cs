/*
 * Sets up a XAML page by tinting its back image with the app color resource, hiding the navigation
 * bar and painting the background white.
 */
using System.Collections.Generic;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoProductPage : ContentPage
    {
        string colorHex;
        public InfoProductPage ()
        {
            InitializeComponent ();
            // Runs after InitializeComponent, which creates back; the resource's string form
            // becomes the tint's HexColor.
            colorHex = Application.Current.Resources["StringAppColor"].ToString();
            // Transformation

            back.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                        new FFImageLoading.Transformations.TintTransformation
                        {
                            // With EnableSolidColor, the image is filled with this color rather
                            // than blended with its pixels.
                            HexColor = colorHex,
                            EnableSolidColor = true
                        }
            };
            NavigationPage.SetHasNavigationBar(this, false);
            this.BackgroundColor = Xamarin.Forms.Color.White;
        }
    }
}
