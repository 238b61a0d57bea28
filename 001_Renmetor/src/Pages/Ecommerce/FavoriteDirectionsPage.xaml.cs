/*
 * Sets up a white screen with no navigation bar, where several phone and tablet icon images are
 * tinted with the app's color resource. Two address lists, one for phone and one for tablet, share
 * a single item template and clear their selection after each tap. A tap handler empties the
 * search entry.
 */
using FFImageLoading.Svg.Forms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Ecommerce
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FavoriteDirectionsPage : ContentPage
	{
		public FavoriteDirectionsPage ()
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar (this, false);
			this.BackgroundColor = Color.White;

			// The app color is read from the application resource dictionary as a string and used
			// as a hex value, so the resource must exist and format as a hex color.
			var color = Application.Current.Resources ["StringAppColor"].ToString ();
			// Each image gets its own transformation list, and EnableSolidColor makes the tint
			// replace every opaque pixel's color.
			back.Transformations = new List<FFImageLoading.Work.ITransformation> {

				new FFImageLoading.Transformations.TintTransformation{ HexColor = color , EnableSolidColor= true}

			};
			backTablet.Transformations = new List<FFImageLoading.Work.ITransformation> {

				new FFImageLoading.Transformations.TintTransformation{ HexColor = color , EnableSolidColor= true}

			};
			search.Transformations = new List<FFImageLoading.Work.ITransformation> {

				new FFImageLoading.Transformations.TintTransformation{ HexColor = color , EnableSolidColor= true}

			};
			down.Transformations = new List<FFImageLoading.Work.ITransformation> {

				new FFImageLoading.Transformations.TintTransformation{ HexColor = color , EnableSolidColor= true}

			};
			downTablet.Transformations = new List<FFImageLoading.Work.ITransformation> {

				new FFImageLoading.Transformations.TintTransformation{ HexColor = color , EnableSolidColor= true}

			};
			editar.Transformations = new List<FFImageLoading.Work.ITransformation> {

				new FFImageLoading.Transformations.TintTransformation{ HexColor = color , EnableSolidColor= true}

			};
			borrrar.Transformations = new List<FFImageLoading.Work.ITransformation> {

				new FFImageLoading.Transformations.TintTransformation{ HexColor = color , EnableSolidColor= true}

			};


			// The chained assignment builds the template once and gives both lists the same
			// instance.
			AddressLineList.ItemTemplate = AddressLineListTablet.ItemTemplate = CreateAddressTemplate ();

			// Resetting SelectedItem to null removes the row highlight and lets a second tap on
			// the same row fire ItemSelected again.
			AddressLineList.ItemSelected += (sender, e) => {
				((ListView)sender).SelectedItem = null;
			};


			AddressLineListTablet.ItemSelected += (sender, e) => {
				((ListView)sender).SelectedItem = null;
			};

		}
		void TapEraseEntry(object sender, EventArgs e)
		{
			// Sets empty text, not null, so the entry stays bound to a string.
			Buscar.Text = "";
		}
	}
}
