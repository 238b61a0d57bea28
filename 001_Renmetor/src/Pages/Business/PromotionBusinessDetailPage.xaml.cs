/*
 * Hides the navigation bar on this page and tints the XAML-declared image named back with the
 * app's colour resource.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Business
{
    public partial class PromotionBusinessDetailPage : ContentPage
    {
        public PromotionBusinessDetailPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // This must run after InitializeComponent, which creates back; assigning a new list
            // replaces any transformations set in XAML.
            back.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    // The StringAppColor resource must exist and hold a hex colour string.
                    HexColor = Application.Current.Resources["StringAppColor"].ToString(),
                    EnableSolidColor = true
                }
            };
        }
    }
}
