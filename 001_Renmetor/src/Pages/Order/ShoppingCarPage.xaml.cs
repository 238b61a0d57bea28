/*
 * Code-behind for a cart page whose binding context must be a ShoppingCarPageModel. Each time the
 * page appears, it gives the model the product list from the medium layout that matches the device
 * idiom, and tints the cart icon with the app color. The back button is routed to the model's exit
 * command.
 */
using Renmetor.Controls;
using Renmetor.PageModels.Order;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Work;
using Renmetor.Pages.ContentViews;
using Renmetor.Pages.ContentViews.Tablet;

namespace Renmetor.Pages.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingCarPage : ContentPage
    {
        public ShoppingCarPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The cast throws if BindingContext is not a ShoppingCarPageModel.
            var modelComplete = ((ShoppingCarPageModel)this.BindingContext);

            // A fresh, unattached ListView is assigned first, so the model keeps no earlier list
            // when IsMedium is false.
            modelComplete.listViewProduct = new ListView();
            
            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet)
            {
                if (modelComplete.IsMedium)
                {
                    modelComplete.listViewProduct = viewMedium2.listProduct;
                    modelComplete.listViewProduct.IsPullToRefreshEnabled = false;
                }
            }
            else
            {
                if (modelComplete.IsMedium)
                {
                    modelComplete.listViewProduct = viewMedium.listProduct;
                    modelComplete.listViewProduct.IsPullToRefreshEnabled = false;
                }
            }
            // The resource's string form is used as the hex tint color.
            var HexColor = Application.Current.Resources["StringAppColor"].ToString();
            my_cart.Transformations = new List<ITransformation> { new TintTransformation { HexColor = HexColor, EnableSolidColor = true } };

        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                var modelComplete = ((ShoppingCarPageModel)this.BindingContext);
                if (modelComplete.ExitPhoneCommand.CanExecute(null))
                {
                    modelComplete.ExitPhoneCommand.Execute(null);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                // If the command throws, default back navigation runs instead.
                return base.OnBackButtonPressed();
            }



            // Returning true swallows the back press, even when CanExecute returned false.
            return true;
        }
    }
}
