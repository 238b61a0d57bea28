/*
 * Builds the ViewLargeEcommerce content view from its XAML layout, which is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewLargeEcommerce : ContentView
    {
        public ViewLargeEcommerce()
        {
            // Creates the XAML-declared elements, so any code that uses them must come after this
            // call.
            InitializeComponent();
        }
    }
}
