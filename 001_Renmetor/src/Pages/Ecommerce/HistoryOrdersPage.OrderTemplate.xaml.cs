/*
 * Builds, in code, the list cell that shows one past order: a ViewCell wrapping a rounded,
 * shadowless Frame that holds a two-by-two Grid. The order number and payment type sit on the
 * left, and the currency with the formatted total sits at the top right above the creation date.
 * These texts, plus the colors and font sizes, are bound to properties of the cell's binding
 * context. LoadDataTemplate builds the cell and calls FindResource to fetch the payment-type
 * converter, which looks in the page set in root first and then in the application.
 */
using Xamarin.Forms;

namespace Renmetor.Pages.Ecommerce
{	
	public partial class HistoryOrdersPage : ContentPage
	{	
		class OrderCellTemplate {
			internal object[] parentValues;
			internal HistoryOrdersPage root;
			public OrderCellTemplate() {
			}

			static readonly Color LabelGray = Color.FromRgb (183, 198, 206);
			static readonly Color AmountBlue = Color.FromRgb (4, 186, 231);

			/// <summary>
			/// Other platforms get null, so the amount labels keep the default font there.
			/// </summary>
			static string BoldFontFamily () {
				if (Device.RuntimePlatform == Device.iOS)
					return "SF-Pro-Display-Bold";
				if (Device.RuntimePlatform == Device.Android)
					return "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";
				return null;
			}

			/// <summary>
			/// Page resources take precedence over application resources. When neither has the key,
			/// this returns null, so the payment-type binding gets no converter and shows the raw
			/// value.
			/// </summary>
			object FindResource (string key) {
				object value;
				if (root != null && root.Resources != null && root.Resources.TryGetValue (key, out value))
					return value;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
					return value;
				return null;
			}

			internal object LoadDataTemplate() {
				var frame = new Frame ();
				Grid.SetRow (frame, 0);
				Grid.SetColumn (frame, 0);
				frame.HasShadow = false;
				frame.CornerRadius = 20f;
				// The border color is bound rather than fixed, so each order item supplies its
				// own.
				frame.SetBinding (Frame.BorderColorProperty, "colorBorder");
				frame.Margin = new Thickness (10);
				frame.Padding = new Thickness (30);

				var grid = new Grid ();
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				// Two equal star columns split the width evenly between the left and right blocks.
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.5, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.5, GridUnitType.Star) });

				var orderStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Spacing = 0
				};
				Grid.SetRow (orderStack, 0);
				Grid.SetColumn (orderStack, 0);

				var orderCaption = new Label { Text = "Orden", TextColor = LabelGray };
				orderCaption.SetBinding (Label.FontSizeProperty, "BodySize");
				orderStack.Children.Add (orderCaption);

				var orderNumber = new Label { FontAttributes = FontAttributes.Bold };
				// If orderNumber is 1234, this shows ": 1234". With zero spacing it follows the
				// caption directly, reading "Orden: 1234".
				orderNumber.SetBinding (Label.TextProperty, new Binding ("orderNumber", stringFormat: ": {0}"));
				orderNumber.SetBinding (Label.FontSizeProperty, "BodySize");
				orderNumber.SetBinding (Label.TextColorProperty, "colorTitle");
				orderStack.Children.Add (orderNumber);
				grid.Children.Add (orderStack);

				var paymentStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Spacing = 0
				};
				Grid.SetRow (paymentStack, 1);
				Grid.SetColumn (paymentStack, 0);

				var paymentType = new Label { FontAttributes = FontAttributes.Bold };
				paymentType.SetBinding (Label.TextProperty, new Binding ("paymentType", converter: FindResource ("TraslateTextBinding") as IValueConverter));
				paymentType.SetBinding (Label.TextColorProperty, "colorTitle");
				paymentType.SetBinding (Label.FontSizeProperty, "BodySize");
				paymentStack.Children.Add (paymentType);
				grid.Children.Add (paymentStack);

				var amountStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.End
				};
				Grid.SetRow (amountStack, 0);
				Grid.SetColumn (amountStack, 1);

				var currency = new Label {
					TextColor = AmountBlue,
					FontAttributes = FontAttributes.Bold,
					FontFamily = BoldFontFamily ()
				};
				currency.SetBinding (Label.TextProperty, "currency");
				currency.SetBinding (Label.FontSizeProperty, "SubTitleSize");
				amountStack.Children.Add (currency);

				var totalAmount = new Label {
					TextColor = AmountBlue,
					FontAttributes = FontAttributes.Bold,
					FontFamily = BoldFontFamily ()
				};
				// The "#,0.00" format groups thousands and forces two decimals, so 1234.5 shows as
				// 1,234.50, with separators depending on the current culture.
				totalAmount.SetBinding (Label.TextProperty, new Binding ("totalAmount", stringFormat: "{0:#,0.00}"));
				totalAmount.SetBinding (Label.FontSizeProperty, "SubTitleSize");
				amountStack.Children.Add (totalAmount);
				grid.Children.Add (amountStack);

				var creationDate = new Label {
					HorizontalOptions = LayoutOptions.End,
					FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label)),
					TextColor = LabelGray
				};
				// The date uses a fixed small named size, unlike the other labels, which bind
				// their size.
				creationDate.SetBinding (Label.TextProperty, "FechaCreacion");
				Grid.SetRow (creationDate, 1);
				Grid.SetColumn (creationDate, 1);
				grid.Children.Add (creationDate);

				frame.Content = grid;

				// The frame is wrapped in a ViewCell so the result can serve as a list cell.
				var cell = new ViewCell ();
				cell.View = frame;
				return cell;
			}
		}
	}
}
