/*
 * Builds the screen for picking a payment method and gives its icons the app's theme color. The
 * constructor loads the XAML, hides the navigation bar, reads one color string from the
 * application resources and tints eight icons with it: back, cash, card and datafono, plus a
 * Tablet-named copy of each. No other logic runs here.
 */
using Renmetor.Helpers;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Payments
{
	public partial class SelectPaymentTypePage : ContentPage
	{
		public SelectPaymentTypePage ()
		{
			// Must run first, because it assigns the named images used below; before it they are
			// null.
			InitializeComponent ();

			NavigationPage.SetHasNavigationBar(this, false);

			// The key must exist in the application resources when the page is built, or this line
			// throws and the page is not created.
			string color = Application.Current.Resources["StringAppColor"].ToString();

			// EnableSolidColor fills the icon's visible pixels with this one color while keeping
			// its transparency. Each image gets its own list and transformation object.
			back.Transformations = new List<FFImageLoading.Work.ITransformation>
			{
				new FFImageLoading.Transformations.TintTransformation
				{
					HexColor = color,
					EnableSolidColor = true
				}
			};

            cash.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    HexColor = color,
                    EnableSolidColor = true
                }
            };

            card.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    HexColor = color,
                    EnableSolidColor = true
                }
            };

            datafono.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    HexColor = color,
                    EnableSolidColor = true
                }
            };

            // The Tablet-named icons get the same tint as the four above.
            backTablet.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    HexColor = color,
                    EnableSolidColor = true
                }
            };

            cashTablet.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    HexColor = color,
                    EnableSolidColor = true
                }
            };

            cardTablet.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    HexColor = color,
                    EnableSolidColor = true
                }
            };

            datafonoTablet.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    HexColor = color,
                    EnableSolidColor = true
                }
            };
        }
	}
}
