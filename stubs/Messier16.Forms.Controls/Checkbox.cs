// Stand-in for the Messier16.Forms.Controls NuGet package (not served here). The app imports the
// namespace in eight files and uses none of its types (its check boxes are Xamarin.Forms
// CheckBox). A `using` needs the namespace to exist, so it holds the package's Checkbox, with
// only its checked state. Nothing is drawn here.
using Xamarin.Forms;

namespace Messier16.Forms.Controls
{
    public class Checkbox : View
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay);

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
