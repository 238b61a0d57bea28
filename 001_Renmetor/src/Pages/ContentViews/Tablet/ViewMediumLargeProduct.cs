using System.Collections.Generic;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using FFImageLoading.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Renmetor.Pages.ContentViews.Tablet
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewMediumLargeProduct : ContentView
    {
		public ViewMediumLargeProduct()
		{
			InitializeComponent();

            string targetColor = App.Current.Resources["StringAppColor"].ToString();
            down.Transformations = new List<ITransformation>() { new TintTransformation() { HexColor = targetColor, EnableSolidColor = true } };

            listProduct.ItemSelected += (sender, e) =>
                {
                    ((ListView)sender).SelectedItem = null;
                };
		}

        public ListView listProduct { get { return viewMediumLargeList; } }
	}
}
