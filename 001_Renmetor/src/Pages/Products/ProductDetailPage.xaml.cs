/*
 * Code-behind for a product detail page that hides the navigation bar and gives its carousel a
 * template of aspect-fit cached images, each bound to its item's source and opening full screen on
 * tap.
 */
namespace Renmetor.Pages.Products
{
    using FFImageLoading;
    using FFImageLoading.Transformations;
    using FFImageLoading.Svg.Forms;
    using FFImageLoading.Forms;
    using FreshMvvm;
    using MvvmHelpers;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Renmetor.Language;
    using Renmetor.Services;
    using Renmetor.PageModels.Products;
    using Renmetor.Controls;

    /// <summary>
    /// Product detail page.
    /// </summary>
    public partial class ProductDetailPage : ContentPage
    {
        public ProductDetailPage()
        {
            // Must run first, because it assigns the carousel field used below.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            carousel.ItemTemplate = ProductImageTemplate();
        }

        DataTemplate ProductImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFit
                };
                // The path is the lowercase "source" on each carousel item.
                image.SetBinding(CachedImage.SourceProperty, "source");

                var tap = new TapGestureRecognizer();
                // An image's BindingContext is its carousel item, so the command is taken from
                // ProductDetail's BindingContext.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.FullScreenCommand", source: ProductDetail));
                image.GestureRecognizers.Add(tap);

                return image;
            });
        }
    }
}
