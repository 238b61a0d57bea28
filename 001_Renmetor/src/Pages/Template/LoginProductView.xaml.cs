/*
 * Xamarin.Forms content view whose layout is defined only by its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginProductView : ContentView
    {
        public LoginProductView()
        {
            // Loads the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
