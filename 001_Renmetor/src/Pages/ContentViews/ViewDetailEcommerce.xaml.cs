/*
 * Sets up a content view whose product list drops each selection as soon as it is made, and whose
 * down image is tinted solid in the app's color resource.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewDetailEcommerce : ContentView
    {
        /// <summary>
        /// Gives outside code access to the product list from the markup.
        /// </summary>
        public ListView listProduct => listViewProducts;

        public ViewDetailEcommerce()
        {
            InitializeComponent();

            listProduct.ItemSelected += (sender, e) =>
            {
                var handler = (ListView)sender;
                // Clearing the selection keeps a tapped row from staying highlighted.
                handler.SelectedItem = null;
            };
            // Throws if the app resources have no StringAppColor entry.
            string color = Application.Current.Resources["StringAppColor"].ToString();
            down.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                  new FFImageLoading.Transformations.TintTransformation { HexColor =color, EnableSolidColor = true },

            };
        }
    }
}
