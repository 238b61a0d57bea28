/*
 * Builds in code the visual tree for one product row of a list: a ViewCell holding a rounded Frame
 * whose Grid shows the name, a favourite toggle, unit price and total, promotion text, last price
 * and quantity, promotion icons, a quantity stepper and stock labels. LoadDataTemplate uses
 * parentValues to find the element named "MainEcommerce" and the style and colour resources. Item
 * values bind to the cell's own BindingContext, while commands bind through MainEcommerce's
 * BindingContext with the item as parameter. Small helpers build the repeated pieces, and
 * TargetServiceProvider gives markup extensions their target.
 */
using System;
using FFImageLoading.Forms;
using Renmetor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
	public partial class ViewDetailEcommerce : ContentView
	{
		private sealed partial class cx
		{
			/// <summary>
			/// Searched in order by FindReference and FindResource, and the first match wins; it
			/// must be set before LoadDataTemplate runs, since a foreach over null throws.
			/// </summary>
			internal object[] parentValues;
			internal ViewDetailEcommerce root;

			internal object LoadDataTemplate()
			{
				// Only iOS gets a named font; elsewhere the null FontFamily leaves the platform
				// default font in place.
				string iosFont = Device.RuntimePlatform == Device.iOS ? "SFProText-Regular" : null;
				Color grayText = Color.FromHex("#959495");
				// Looked up once and used as the explicit Source of every command binding below,
				// so commands come from the page's BindingContext rather than from the item.
				object mainEcommerce = FindReference("MainEcommerce");

				var cell = new ViewCell();
				var minusB = new CachedImage();
				var plusB = new CachedImage();

				// The cell gets its own name scope so "minusB" and "plusB" can be found by name
				// within each row; StyleId is set to the same name.
				var nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);
				((INameScope)nameScope).RegisterName("minusB", minusB);
				minusB.StyleId = "minusB";
				((INameScope)nameScope).RegisterName("plusB", plusB);
				plusB.StyleId = "plusB";

				var frame = new Frame
				{
					Margin = new Thickness(0, 10, 0, 0),
					Padding = new Thickness(10),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HasShadow = false,
					CornerRadius = 20f,
					BorderColor = Color.FromHex("#B7C6CE")
				};

				// Eight rows in all: row 0 is fixed at 40, rows 1 to 6 size to content and row 7
				// is fixed at 40; the two columns split the width evenly.
				var grid = new Grid { RowSpacing = 0 };
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
				for (int row = 0; row < 6; row++)
				{
					grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				}
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

				// Header: product name and arrow
				var headerGrid = new Grid { Margin = new Thickness(0) };
				// The header spans both columns of row 0.
				Grid.SetColumn(headerGrid, 0);
				Grid.SetColumnSpan(headerGrid, 2);
				Grid.SetRow(headerGrid, 0);
				// A 0.8/0.2 star split gives the name four fifths of the header width and the
				// arrow the rest.
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });

				var nameLabel = new Label { FontSize = 17, VerticalOptions = LayoutOptions.Center };
				Grid.SetColumn(nameLabel, 0);
				nameLabel.SetBinding(Label.TextProperty, "lbName");
				nameLabel.Style = (Style)FindResource("lblBold");
				// Unboxing a missing resource (null) into Color throws, so "AppColor" must be
				// found either in a parent or in the application resources.
				nameLabel.TextColor = (Color)FindResource("AppColor");
				headerGrid.Children.Add(nameLabel);

				var arrowImage = new CachedImage
				{
					HorizontalOptions = LayoutOptions.End,
					HeightRequest = 20,
					WidthRequest = 20,
					Margin = new Thickness(5, 5, 0, 5)
				};
				arrowImage.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("adelante"));
				Grid.SetColumn(arrowImage, 1);
				headerGrid.Children.Add(arrowImage);
				grid.Children.Add(headerGrid);

				// Favourite toggle
				var favoriteButton = new ButtonImageControl
				{
					HeightRequest = 30,
					WidthRequest = 30,
					HorizontalOptions = LayoutOptions.Start
				};
				Grid.SetColumn(favoriteButton, 0);
				Grid.SetRow(favoriteButton, 1);
				// The icon comes from the item, the command from the page context, and "." passes
				// the item itself as the command parameter.
				favoriteButton.SetBinding(CachedImage.SourceProperty, "iconWishList");
				favoriteButton.SetBinding(ButtonImageControl.EventCommandProperty, new Binding("BindingContext.FavoriteCommand", source: mainEcommerce));
				favoriteButton.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");
				grid.Children.Add(favoriteButton);

				// Unit prices
				grid.Children.Add(CreatePriceRow("isNotPromotion", new Label(), new Label(), iosFont));
				grid.Children.Add(CreatePriceRow("isBonificationPromo", new Label(), new Label(), iosFont));
				grid.Children.Add(CreatePriceRow("isDiscountPromo", new StrikethroughLabel(), new StrikethroughLabel(), iosFont));

				// Totals
				grid.Children.Add(CreateTotalLabel(new Label(), "isNotPromotion", iosFont));
				grid.Children.Add(CreateTotalLabel(new Label(), "isBonificationPromo", iosFont));
				grid.Children.Add(CreateTotalLabel(new StrikethroughLabel(), "isDiscountPromo", iosFont));

				// Promotion notes
				var promotionLabel = new Label { TextColor = Color.Red, FontSize = 12, HorizontalOptions = LayoutOptions.Start };
				Grid.SetColumn(promotionLabel, 0);
				// Row 4 holds the per-unit promotion text and row 5 the total promotion text.
				Grid.SetRow(promotionLabel, 4);
				promotionLabel.SetBinding(Label.TextProperty, "promString");
				grid.Children.Add(promotionLabel);

				var totalPromotionLabel = new Label { TextColor = Color.Red, FontSize = 12, HorizontalOptions = LayoutOptions.Start };
				Grid.SetColumn(totalPromotionLabel, 0);
				Grid.SetRow(totalPromotionLabel, 5);
				totalPromotionLabel.SetBinding(Label.TextProperty, "totalPromString");
				grid.Children.Add(totalPromotionLabel);

				// Last price
				var lastPriceStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.Start,
					Orientation = StackOrientation.Horizontal,
					Spacing = 0
				};
				Grid.SetRow(lastPriceStack, 6);
				Grid.SetColumn(lastPriceStack, 0);

				var lastPriceCaption = new Label();
				lastPriceCaption.Text = Translate("LastPrice", lastPriceCaption);
				lastPriceCaption.FontSize = 12;
				lastPriceCaption.HorizontalTextAlignment = TextAlignment.Start;
				lastPriceCaption.TextColor = grayText;
				lastPriceCaption.FontFamily = iosFont;
				lastPriceStack.Children.Add(lastPriceCaption);

				var lastPriceValue = new Label
				{
					FontSize = 12,
					HorizontalTextAlignment = TextAlignment.Start,
					TextColor = grayText
				};
				// With currency as {0} and lastPrice as {1}, a currency of "$" and a value of
				// 1234.5 give ": $1,234.50" in a culture that groups digits with commas.
				BindAmount(lastPriceValue, ": {0}{1:#,##0.00}", "lastPrice");
				lastPriceValue.FontFamily = iosFont;
				lastPriceStack.Children.Add(lastPriceValue);
				grid.Children.Add(lastPriceStack);

				// Last quantity
				var lastQuantityStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.Start,
					Orientation = StackOrientation.Horizontal,
					Spacing = 0
				};
				Grid.SetRow(lastQuantityStack, 7);
				Grid.SetColumn(lastQuantityStack, 0);

				var lastQuantityCaption = new Label();
				lastQuantityCaption.Text = Translate("LastQuantity", lastQuantityCaption);
				lastQuantityCaption.FontSize = 12;
				lastQuantityCaption.HorizontalTextAlignment = TextAlignment.Start;
				lastQuantityCaption.TextColor = grayText;
				lastQuantityCaption.FontFamily = iosFont;
				lastQuantityStack.Children.Add(lastQuantityCaption);

				var lastQuantityValue = new Label
				{
					FontSize = 12,
					HorizontalTextAlignment = TextAlignment.Start
				};
				// A lastQuantity of 3 shows as ": 3".
				lastQuantityValue.SetBinding(Label.TextProperty, new Binding("lastQuantity", stringFormat: ": {0}"));
				lastQuantityValue.TextColor = grayText;
				lastQuantityValue.FontFamily = iosFont;
				lastQuantityStack.Children.Add(lastQuantityValue);
				grid.Children.Add(lastQuantityStack);

				// Promotion icons
				var promotionStack = new StackLayout
				{
					Spacing = 0,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(0, 0, 5, 0)
				};
				Grid.SetColumn(promotionStack, 1);
				// This stack shares row 1, column 1 with the quantity stack, which starts at the
				// same row with a 20-unit top margin.
				Grid.SetRow(promotionStack, 1);
				// The whole stack and the info icon each carry a recognizer bound to the same
				// InfoPromotionCommand.
				promotionStack.GestureRecognizers.Add(CreateTap(mainEcommerce, "BindingContext.InfoPromotionCommand"));

				var promotionIcon = new CachedImage();
				promotionIcon.SetBinding(CachedImage.SourceProperty, "Icon_promotion");
				// Both icons are hidden together when the item's bulletPoint is false.
				promotionIcon.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
				promotionIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
				promotionIcon.HeightRequest = 18;
				promotionIcon.WidthRequest = 58;
				promotionIcon.Margin = new Thickness(0, 0, 2, 0);
				promotionStack.Children.Add(promotionIcon);

				var promotionInfoIcon = new CachedImage
				{
					WidthRequest = 18,
					HeightRequest = 18,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				promotionInfoIcon.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("prom_info_icon"));
				promotionInfoIcon.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
				promotionInfoIcon.HorizontalOptions = LayoutOptions.End;
				promotionInfoIcon.GestureRecognizers.Add(CreateTap(mainEcommerce, "BindingContext.InfoPromotionCommand"));
				promotionStack.Children.Add(promotionInfoIcon);
				grid.Children.Add(promotionStack);

				// Quantity controls
				var quantityStack = new StackLayout
				{
					Margin = new Thickness(0, 20, 0, 0),
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand
				};
				Grid.SetColumn(quantityStack, 1);
				Grid.SetRow(quantityStack, 1);
				// The span of 6 covers rows 1 to 6, next to the price, total and promotion rows.
				Grid.SetRowSpan(quantityStack, 6);

				minusB.WidthRequest = 35;
				minusB.HeightRequest = 50;
				minusB.SetBinding(CachedImage.SourceProperty, "minus");
				minusB.SetValue(CachedImage.IsOpaqueProperty, true);
				// Tapping minus sends the item to the page's MinusCommand; plus works the same way
				// with PlusCommand.
				minusB.GestureRecognizers.Add(CreateTap(mainEcommerce, "BindingContext.MinusCommand"));
				quantityStack.Children.Add(minusB);

				var quantityEntry = new CustomEntry();
				// Quantity text is bound to the item's "cantidad"; a numeric keyboard is
				// requested, but the entry still receives text.
				quantityEntry.SetBinding(Entry.TextProperty, "cantidad");
				quantityEntry.BackgroundColor = Color.Transparent;
				quantityEntry.Keyboard = Keyboard.Numeric;
				quantityEntry.FontSize = Device.GetNamedSize(NamedSize.Medium, quantityEntry);
				quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
				quantityEntry.HorizontalOptions = LayoutOptions.Center;
				quantityEntry.WidthRequest = 40;
				quantityEntry.HeightRequest = 50;
				// CompletedCommand gets the item as its parameter, while FocusCommand has no
				// parameter bound.
				quantityEntry.SetBinding(CustomEntry.CompletedCommandParameterProperty, ".");
				quantityEntry.SetBinding(CustomEntry.CompletedCommandProperty, new Binding("BindingContext.CompletedCommand", source: mainEcommerce));
				quantityEntry.SetBinding(CustomEntry.FocusCommandProperty, new Binding("BindingContext.FocusCommand", source: mainEcommerce));
				quantityStack.Children.Add(quantityEntry);

				plusB.WidthRequest = 35;
				plusB.HeightRequest = 50;
				plusB.SetBinding(CachedImage.SourceProperty, "plus");
				plusB.SetValue(CachedImage.IsOpaqueProperty, true);
				plusB.GestureRecognizers.Add(CreateTap(mainEcommerce, "BindingContext.PlusCommand"));
				quantityStack.Children.Add(plusB);
				grid.Children.Add(quantityStack);

				// Stock
				var stockStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(0, 0, 5, 0)
				};
				Grid.SetColumn(stockStack, 1);
				Grid.SetRow(stockStack, 6);
				Grid.SetRowSpan(stockStack, 2);
				// The whole stock block depends on the page-level isShowStock flag, and each label
				// inside also depends on the item's own flags.
				stockStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.isShowStock", source: mainEcommerce));

				var inStockLabel = new Label { Text = "In-Stock" };
				inStockLabel.SetBinding(VisualElement.IsVisibleProperty, "inStocklb");
				inStockLabel.FontSize = 12;
				inStockLabel.TextColor = Color.Green;
				inStockLabel.FontFamily = iosFont;
				stockStack.Children.Add(inStockLabel);

				var outStockLabel = new Label { Text = "Out-Stock" };
				outStockLabel.SetBinding(VisualElement.IsVisibleProperty, "outStocklb");
				outStockLabel.FontSize = 12;
				outStockLabel.TextColor = Color.Red;
				outStockLabel.FontFamily = iosFont;
				stockStack.Children.Add(outStockLabel);

				var inventoryLabel = new Label();
				inventoryLabel.SetBinding(Label.TextProperty, "existencias");
				// The inventory count shows only together with the in-stock label.
				inventoryLabel.SetBinding(VisualElement.IsVisibleProperty, "inStocklb");
				inventoryLabel.FontSize = 12;
				inventoryLabel.TextColor = Color.Green;
				inventoryLabel.FontFamily = iosFont;
				stockStack.Children.Add(inventoryLabel);
				grid.Children.Add(stockStack);

				frame.Content = grid;
				cell.View = frame;
				// The caller receives the cell typed as object.
				return cell;
			}

			/// <summary>
			/// Builds one horizontal "Price: amount" row in row 2, column 0, visible when the
			/// item's flag at visibilityPath is true. The caller chooses the label types, which is
			/// how the discount row gets strikethrough text.
			/// </summary>
			StackLayout CreatePriceRow(string visibilityPath, Label captionLabel, Label priceLabel, string fontFamily)
			{
				var stack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.Start,
					Spacing = 0,
					Orientation = StackOrientation.Horizontal
				};
				Grid.SetColumn(stack, 0);
				Grid.SetRow(stack, 2);
				stack.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);

				// The caption is translated once at build time and stored as plain text, not as a
				// binding.
				captionLabel.Text = Translate("Price", captionLabel);
				captionLabel.FontSize = 12;
				captionLabel.FontFamily = fontFamily;
				stack.Children.Add(captionLabel);

				priceLabel.FontSize = 12;
				BindAmount(priceLabel, ": {0}{1:#,##0.00}", "precio");
				priceLabel.FontFamily = fontFamily;
				stack.Children.Add(priceLabel);
				return stack;
			}

			/// <summary>
			/// Places the given label in row 3, column 0, visible by the item's flag, with text
			/// like "Total: $10.00" built from currency and totalAmount.
			/// </summary>
			Label CreateTotalLabel(Label label, string visibilityPath, string fontFamily)
			{
				Grid.SetColumn(label, 0);
				Grid.SetRow(label, 3);
				label.FontSize = 12;
				label.HorizontalOptions = LayoutOptions.Start;
				label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
				BindAmount(label, "Total: {0}{1:#,##0.00}", "totalAmount");
				label.FontFamily = fontFamily;
				return label;
			}

			/// <summary>
			/// The command comes from the explicit source. The parameter "." has no source, so it
			/// resolves against the recognizer's inherited BindingContext, which is the row's item.
			/// </summary>
			static TapGestureRecognizer CreateTap(object source, string commandPath)
			{
				var tap = new TapGestureRecognizer();
				tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: source));
				tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
				return tap;
			}

			/// <summary>
			/// Runs the language markup extension directly with key as its Text and casts the value
			/// it provides to string, giving the text for that key at the moment of the call.
			/// </summary>
			static string Translate(string key, Label target)
			{
				var extension = new Renmetor.Language.Extension { Text = key };
				return (string)((IMarkupExtension)extension).ProvideValue(new TargetServiceProvider(target, Label.TextProperty));
			}

			/// <summary>
			/// Combines two bindings, currency then the amount at amountPath, into one formatted
			/// text binding; the order of Add calls fixes which value fills {0} and which fills
			/// {1}.
			/// </summary>
			static void BindAmount(Label label, string format, string amountPath)
			{
				var multiBinding = new Renmetor.Converters.MultiBinding { StringFormat = format };
				multiBinding.Bindings.Add(new Binding("currency"));
				multiBinding.Bindings.Add(new Binding(amountPath));
				// The extension is asked for its Binding with the label's Text property as target,
				// and that binding is then applied to the label.
				Binding binding = ((IMarkupExtension<Binding>)multiBinding).ProvideValue(new TargetServiceProvider(label, Label.TextProperty));
				label.SetBinding(Label.TextProperty, binding);
			}

			/// <summary>
			/// Walks parentValues in order, skips objects that are not BindableObject or have no
			/// name scope, and returns the first element registered under name, or null.
			/// </summary>
			object FindReference(string name)
			{
				foreach (object parent in parentValues)
				{
					var bindable = parent as BindableObject;
					if (bindable == null)
						continue;
					INameScope scope = NameScope.GetNameScope(bindable);
					object found = scope?.FindByName(name);
					if (found != null)
						return found;
				}
				return null;
			}

			/// <summary>
			/// Checks the Resources of each VisualElement in parentValues first, then
			/// Application.Current's resources, and returns null when the key is in neither.
			/// </summary>
			object FindResource(string key)
			{
				object value;
				foreach (object parent in parentValues)
				{
					var element = parent as VisualElement;
					if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
						return value;
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				return null;
			}

			/// <summary>
			/// Answers only requests for IProvideValueTarget, returning itself with the given
			/// target object and property; GetService returns null for any other service type.
			/// </summary>
			private sealed class TargetServiceProvider : IServiceProvider, IProvideValueTarget
			{
				public TargetServiceProvider(object targetObject, object targetProperty)
				{
					TargetObject = targetObject;
					TargetProperty = targetProperty;
				}

				public object TargetObject { get; }

				public object TargetProperty { get; }

				public object GetService(Type serviceType)
				{
					return serviceType == typeof(IProvideValueTarget) ? this : null;
				}
			}
		}
	}
}
