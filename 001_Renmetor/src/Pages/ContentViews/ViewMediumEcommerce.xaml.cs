/*
 * Content view exposing its product list and search entry to callers, clearing list selection
 * after each pick, and tinting the down image with the app color.
 */
using System.Collections.Generic;
using Renmetor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMediumEcommerce : ContentView
    {
        public ListView listProduct => viewMediumList;

        public Entry BuscarEntry => Buscar;

        public ViewMediumEcommerce ()
        {
            InitializeComponent ();

            // Clearing SelectedItem lets the same row be picked again, but it also raises
            // ItemSelected once more with a null item.
            listProduct.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };

            var colorApp = Application.Current.Resources["StringAppColor"].ToString();
            // EnableSolidColor paints the image's visible pixels in the solid hex color instead of
            // blending the tint.
            down.Transformations = new List<FFImageLoading.Work.ITransformation>
            { new FFImageLoading.Transformations.TintTransformation { HexColor = colorApp, EnableSolidColor = true } };
        }
    }
}
