/*
 * Holds a display string given at construction and makes the view its own binding context, so
 * bindings can read the read-only Display property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BindingPinView : StackLayout
    {
        string _display;

        public string Display { get { return _display; } }

        public BindingPinView(string display)
        {
            try
            {
                InitializeComponent();
                _display = display;
            }
            finally
            {
                // Runs even if InitializeComponent throws, though the exception still propagates;
                // set after _display so bindings first see the supplied value.
                BindingContext = this;
            }
            
        }
    }
}
