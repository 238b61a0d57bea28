/*
 * Tablet content view that exposes its product FlowListView, tints the down image with the app
 * colour, and clears the list selection after each pick.
 */
using System.Collections.Generic;
using DLToolkit.Forms.Controls;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewDetailProduct : ContentView
    {
        public FlowListView listProduct => listViewProducts;

        public ViewDetailProduct()
        {
            InitializeComponent();

            // The tint hex value is read as a string from the application's StringAppColor
            // resource.
            string Dolar = Application.Current.Resources["StringAppColor"].ToString();

            down.Transformations = new System.Collections.Generic.List<ITransformation>
            {
                new TintTransformation{HexColor = Dolar,EnableSolidColor = true}
            };

            // Clearing SelectedItem removes the highlight, so tapping the same product again
            // raises ItemSelected again.
            listProduct.ItemSelected += (sender, e) =>
            {
                ((FlowListView) sender).SelectedItem = null;
            };
        }
    }
}
