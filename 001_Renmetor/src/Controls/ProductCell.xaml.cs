/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq.Expressions;

namespace Renmetor.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCell : ContentView
    {
        public ProductCell()
        {
            // Builds the children declared in XAML; named elements are unset before this runs.
            InitializeComponent();
        }
    }
}
