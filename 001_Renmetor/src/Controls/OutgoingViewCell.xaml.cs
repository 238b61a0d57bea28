/*
 * Code-behind for a list cell whose layout comes entirely from its XAML markup.
 */
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace Renmetor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingViewCell : Xamarin.Forms.ViewCell
	{
		public OutgoingViewCell ()
		{
			// Loads the compiled XAML, creating the cell's views.
			InitializeComponent ();
        }

    }
}
