/*
 * Builds a tablet view around a product flow list; the constructor loads the XAML layout, tints
 * the down image with the app's colour resource, and clears the list's selection after each pick.
 */
using DLToolkit.Forms.Controls;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewLargeProduct : ContentView
    {
        public FlowListView listProduct => viewLargeList;

        public ViewLargeProduct()
        {
            InitializeComponent();

            string strColor = Application.Current.Resources["StringAppColor"].ToString();

            // The down image and viewLargeList exist only after InitializeComponent, so this setup
            // must follow it.
            down.Transformations = new List<ITransformation>
                {
                    new TintTransformation
                    {
                        HexColor = strColor,
                        EnableSolidColor = true
                    }
                };

            // Resetting SelectedItem clears the highlight so the same row can be selected again.
            listProduct.ItemSelected += (sender, e) =>
            {
                ((FlowListView)sender).SelectedItem = null;
            };
        }
    }
}
