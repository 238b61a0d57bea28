/*
 * Code-behind for a tablet checkout page. The constructor hides the navigation bar and tints six
 * images with the app colour. Entries do not take typing: focusing one hands control to the page
 * model's picker command instead. The hardware back button leaves the page only while the page
 * model's status is 1.
 */
using System;
using System.Collections.Generic;
using Plugin.Permissions;

using System.Windows.Input;

using Xamarin.Forms;

using Renmetor.PageModels;


using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms.GoogleMaps;

using FFImageLoading.Forms;
using CarouselView.FormsPlugin.Abstractions;

using Xamarin.Auth;
using Xamarin.Essentials;

using System.Net.Http;


using Humanizer;
using Renmetor.PageModels.Tablet;

namespace Renmetor.Pages.Tablet
{
    public partial class CheckoutCatalogoPage : ContentPage
    {
        public CheckoutCatalogoPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);


            // The tint colour comes from the application resource dictionary, so every icon below
            // follows the same app-wide colour string.
            var hex = Application.Current.Resources["StringAppColor"].ToString();

            // EnableSolidColor fills the image's visible pixels with the tint, so each icon
            // renders as a flat shape in the app colour.
            back.Transformations = new List<FFImageLoading.Work.ITransformation>() {
                new FFImageLoading.Transformations.TintTransformation {HexColor = hex, EnableSolidColor = true }
            };

            my_cart.Transformations = new List<FFImageLoading.Work.ITransformation>() {
                new FFImageLoading.Transformations.TintTransformation {HexColor = hex, EnableSolidColor = true }
            };

            branch.Transformations = new List<FFImageLoading.Work.ITransformation>() {
                new FFImageLoading.Transformations.TintTransformation {HexColor = hex, EnableSolidColor = true }
            };

            branch_arrow.Transformations = new List<FFImageLoading.Work.ITransformation>() {
                new FFImageLoading.Transformations.TintTransformation {HexColor = hex, EnableSolidColor = true }
            };

            addressIcon.Transformations = new List<FFImageLoading.Work.ITransformation>() {
                new FFImageLoading.Transformations.TintTransformation {HexColor = hex, EnableSolidColor = true }
            };

            address_down.Transformations = new List<FFImageLoading.Work.ITransformation>() {
                new FFImageLoading.Transformations.TintTransformation {HexColor = hex, EnableSolidColor = true }
            };

        }

        void Entry_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            CheckoutCatalogoPageModel pageModel = (CheckoutCatalogoPageModel)BindingContext;

            Entry entry = (Entry)sender;
            // Dropping focus at once keeps the entry from being edited, so it behaves like a
            // button. Its ClassId is passed as the command parameter, and the null-conditional
            // skips the call when no command is set.
            entry.Unfocus();

            pageModel.ValitePickerCommand?.Execute(entry.ClassId);
        }

        protected override bool OnBackButtonPressed()
        {
            // The base result is discarded, so the return value below alone decides the outcome.
            base.OnBackButtonPressed();

            CheckoutCatalogoPageModel pageModel = (CheckoutCatalogoPageModel)BindingContext;

            // Returning false lets the default back navigation run. Any other status returns true,
            // which marks the press as handled and keeps the page open.
            if (pageModel.status == 1){
                return false;
            }

            return true;
        }
    }
}
