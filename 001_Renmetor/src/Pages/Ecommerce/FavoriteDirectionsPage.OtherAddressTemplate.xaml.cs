/*
 * Builds in code the list cell for one saved address: a ViewCell wrapping a rounded, shadowless
 * Frame whose Grid shows a bold name row above an address row. Texts, the border color, the title
 * color and both font sizes are bound by property name to the cell's binding context. Each call
 * creates a new, unshared tree of views.
 */
using Xamarin.Forms;
namespace Renmetor.Pages.Ecommerce
{
	public partial class FavoriteDirectionsPage : ContentPage
	{
		private sealed partial class ce
		{
			internal object LoadDataTemplate ()
			{
				Grid grid = new Grid ();
				Frame frame = new Frame ();
				StackLayout stackLayout = new StackLayout ();
				Label label = new Label ();
				StackLayout stackLayout2 = new StackLayout ();
				Label label2 = new Label ();
				ViewCell viewCell = new ViewCell ();
				frame.SetValue (Grid.RowProperty, 0);
				frame.SetValue (Grid.ColumnProperty, 0);
				frame.SetValue (Frame.HasShadowProperty, false);
				frame.SetValue (Frame.CornerRadiusProperty, 20f);
				frame.SetBinding (Frame.BorderColorProperty, "colorBorder");
				// The fixed 90-unit height plus the 23-unit bottom margin keeps cells the same
				// size and spaced apart.
				frame.SetValue (VisualElement.HeightRequestProperty, 90.0);
				frame.SetValue (View.MarginProperty, new Thickness (0.0, 0.0, 0.0, 23.0));
				grid.SetValue (View.MarginProperty, new Thickness (22.0));
				// Auto rows size to their content, so the layout height comes from the labels.
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				stackLayout.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
				stackLayout.SetValue (Grid.RowProperty, 0);
				label.SetBinding (Label.TextProperty, "name");
				label.SetBinding (Label.TextColorProperty, "colorTitle");
				// A dynamic resource restyles the label if the resource changes later. The font
				// size set locally on the next lines overrides the style's setters.
				label.SetDynamicResource (VisualElement.StyleProperty, "lblMediumSubtitle");
				label.SetBinding (Label.FontSizeProperty, "SubTitleSize");
				label.SetValue (Label.FontAttributesProperty, FontAttributes.Bold);
				stackLayout.Children.Add (label);
				grid.Children.Add (stackLayout);
				stackLayout2.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
				stackLayout2.SetValue (Grid.RowProperty, 1);
				stackLayout2.SetValue (View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				label2.SetBinding (Label.TextProperty, "addressLine");
				label2.SetDynamicResource (VisualElement.StyleProperty, "lblLight");
				label2.SetBinding (Label.FontSizeProperty, "SmallSize");
				label2.SetValue (Label.TextColorProperty, Color.Black);
				// Long addresses stay on one line and are cut off at the end.
				label2.SetValue (Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
				stackLayout2.Children.Add (label2);
				grid.Children.Add (stackLayout2);
				frame.SetValue (ContentView.ContentProperty, grid);
				viewCell.View = frame;
				return viewCell;
			}
		}
	}
}
