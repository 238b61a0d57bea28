/*
 * Code-behind for a Xamarin.Forms order-editing page that hides the navigation bar and tints the
 * cart image with the app colour resource. It gives the EditOrderPageModel in BindingContext the
 * product list view from the medium layout. When that layout becomes visible, it re-links the list
 * and replays any pending text or category search.
 */
using FFImageLoading.Transformations;
using Renmetor.PageModels.Ecommerce;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Ecommerce
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditOrderPage : ContentPage
	{
        public EditOrderPage ()
		{
			InitializeComponent ();

            NavigationPage.SetHasNavigationBar(this, false);
            this.BackgroundColor = Color.White;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var itemColor = Application.Current.Resources["StringAppColor"].ToString();
            // EnableSolidColor fills the image with the single hex colour read from the
            // StringAppColor resource.
            my_cart.Transformations = new List<FFImageLoading.Work.ITransformation>() { new TintTransformation() { HexColor = itemColor, EnableSolidColor = true } };

            var pageModel = (EditOrderPageModel)BindingContext;

            pageModel.listViewProduct = new ListView();

            // Outside the medium layout, the model keeps a new ListView that is not attached to
            // the page.
            if (pageModel.IsMedium)
            {
                pageModel.listViewProduct = viewMedium.listProduct;
                pageModel.listViewProduct.IsPullToRefreshEnabled = false;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Forces a full garbage collection every time the page leaves the screen.
            GC.Collect();
        }

        private void viewMedium_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs only when IsVisible changes to true.
            if(e.PropertyName == "IsVisible" && ((ContentViews.ViewMediumEcommerce)sender).IsVisible)
            {
                var viewModel = (EditOrderPageModel)BindingContext;

                if (viewModel != null)
                {
                    viewModel.listViewProduct = new ListView();

                    viewModel.listViewProduct = viewMedium.listProduct;

                    if (!String.IsNullOrEmpty(viewModel.SearchText))
                    {
                        viewModel.SearchCommand.Execute(null);
                    }

                    // Clearing genCategory after one run stops later visibility changes from
                    // repeating the category search.
                    if(viewModel.genCategory != null)
                    {
                        viewModel.SearchCategory.Execute(null);
                        viewModel.genCategory = null;
                    }
                }
            }
        }
    }
}
