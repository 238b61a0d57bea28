/*
 * Builds a change-password page without a navigation bar and tints its phone and tablet back
 * images with the app color from the resources.
 */
using System.Collections.Generic;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace Renmetor.Pages.Security
{
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage()
        {
            // This must run first, because it creates the back and backTablet elements declared in
            // the XAML.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // The resource's string form is used as the hex tint color for both images.
            var color = Application.Current.Resources["StringAppColor"].ToString();

            back.Transformations = new List<ITransformation>
            {
                new TintTransformation
                {
                    HexColor = color,
                    EnableSolidColor = true
                }
            };

            // The tablet image gets its own list and transformation, so it shares no instance with
            // the phone image.
            backTablet.Transformations = new List<ITransformation>
            {
                new TintTransformation
                {
                    HexColor = color,
                    EnableSolidColor = true
                }
            };
        }
    }
}
