/*
 * Builds the list-cell template that shows a saved address as a rounded, bordered card, with a
 * bold name above one tail-truncated address line. Each cell binds to its item's name,
 * addressLine, colorTitle and colorBorder values. The title style comes from FindStyle, which
 * checks page resources before application resources.
 */
using Xamarin.Forms;

namespace Renmetor.Pages.Ecommerce
{
	public partial class FavoriteDirectionsPage : ContentPage
	{
		private DataTemplate CreateAddressTemplate ()
		{
			return new DataTemplate (() => {
				var nameLabel = new Label {
					FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label))
				};
				nameLabel.SetBinding (Label.TextProperty, "name");
				nameLabel.SetBinding (Label.TextColorProperty, "colorTitle");
				// If no lblBold style is found, FindStyle returns null and the label keeps only
				// the medium size set above.
				nameLabel.Style = FindStyle ("lblBold");

				var nameLayout = new StackLayout {
					Orientation = StackOrientation.Horizontal
				};
				Grid.SetRow (nameLayout, 0);
				nameLayout.Children.Add (nameLabel);

				var addressLabel = new Label {
					FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label)),
					LineBreakMode = LineBreakMode.TailTruncation
				};
				addressLabel.SetBinding (Label.TextProperty, "addressLine");

				var addressLayout = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow (addressLayout, 1);
				addressLayout.Children.Add (addressLabel);

				var grid = new Grid ();
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				grid.Children.Add (nameLayout);
				grid.Children.Add (addressLayout);

				var frame = new Frame {
					HasShadow = false,
					CornerRadius = 20f,
					Padding = new Thickness (10),
					Margin = new Thickness (10),
					Content = grid
				};
				Grid.SetRow (frame, 0);
				Grid.SetColumn (frame, 0);
				frame.SetBinding (Frame.BorderColorProperty, "colorBorder");

				return new ViewCell { View = frame };
			});
		}

		private Style FindStyle (string key)
		{
			object value;
			// A key found on the page ends the search; if its value is not a Style, null is
			// returned without checking the application.
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value as Style;
			return null;
		}
	}
}
