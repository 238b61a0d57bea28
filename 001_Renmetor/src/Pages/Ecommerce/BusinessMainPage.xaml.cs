/*
 * Sets up the business list page: hides the navigation bar, clears list selections as soon as they
 * happen, and tints the menu, order-by and down icons with the app color from resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Renmetor.Pages.ContentViews;
using FFImageLoading.Work;
using FFImageLoading.Transformations;

namespace Renmetor.Pages.Ecommerce
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessMainPage : ContentPage
    {
        public BusinessMainPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Resetting to null removes the highlight so the same row can raise ItemSelected
            // again; the null selection this causes just re-enters the handler harmlessly.
            listBusiness.ItemSelected += (sender, e) =>{((ListView)sender).SelectedItem = null; };

            // The indexer throws if the StringAppColor key is missing; its string form is used as
            // the tint's hex color.
            var color = Application.Current.Resources["StringAppColor"].ToString();
            // Each image gets its own transformation list holding the same solid tint.
            menu.Transformations = new List<ITransformation>
            {
                new TintTransformation {HexColor = color,EnableSolidColor = true}
            };

            orderBy.Transformations = new List<ITransformation>
            {
                new TintTransformation {HexColor = color,EnableSolidColor = true}
            };

            down.Transformations = new List<ITransformation>
            {
                new TintTransformation {HexColor = color,EnableSolidColor = true}
            };
        }

    }
}
