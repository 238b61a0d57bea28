/*
 * Builds the page's XAML-defined controls, then binds them to a new view model.
 */
using CarouselView.FormsPlugin.Abstractions;
using Renmetor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Ecommerce
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteDirectionsPage : ContentPage
    {
        public FavoriteDirectionsPage()
        {
            InitializeComponent();
			// Each page instance creates its own view model, so no state is shared between pages.
			var vm = new FavoriteDirectionViewModel();
            BindingContext =vm;
        }

	}
}
