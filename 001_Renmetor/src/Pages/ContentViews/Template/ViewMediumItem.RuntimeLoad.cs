/*
 * Loads this view's XAML at runtime, then looks up three named elements and stores them in fields
 * for the code-behind.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Template
{
	public partial class ViewMediumItem : ContentView
	{
		void __InitComponentRuntime ()
		{
			this.LoadFromXaml (typeof(ViewMediumItem));
			// These lookups must follow LoadFromXaml, because the named elements exist only after
			// the markup has been loaded.
			ViewMediumPage = this.FindByName<ContentView> ("ViewMediumPage");
			Buscar = this.FindByName<Renmetor.Controls.CustomEntry> ("Buscar");
			viewMediumList = this.FindByName<ListView> ("viewMediumList");
		}
	}
}
