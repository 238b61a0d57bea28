/*
 * Cell for a list that exposes a bindable favorite command; when invoked, it walks up its
 * ancestors to the first one whose BindingContext is a MainTabletPageModel and passes its own
 * BindingContext to that model's FavoriteCommand.
 */
using System;
using Renmetor.Helpers;
using Renmetor.PageModels.Tablet;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Template
{
		[XamlCompilation (XamlCompilationOptions.Compile)]
		public partial class CardTemplateList : ViewCell
		{
				Command favoriteCommand;
				public Command FavoriteCommand {
						get {
								return favoriteCommand;
						}
						set {
								// Equal values return early so no PropertyChanged is raised.
								if (object.Equals (favoriteCommand, value)) {
										return;
								}

								favoriteCommand = value;
								OnPropertyChanged ("FavoriteCommand");
						}
				}

				public CardTemplateList ()
				{
						InitializeComponent ();

								// Each tap looks up the MainTabletPageModel of the list this cell
								// belongs to and passes it the cell's own Orden.
								FavoriteCommand = new Command (() => {
										var m = FindPageModel ();
										m?.FavoriteCommand?.Execute(BindingContext);
								});
				}

				MainTabletPageModel FindPageModel ()
				{
						// The search starts at Parent, so the cell's own context is skipped; with
						// no match it returns null and the tap does nothing.
						for (Element e = Parent; e != null; e = e.Parent) {
								var pm = e.BindingContext as MainTabletPageModel;
								if (pm != null) {
										return pm;
								}
						}
						return null;
				}
		}
}
