using Xamarin.Forms;

namespace Renmetor.Pages.Ecommerce
{
	public partial class WishListPage : ContentPage
	{
	}
}
