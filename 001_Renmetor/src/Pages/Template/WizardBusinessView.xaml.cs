/*
 * Xamarin.Forms content view whose layout lives in XAML, compiled at build time, with no extra
 * logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WizardBusinessView : ContentView
    {
        public WizardBusinessView()
        {
            // Builds the XAML-declared child controls; they stay unset until this call runs.
            InitializeComponent();
        }
    }
}
