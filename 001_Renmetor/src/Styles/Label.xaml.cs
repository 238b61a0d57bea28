/*
 * Resource dictionary whose entries come from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace Renmetor.Styles {
	public partial class Label : global::Xamarin.Forms.ResourceDictionary {
		public Label ()
		{
			// Loads the XAML-declared resources into this dictionary.
			InitializeComponent ();
		}
	}
}
