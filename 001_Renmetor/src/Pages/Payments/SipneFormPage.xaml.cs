/*
 * Builds a page without a navigation bar and tints its back image with the app color taken from
 * application resources.
 */
using System.Collections.Generic;
using Renmetor.Language;
using Xamarin.Forms;

namespace Renmetor.Pages.Payments
{
    public partial class SipneFormPage : ContentPage
    {
        public SipneFormPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The resource is turned into a string because the tint below takes its color as a hex
            // string.
            var primaryColor = Application.Current.Resources["StringAppColor"].ToString();
            back.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    HexColor = primaryColor,
                    EnableSolidColor = true
                }
            };
        }
    }
}
