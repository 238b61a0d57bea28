/*
 * Code-behind for a XAML-compiled content view that builds its markup when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductView : ContentView
    {
        public ProductView()
        {
            // Loads the XAML-declared children; skipping this leaves the view empty.
            InitializeComponent();
        }
    }
}
