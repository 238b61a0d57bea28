/*
 * Builds the checkout bar, showing either the tablet or the phone layout depending on the device,
 * and tints the cart image with the app's colour resource.
 */
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using Renmetor.Language;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckOutBarView : ContentView
    {
        public CheckOutBarView()
        {
            InitializeComponent();
            // Only one bar stays visible; any idiom other than Tablet, including Desktop, gets the
            // phone bar.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                BarCheckOutTablet.IsVisible = true;
                BarCheckOutPhone.IsVisible = false;
            }
            else
            {
                BarCheckOutPhone.IsVisible = true;
                BarCheckOutTablet.IsVisible = false;
            }
            // The indexer throws if the StringAppColor key is missing; its text is used as the
            // tint's hex colour.
            string ColorApp = Application.Current.Resources["StringAppColor"].ToString();
            my_cart.Transformations = new List<FFImageLoading.Work.ITransformation> {
new TintTransformation {HexColor = ColorApp, EnableSolidColor = true}
            };
        }
    }
}
