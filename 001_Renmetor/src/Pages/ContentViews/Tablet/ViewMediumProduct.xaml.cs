/*
 * Builds a tablet product view from XAML, paints the image named down in the app colour from
 * resources, and clears the list selection after every tap so rows never stay highlighted; the
 * list is exposed as listProduct.
 */
using System.Collections.Generic;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMediumProduct : ContentView
    {
        public ViewMediumProduct()
        {
            // Must run first: down and viewMediumList are created here and would be null before
            // it.
            InitializeComponent();


            // Expects the StringAppColor key in application resources, holding a hex colour
            // string.
            string color = Application.Current.Resources["StringAppColor"].ToString();

            down.Transformations = new List<ITransformation>
            {
                new TintTransformation {HexColor = color, EnableSolidColor = true}
            };

            listProduct.ItemSelected += (sender, e) => {
                (sender as ListView).SelectedItem = null; //unselect row regardless if touch is taped multiple times or not
            };
        }

        /// <summary>
        /// Returns the XAML-created viewMediumList, so the selection handler attaches to that same
        /// control.
        /// </summary>
        public DLToolkit.Forms.Controls.FlowListView listProduct
        {
            get { return viewMediumList; }
        }

    }
}
