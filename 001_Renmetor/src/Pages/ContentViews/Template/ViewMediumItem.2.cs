using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Template
{
	[XamlFilePath ("Pages/ContentViews/Template/ViewMediumItem.xaml")]
	public partial class ViewMediumItem : ContentView
	{
		public static readonly BindableProperty ParentContextProperty = BindableProperty.Create ("ParentContext", typeof (object), typeof (ViewMediumItem), null, BindingMode.OneWay, null, OnParentContextPropertyChanged, null, null, null);

		void __InitComponentRuntime ()
		{
			this.LoadFromXaml (typeof(ViewMediumItem));
			ViewMediumPage = this.FindByName<ContentView> ("ViewMediumPage");
			Buscar = this.FindByName<Renmetor.Controls.CustomEntry> ("Buscar");
			viewMediumList = this.FindByName<ListView> ("viewMediumList");
		}
	}
}
