/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace Renmetor.Pages.Template
{
    public partial class WizardProductView : ContentView
    {
        public WizardProductView()
        {
            // Loads the XAML markup and creates the view's child elements.
            InitializeComponent();
        }
    }
}
