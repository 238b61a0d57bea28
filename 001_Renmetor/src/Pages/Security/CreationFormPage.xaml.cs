/*
 * Code-behind for a form page that hides the navigation bar, tints both back images with the app's
 * color resource, passes picked dates to the page model, and prunes the navigation stack on
 * leaving when the model's isLogin is 1.
 */
using System.Collections.Generic;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Renmetor.PageModels.Security;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Security
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CreationFormPage : ContentPage
	{
		public CreationFormPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			string color = Application.Current.Resources["StringAppColor"].ToString();
			back.Transformations = new List<ITransformation>
			{
				new TintTransformation { HexColor = color, EnableSolidColor = true }
			};
			backTablet.Transformations = new List<ITransformation>
			{
				new TintTransformation { HexColor = color, EnableSolidColor = true }
			};
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			if (((CreationFormPageModel)BindingContext).isLogin == 1)
			{
				// The second index is read after the first removal shrinks the stack: with A,B,C,D
				// this removes B, then C, leaving A,D.
				Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 3]);
				Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
			}
		}
		
		void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
		{
			((CreationFormPageModel)this.BindingContext).DateSelected = e.NewDate;
		}
	}
}
