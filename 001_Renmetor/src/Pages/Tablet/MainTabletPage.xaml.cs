/*
 * Keeps the page model's listViewProduct pointed at the FlowListView of whichever tablet product
 * view (medium, large or detail) is active. OnAppearing picks the list from the model's IsMedium
 * and IsLarge flags. Each PropertyChanged handler re-points the list when its view becomes
 * visible, then re-runs SearchCommand and SearchCategory when search text or genCategory is set.
 * BindingContext must already be a MainTabletPageModel when OnAppearing runs, because it is cast
 * there without a null check.
 */
using Renmetor.PageModels.Tablet;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using DLToolkit.Forms.Controls;

namespace Renmetor.Pages.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainTabletPage : ContentPage
    {
        public MainTabletPage()
        {
            InitializeComponent();
            // Hides the navigation bar when this page sits inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);

            this.BackgroundColor = Color.White;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            var viewModel = (MainTabletPageModel)BindingContext;

            // This empty list is always replaced by one of the branches below.
            viewModel.listViewProduct = new FlowListView();

            // IsMedium is checked before IsLarge, so the medium view wins if both are true; if
            // neither is true, the detail view is used.
            if (viewModel.IsMedium)
            {
                viewModel.listViewProduct = viewMedium.listProduct;
            }else if (viewModel.IsLarge)
            {
                viewModel.listViewProduct = viewLarge.listProduct;
            }else
            {
                viewModel.listViewProduct = viewDetail.listProduct;
            }

            if (Device.Idiom == TargetIdiom.Phone)
            {
                // Only phones send this message, with this page as sender; tablets send nothing.
                MessagingCenter.Send(this, "allowLandScapePortrait");
            }

        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Forces a garbage collection every time the page leaves the screen.
            GC.Collect();
        }

        private void viewMedium_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Acts only when IsVisible becomes true, so hiding the view does nothing. The cast
            // assumes this handler is attached only to a ViewMediumProduct.
            if (e.PropertyName == "IsVisible" && ((Pages.ContentViews.Tablet.ViewMediumProduct)sender).IsVisible)
            {
                var viewModel = (MainTabletPageModel)BindingContext;

                // Skips all work if no page model is bound yet.
                if(viewModel != null)
                {
                    viewModel.listViewProduct = new FlowListView();
                    viewModel.listViewProduct = viewMedium.listProduct;
                    if (!string.IsNullOrEmpty(viewModel.SearchText))
                    {
                        viewModel.SearchCommand.Execute(null);
                    }
                    if (viewModel.genCategory != null)
                    {
                        viewModel.SearchCategory.Execute(null);
                    }
                }
            }
        }

        private void viewLarge_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible" && ((Pages.ContentViews.Tablet.ViewLargeProduct)sender).IsVisible)
            {
                var viewModel = (MainTabletPageModel)BindingContext;

                if (viewModel != null)
                {
                    viewModel.listViewProduct = new FlowListView();
                    viewModel.listViewProduct = viewLarge.listProduct;

                    // Only the large view does this: it moves SearchMainText into SearchText and
                    // clears it, so that text is searched once through SearchCommand.
                    if (!string.IsNullOrEmpty(viewModel.SearchMainText))
                    {
                        viewModel.SearchText = viewModel.SearchMainText;
                        viewModel.SearchMainText = "";
                    }
                    if (!string.IsNullOrEmpty(viewModel.SearchText))
                    {
                        viewModel.SearchCommand.Execute(null);
                    }
                    // The category search runs after the text search whenever genCategory is set,
                    // so both can run in one pass.
                    if (viewModel.genCategory != null)
                    {
                        viewModel.SearchCategory.Execute(null);
                    }
                }
            }
        }

        private void viewDetail_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Follows the same steps as the medium handler, but for the detail view.
            if (e.PropertyName == "IsVisible" && ((Pages.ContentViews.Tablet.ViewDetailProduct)sender).IsVisible)
            {
                var viewModel = (MainTabletPageModel)BindingContext;

                if (viewModel != null)
                {
                    viewModel.listViewProduct = new FlowListView();
                    viewModel.listViewProduct = viewDetail.listProduct;
                    if (!string.IsNullOrEmpty(viewModel.SearchText))
                    {
                        viewModel.SearchCommand.Execute(null);
                    }
                    if (viewModel.genCategory != null)
                    {
                        viewModel.SearchCategory.Execute(null);
                    }
                }
            }
        }
    }
}
