/*
 * Sets up the wish-list page: the constructor builds the view, hides the navigation bar and
 * registers both lists in a new name scope for lookup by name. A tap handler clears the tablet
 * search field, and two nested template classes each return a cell wrapping a tile built for this
 * page.
 */
using System;
using Renmetor.Pages.ContentViews.Tablet;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Renmetor.Pages.Ecommerce
{
	public partial class WishListPage : ContentPage
	{
		public WishListPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);

			// The page model looks the lists up by name.
			var names = new NameScope();
			NameScope.SetNameScope(this, names);
			((INameScope)names).RegisterName("wishList", wishList);
			((INameScope)names).RegisterName("wishListTable", wishListTable);
		}

		void TapEraseEntry(object sender, EventArgs e)
		{
			BuscarTablet.Text = "";
		}

		private sealed class WishListItemTemplate
		{
			internal object[] parentValues;
			internal WishListPage root;

			internal object LoadDataTemplate()
			{
				// Each call builds a new cell and tile, so rows share no view instances.
				return new ViewCell { View = ProductTile.Create(root) };
			}
		}

		private sealed class WishListTabletItemTemplate
		{
			internal object[] parentValues;
			internal WishListPage root;

			internal object LoadDataTemplate()
			{
				// Builds the same cell as the phone template.
				return new ViewCell { View = ProductTile.Create(root) };
			}
		}
	}
}
