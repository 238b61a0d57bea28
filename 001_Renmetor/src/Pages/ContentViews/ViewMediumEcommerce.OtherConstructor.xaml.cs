/*
 * Gives the compiled-XAML content view a parameterless constructor that loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMediumEcommerce : ContentView
    {
        public ViewMediumEcommerce()
        {
            // Builds the elements declared in the XAML; named fields stay null until this runs.
            InitializeComponent();
        }
    }
}
