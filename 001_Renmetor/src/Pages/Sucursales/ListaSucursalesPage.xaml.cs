/*
 * Builds a branch-list page with no navigation bar. It tints four icon images with the app's
 * color, keeps list rows from staying selected, and clears the search entry when asked.
 */
using System;
using Xamarin.Forms;
using Humanizer;
using Renmetor.Behaviors;
using Renmetor.Language;
using Renmetor.Controls;
using Plugin.Settings;
using System.Collections.Generic;
using FFImageLoading.Forms;

namespace Renmetor.Pages.Sucursales
{
    public partial class ListaSucursalesPage : ContentPage
    {
        public ListaSucursalesPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // The color is read once from the app resources as a hex string. It is given to every
            // icon's tint with solid color on, so each icon takes the app color in place of its
            // own colors.
            var hexColor = App.Current.Resources["StringAppColor"].ToString();
            ((CachedImage)back).Transformations = new List<FFImageLoading.Work.ITransformation> { new FFImageLoading.Transformations.TintTransformation { HexColor = hexColor, EnableSolidColor = true } };
            ((CachedImage)search).Transformations = new List<FFImageLoading.Work.ITransformation> { new FFImageLoading.Transformations.TintTransformation { HexColor = hexColor, EnableSolidColor = true } };
            ((CachedImage)down).Transformations = new List<FFImageLoading.Work.ITransformation> { new FFImageLoading.Transformations.TintTransformation { HexColor = hexColor, EnableSolidColor = true } };
            ((CachedImage)downTablet).Transformations = new List<FFImageLoading.Work.ITransformation> { new FFImageLoading.Transformations.TintTransformation { HexColor = hexColor, EnableSolidColor = true } };
            // Clearing the selection right away removes the row highlight, so the same row can be
            // picked again.
            ListaSucursales.ItemSelected += (sender, e) => ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Empties the search entry so a new search can start from scratch.
        /// </summary>
        void TapEraseEntry(object sender, EventArgs e)
        {
            Buscar.Text = "";
        }
    }
}
