/*
 * Code-behind for a XAML-defined content view that adds no behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OneTitle : ContentView
    {
        public OneTitle()
        {
            // Builds the child elements declared in the view's XAML, which is compiled at build
            // time.
            InitializeComponent();
        }
    }
}
