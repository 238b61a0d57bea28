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
								// Same command assigned again raises no change notification.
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

								// Each tap builds a fresh MainTabletPageModel and passes it a new,
								// separate Orden.
								FavoriteCommand = new Command (() => {
										var m = new MainTabletPageModel();
										m.FavoriteCommand?.Execute(new ModelView.Orden());
								});
				}
		}
}
