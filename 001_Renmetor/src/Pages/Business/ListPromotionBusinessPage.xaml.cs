/*
 * Sets up a page with no navigation bar, whose promotion list never keeps a selection and whose
 * back image is tinted with the app color.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using FFImageLoading.Work;
using FFImageLoading.Transformations;
using Xamarin.Essentials;

namespace Renmetor.Pages.Business
{
	public partial class ListPromotionBusinessPage : ContentPage
	{
		public ListPromotionBusinessPage ()
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);
            // Clearing the selection leaves no row highlighted; the null assignment raises
            // ItemSelected again, which just sets null again.
            this.listPromotions.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
            // The resource is read as text and used as the tint's hex color.
            string color = Application.Current.Resources["StringAppColor"].ToString();
            this.back.Transformations = new List<ITransformation>{ 
                new TintTransformation{ HexColor = color, EnableSolidColor = true }
            };
		}
	}
}
