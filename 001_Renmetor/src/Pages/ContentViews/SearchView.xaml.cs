/*
 * Code-behind for a content view whose layout lives in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Renmetor.Controls;
using Renmetor.Language;

namespace Renmetor.Pages.ContentViews
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SearchView : ContentView
    {
        public SearchView ()
        {
            // Builds the XAML-declared children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
