using FFImageLoading.Forms;
using Renmetor.CrossFuntions;
using Renmetor.Helpers;
using Renmetor.Models.Objects;
using Renmetor.Pages.Pages;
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
                image.SetBinding(CachedImage.SourceProperty, ".");
                return image;
            });
        }
    }
}
