/*
 * Code-behind for a reusable Xamarin.Forms view whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginBusinessView : Xamarin.Forms.ContentView
    {
        public LoginBusinessView()
        {
            // Builds the controls declared in the paired XAML.
            InitializeComponent();
        }
    }
}
