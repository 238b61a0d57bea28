/*
 * Shows a product list whose taps are not left highlighted, and tints the arrow image named down
 * with the app's colour from resources.
 */
using Renmetor.Controls;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;
using PCLStorage;
using Rg.Plugins.Popup.Services;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewLargeEcommerce : ContentView
    {
        /// <summary>
        /// Exposes the XAML-named list so outside code can reach it.
        /// </summary>
        public ListView listProduct { get { return viewLargeList; } }
        public ViewLargeEcommerce()
        {
            // Must run first, since it creates viewLargeList and down, which the lines below use.
            InitializeComponent();


            // Clearing the selection means tapping the same row again raises ItemSelected again.
            listProduct.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };

            // The resource must be a hex colour string for the tint below.
            string stringColor = Application.Current.Resources["StringAppColor"].ToString();

            down.Transformations = new List<ITransformation>
            {
                new TintTransformation{  HexColor = stringColor, EnableSolidColor = true  },
            };
        }
    }
}
