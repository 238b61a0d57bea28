/*
 * Loads this view's XAML and supplies a template that shows each bound item as a cached image
 * stretched to fill its space.
 */
using FFImageLoading.Forms;
using Renmetor.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMainEcommerce : ContentView
    {
        public ViewMainEcommerce()
        {
            

            InitializeComponent();
        }

        private DataTemplate CreateImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage { Aspect = Aspect.Fill };
                // The "." path binds to the item itself, not one of its properties, so the item
                // becomes the image source.
                image.SetBinding(CachedImage.SourceProperty, ".");
                return image;
            });
        }
    }
}
