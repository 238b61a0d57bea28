/*
 * Xamarin.Forms content view whose layout is declared in its paired XAML.
 */
using Xamarin.Forms;

namespace Renmetor.Pages.ContentViews
{
    public partial class CheckOutBarButton  : ContentView
    {
        public CheckOutBarButton()
        {
            // Builds the XAML-declared children; named elements exist only after this.
            InitializeComponent();
        }
    }
}
