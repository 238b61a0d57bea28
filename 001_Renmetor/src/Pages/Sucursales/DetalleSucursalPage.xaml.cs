/*
 * Builds a page with its navigation bar hidden and tints both back images, back and backTablet,
 * solid in the app color read from the application resources.
 */
using System.Collections.Generic;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Sucursales
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetalleSucursalPage : ContentPage
	{

		public DetalleSucursalPage()
		{
            
			// This call must come first, since it creates the back and backTablet elements that
			// the lines below set.
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			// The StringAppColor resource's string value serves as the hex tint for both images.
			string color = Application.Current.Resources["StringAppColor"].ToString();
			back.Transformations = new List<ITransformation>
			{
				new TintTransformation
				{
					HexColor = color,
					EnableSolidColor = true
				}
			};
            backTablet.Transformations = new List<ITransformation>
            {
                new TintTransformation
                {
                    HexColor = color,
                    EnableSolidColor = true
                }
            };
		}
	}
}
