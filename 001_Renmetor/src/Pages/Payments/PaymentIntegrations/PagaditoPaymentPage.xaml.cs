/*
 * Builds the page from its compiled XAML, hides the navigation bar and sets a white background.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Payments.PaymentIntegrations
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PagaditoPaymentPage : ContentPage
	{
		public PagaditoPaymentPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			// Set after InitializeComponent, so white replaces any background the XAML sets.
			BackgroundColor = Color.White;
		}
	}
}
