/*
 * Sets up an order-history page with phone and tablet layouts: it hides the navigation bar, tints
 * the icons with the app color, makes list taps leave no lasting selection, and empties the search
 * entry on tap.
 */
using Acr.UserDialogs;
using FFImageLoading.Transformations;
using Plugin.Messaging;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Ecommerce
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryOrdersPage : ContentPage
    {
        public HistoryOrdersPage()
        {
            // Must run first, because the named elements used below are created by the XAML load.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.BackgroundColor = Color.White;
            // The "StringAppColor" resource must exist, or the indexer throws before any icon is
            // tinted.
            string colorapple = Application.Current.Resources["StringAppColor"].ToString();
            // Each icon gets its own list, and EnableSolidColor paints the image entirely in the
            // one color.
            back.Transformations = new List<FFImageLoading.Work.ITransformation>() { new TintTransformation { HexColor = colorapple, EnableSolidColor = true } };
            search.Transformations = new List<FFImageLoading.Work.ITransformation>() { new TintTransformation { HexColor = colorapple, EnableSolidColor = true } };
            down.Transformations = new List<FFImageLoading.Work.ITransformation>() { new TintTransformation { HexColor = colorapple, EnableSolidColor = true } };
            backTablet.Transformations = new List<FFImageLoading.Work.ITransformation>() { new TintTransformation { HexColor = colorapple, EnableSolidColor = true } };
            downTablet.Transformations = new List<FFImageLoading.Work.ITransformation>() { new TintTransformation { HexColor = colorapple, EnableSolidColor = true } };

            // Clearing the selection removes the highlight, so tapping the same row again still
            // raises ItemSelected.
            listOrders.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };

            // Repeats the same reset for the tablet list, so both layouts behave alike.
            listOrdersTablet.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
        }

        void TapEraseEntry(object sender, EventArgs e)
        {
            // Sets an empty string, not null, so the entry's Text stays a string.
            Buscar.Text = "";
        }
    }
}
