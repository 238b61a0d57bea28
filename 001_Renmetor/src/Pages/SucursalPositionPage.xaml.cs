/*
 * Sets up a white page without a navigation bar whose two list views, ListViewAndroid and
 * ListViewIos, clear each selection as soon as it is made.
 */
using FFImageLoading.Forms;
using Renmetor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Renmetor.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SucursalPositionPage: ContentPage
	{
        public SucursalPositionPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this,false);
            BackgroundColor = Color.White;
            // Clearing the selection stops rows from staying highlighted and lets a tap on the
            // same row raise ItemSelected again. The reset itself raises one more event with a
            // null item.
            ListViewAndroid.ItemSelected += (sender, e) =>
			{
				((ListView)sender).SelectedItem = null;
			}; 
             ListViewIos.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
		}
	}
}
