/*
 * Top bar for tablets: builds the XAML view, tints the menu and cart images with the app color
 * from resources, and clears the search entry when its tap handler runs.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainBarTablet : ContentView
    {
        public MainBarTablet()
        {
            InitializeComponent();

            // The color string comes from the application resources, so both icons follow the app
            // theme without hardcoding a value.
            string colorHex = Application.Current.Resources["StringAppColor"].ToString();

            this.menu.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation { HexColor = colorHex, EnableSolidColor = true }
            };

            // Each image gets its own transformation list rather than sharing one instance.
            this.my_cart.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation { HexColor = colorHex, EnableSolidColor = true }
            };
        }

        void TapEraseEntry(object sender, EventArgs e)
        {
            // Sets an empty string rather than null.
            this.Buscar.Text = "";
        }
    }
}
