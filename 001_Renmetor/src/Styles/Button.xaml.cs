/*
 * Resource dictionary whose entries are loaded from its XAML when constructed.
 */
using Xamarin.Forms.Xaml;

namespace Renmetor.Styles
{
	public partial class Button : global::Xamarin.Forms.ResourceDictionary
	{
		public Button()
		{
			InitializeComponent();
		}
	}
}
