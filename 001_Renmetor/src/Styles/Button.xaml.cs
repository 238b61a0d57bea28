using Xamarin.Forms.Xaml;

namespace Renmetor.Styles
{
	[XamlFilePath("Styles/Button.xaml")]
	public partial class Button : global::Xamarin.Forms.ResourceDictionary
	{
		public Button()
		{
			InitializeComponent();
		}
	}
}
