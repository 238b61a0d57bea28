/*
 * Builds, in code, the cell for one product item: an eleven-row, two-column grid holding a name
 * header, the product image, regular and promotion price and total rows, the last purchase price
 * and quantity, stock labels, a minus/entry/plus quantity stepper and a remove button. Data fields
 * bind to the cell's binding context, the item itself. Commands and page-wide flags bind to
 * `ParentContext` on `ViewMediumPage`, and each command receives the item as its parameter. Four
 * small helpers supply the platform font, translated captions, style lookup and formatted
 * multi-value bindings used while building the grid.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.Windows.Input;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Forms;
using FFImageLoading;
using Xamarin.CustomControls;
using Renmetor.Controls;
using Xamarin.Forms.Xaml.Internals;

namespace Renmetor.Pages.ContentViews.Template
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMediumItem : ContentView
    {
        /// <summary>
        /// Shared gray for the last-price and last-quantity captions and values, so both rows of
        /// the last purchase look alike.
        /// </summary>
        private static readonly Color LastPurchaseColor = Color.FromHex("#8C8C8C");

        /// <summary>
        /// Builds a new set of controls on every call, so no control is shared between cells. Plain
        /// paths such as `lbName` resolve against the item set as the cell's binding context. Paths
        /// with `source: ViewMediumPage` resolve against that object instead.
        /// </summary>
        private ViewCell CreateItemCell()
        {
            var itemGrid = new Grid { RowSpacing = 0 };
            // Rows are indexed 0 to 10 and each sizes to its content, so a row whose children are
            // all hidden takes no height.
            for (int row = 0; row < 11; row++)
            {
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            // Star widths are relative. In a 400-unit-wide cell, column 0 gets 0.40/1.00 × 400 =
            // 160 and column 1 gets 240.
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.40, GridUnitType.Star) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.60, GridUnitType.Star) });

            // The header spans both columns of row 0 and splits its own width 0.8/0.2 between the
            // name and the forward arrow.
            var headerGrid = new Grid();
            Grid.SetColumn(headerGrid, 0);
            Grid.SetColumnSpan(headerGrid, 2);
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });

            var nameLabel = new Label
            {
                FontSize = 17,
                VerticalOptions = LayoutOptions.Center,
                Style = FindStyle("lblBold")
            };
            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, new Binding("lbName"));
            headerGrid.Children.Add(nameLabel);

            var forwardImage = new CachedImage
            {
                Source = Xamarin.Forms.ImageSource.FromFile("adelante"),
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(5)
            };
            Grid.SetColumn(forwardImage, 1);
            headerGrid.Children.Add(forwardImage);
            itemGrid.Children.Add(headerGrid);

            // Spans rows 1 through 8 of column 0, so the promotion icons placed in row 7 of the
            // same column draw over the lower part of this image.
            var productImage = new CachedImage
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 300,
                HeightRequest = 110,
                DownsampleToViewSize = true,
                LoadingPlaceholder = Xamarin.Forms.ImageSource.FromFile("notImage")
            };
            Grid.SetColumn(productImage, 0);
            Grid.SetRow(productImage, 1);
            Grid.SetRowSpan(productImage, 8);
            productImage.SetBinding(CachedImage.SourceProperty, new Binding("source"));
            var fullScreenTap = new TapGestureRecognizer();
            // The explicit source makes the command come from `ParentContext` on `ViewMediumPage`
            // rather than from the item. The "." path then hands the whole item to the command as
            // its parameter. The same pair of bindings is repeated for every command in this cell.
            fullScreenTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentContext.FullScreenCommand", source: ViewMediumPage));
            fullScreenTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            productImage.GestureRecognizers.Add(fullScreenTap);
            itemGrid.Children.Add(productImage);

            // Shares row 7 of column 0 with the info icon below. Start versus End alignment places
            // the two icons at opposite sides of the cell. Both are shown or hidden together
            // through `bulletPoint`.
            var promotionIcon = new CachedImage
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(0, 0, 10, 0)
            };
            promotionIcon.SetBinding(CachedImage.SourceProperty, new Binding("Icon_promotion"));
            promotionIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("bulletPoint"));
            Grid.SetColumn(promotionIcon, 0);
            Grid.SetRow(promotionIcon, 7);
            itemGrid.Children.Add(promotionIcon);

            var promotionInfoIcon = new CachedImage
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Source = Xamarin.Forms.ImageSource.FromFile("prom_info_icon"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(promotionInfoIcon, 0);
            Grid.SetRow(promotionInfoIcon, 7);
            promotionInfoIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("bulletPoint"));
            // Tapping the info icon runs `InfoPromotionCommand` with the item as parameter.
            var promotionInfoTap = new TapGestureRecognizer();
            promotionInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentContext.InfoPromotionCommand", source: ViewMediumPage));
            promotionInfoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            promotionInfoIcon.GestureRecognizers.Add(promotionInfoTap);
            itemGrid.Children.Add(promotionInfoIcon);

            // Occupies the same cell (row 1, column 1) as the promotion price stack. Visibility
            // comes from `isNotPromotion` here and `isPromotion` there, so only one shows when the
            // item keeps those flags opposite.
            var priceStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(priceStack, 1);
            Grid.SetRow(priceStack, 1);
            priceStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("isNotPromotion"));
            var priceCaption = new Label
            {
                Text = Translate("Price"),
                FontSize = 15,
                TextColor = Color.Red,
                FontFamily = RegularFontFamily()
            };
            priceStack.Children.Add(priceCaption);
            var priceValue = new Label
            {
                FontSize = 15,
                TextColor = Color.Red
            };
            // Joins currency and `precio` through one format string. With currency "$" and precio
            // 1234.5 the text becomes ": $1,234.50", with separators following the current
            // culture, and it appears right after the translated caption.
            priceValue.SetBinding(Label.TextProperty, CreateMultiBinding(": {0}{1:#,##0.00}", priceValue, Label.TextProperty, "currency", "precio"));
            priceValue.FontFamily = RegularFontFamily();
            priceStack.Children.Add(priceValue);
            itemGrid.Children.Add(priceStack);

            var promotionPriceStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(promotionPriceStack, 1);
            Grid.SetRow(promotionPriceStack, 1);
            promotionPriceStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("isPromotion"));
            // Same text and format as the regular price stack, built from `StrikethroughLabel` and
            // shown only when `isPromotion` is true.
            var promotionPriceCaption = new StrikethroughLabel
            {
                Text = Translate("Price"),
                FontSize = 15,
                FontFamily = RegularFontFamily()
            };
            promotionPriceStack.Children.Add(promotionPriceCaption);
            var promotionPriceValue = new StrikethroughLabel { FontSize = 15 };
            promotionPriceValue.SetBinding(Label.TextProperty, CreateMultiBinding(": {0}{1:#,##0.00}", promotionPriceValue, Label.TextProperty, "currency", "precio"));
            promotionPriceValue.FontFamily = RegularFontFamily();
            promotionPriceStack.Children.Add(promotionPriceValue);
            itemGrid.Children.Add(promotionPriceStack);

            var totalLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(totalLabel, 1);
            Grid.SetRow(totalLabel, 2);
            totalLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("isNotPromotion"));
            // Renders as, for example, "Total: $99.90" from currency "$" and `totalAmount` 99.9.
            // It shares row 2 with the promotion total and swaps with it on the same pair of
            // flags.
            totalLabel.SetBinding(Label.TextProperty, CreateMultiBinding("Total: {0}{1:#,##0.00}", totalLabel, Label.TextProperty, "currency", "totalAmount"));
            totalLabel.FontFamily = RegularFontFamily();
            itemGrid.Children.Add(totalLabel);

            var promotionTotalLabel = new StrikethroughLabel { HorizontalOptions = LayoutOptions.Start };
            Grid.SetColumn(promotionTotalLabel, 1);
            Grid.SetRow(promotionTotalLabel, 2);
            promotionTotalLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("isPromotion"));
            promotionTotalLabel.SetBinding(Label.TextProperty, CreateMultiBinding("Total: {0}{1:#,##0.00}", promotionTotalLabel, Label.TextProperty, "currency", "totalAmount"));
            promotionTotalLabel.FontFamily = RegularFontFamily();
            itemGrid.Children.Add(promotionTotalLabel);

            // Spans rows 1–2 of column 1 and is aligned End, so it overlays the right side of the
            // price and total rows.
            var wishListButton = new ButtonImageControl
            {
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(wishListButton, 1);
            Grid.SetRow(wishListButton, 1);
            Grid.SetRowSpan(wishListButton, 2);
            wishListButton.SetBinding(CachedImage.SourceProperty, new Binding("iconWishList"));
            // The button's event command is `FavoriteCommand`, taken from the page context, and it
            // receives the item.
            wishListButton.SetBinding(ButtonImageControl.EventCommandProperty, new Binding("ParentContext.FavoriteCommand", source: ViewMediumPage));
            wishListButton.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding("."));
            itemGrid.Children.Add(wishListButton);

            var promotionLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(promotionLabel, 1);
            Grid.SetRow(promotionLabel, 3);
            // Rows 3 and 4 carry no visibility binding. Their text comes straight from
            // `promString` and `totalPromString`, and the auto-height rows shrink when those
            // labels are empty.
            promotionLabel.SetBinding(Label.TextProperty, new Binding("promString"));
            itemGrid.Children.Add(promotionLabel);

            var promotionAmountLabel = new Label
            {
                TextColor = Color.Red,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(promotionAmountLabel, 1);
            Grid.SetRow(promotionAmountLabel, 4);
            promotionAmountLabel.SetBinding(Label.TextProperty, new Binding("totalPromString"));
            itemGrid.Children.Add(promotionAmountLabel);

            var lastPriceStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            // Row 5 holds the last price and row 6 the last quantity, both in column 1 and using
            // the gray color.
            Grid.SetRow(lastPriceStack, 5);
            Grid.SetColumn(lastPriceStack, 1);
            var lastPriceCaption = new Label
            {
                Text = Translate("LastPrice"),
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = LastPurchaseColor,
                FontFamily = RegularFontFamily()
            };
            lastPriceStack.Children.Add(lastPriceCaption);
            var lastPriceValue = new Label
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = LastPurchaseColor
            };
            // Same format as the price rows, applied to `lastPrice`. With currency "€" and
            // lastPrice 10 the value reads ": €10.00".
            lastPriceValue.SetBinding(Label.TextProperty, CreateMultiBinding(": {0}{1:#,##0.00}", lastPriceValue, Label.TextProperty, "currency", "lastPrice"));
            lastPriceValue.FontFamily = RegularFontFamily();
            lastPriceStack.Children.Add(lastPriceValue);
            itemGrid.Children.Add(lastPriceStack);

            var lastQuantityStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(lastQuantityStack, 6);
            Grid.SetColumn(lastQuantityStack, 1);
            var lastQuantityCaption = new Label
            {
                Text = Translate("LastQuantity"),
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = LastPurchaseColor,
                FontFamily = RegularFontFamily()
            };
            lastQuantityStack.Children.Add(lastQuantityCaption);
            var lastQuantityValue = new Label
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = LastPurchaseColor
            };
            // A single value needs no multi-binding. The string format alone prefixes the colon,
            // so a `lastQuantity` of 3 gives ": 3".
            lastQuantityValue.SetBinding(Label.TextProperty, new Binding("lastQuantity", stringFormat: ": {0}"));
            lastQuantityValue.FontFamily = RegularFontFamily();
            lastQuantityStack.Children.Add(lastQuantityValue);
            itemGrid.Children.Add(lastQuantityStack);

            var stockStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(stockStack, 1);
            Grid.SetRow(stockStack, 7);
            // The whole stock row depends on a page-level flag. The labels inside then choose
            // between in-stock and out-of-stock from the item's own flags.
            stockStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ParentContext.isShowStock", source: ViewMediumPage));
            // Fixed English text, not passed through `Translate` like the other captions.
            var inStockLabel = new Label { Text = "In-Stock" };
            inStockLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("inStocklb"));
            inStockLabel.FontSize = 15;
            inStockLabel.TextColor = Color.Green;
            inStockLabel.FontFamily = RegularFontFamily();
            stockStack.Children.Add(inStockLabel);
            var outStockLabel = new Label { Text = "Out-Stock" };
            outStockLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("outStocklb"));
            outStockLabel.FontSize = 15;
            outStockLabel.TextColor = Color.Red;
            outStockLabel.FontFamily = RegularFontFamily();
            stockStack.Children.Add(outStockLabel);
            var stockQuantityLabel = new Label();
            // The stock quantity follows the same flag as the in-stock label, so the count appears
            // only next to "In-Stock".
            stockQuantityLabel.SetBinding(Label.TextProperty, new Binding("existencias"));
            stockQuantityLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("inStocklb"));
            stockQuantityLabel.TextColor = Color.Green;
            stockQuantityLabel.FontSize = 15;
            stockQuantityLabel.FontFamily = RegularFontFamily();
            stockStack.Children.Add(stockQuantityLabel);
            itemGrid.Children.Add(stockStack);

            var quantityStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(quantityStack, 1);
            Grid.SetRow(quantityStack, 8);

            // The minus and plus images take their sources from the item. Taps send the item to
            // `MinusCommand` or `PlusCommand`, which live on the page context.
            var minusImage = new CachedImage
            {
                WidthRequest = 40,
                HeightRequest = 65
            };
            minusImage.SetBinding(CachedImage.SourceProperty, new Binding("minus"));
            minusImage.HorizontalOptions = LayoutOptions.StartAndExpand;
            var minusTap = new TapGestureRecognizer();
            minusTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentContext.MinusCommand", source: ViewMediumPage));
            minusTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            minusImage.GestureRecognizers.Add(minusTap);
            quantityStack.Children.Add(minusImage);

            var quantityEntry = new CustomEntry();
            // `Entry.Text` binds two-way by default in Xamarin.Forms, so a typed quantity is
            // written back to `cantidad` when that property can be set.
            quantityEntry.SetBinding(Entry.TextProperty, new Binding("cantidad"));
            quantityEntry.BackgroundColor = Color.Transparent;
            quantityEntry.Keyboard = Keyboard.Numeric;
            // Asks the platform for its Medium named size, so the entry's font size differs by
            // device rather than being a fixed number.
            quantityEntry.FontSize = Device.GetNamedSize(NamedSize.Medium, quantityEntry);
            quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
            quantityEntry.HorizontalOptions = LayoutOptions.Center;
            quantityEntry.WidthRequest = 50;
            quantityEntry.HeightRequest = 50;
            quantityEntry.SetBinding(CustomEntry.CompletedCommandProperty, new Binding("ParentContext.CompletedCommand", source: ViewMediumPage));
            quantityEntry.SetBinding(CustomEntry.CompletedCommandParameterProperty, new Binding("."));
            // The focus command has no parameter binding, unlike the completed command above it,
            // which receives the item.
            quantityEntry.SetBinding(CustomEntry.FocusCommandProperty, new Binding("ParentContext.FocusCommand", source: ViewMediumPage));
            quantityStack.Children.Add(quantityEntry);

            var plusImage = new CachedImage
            {
                WidthRequest = 40,
                HeightRequest = 65
            };
            plusImage.SetBinding(CachedImage.SourceProperty, new Binding("plus"));
            plusImage.HorizontalOptions = LayoutOptions.StartAndExpand;
            var plusTap = new TapGestureRecognizer();
            plusTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentContext.PlusCommand", source: ViewMediumPage));
            plusTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            plusImage.GestureRecognizers.Add(plusTap);
            quantityStack.Children.Add(plusImage);
            itemGrid.Children.Add(quantityStack);

            var removeButton = new Button
            {
                Text = Translate("REMOVE"),
                TextColor = Color.Red,
                BackgroundColor = Color.WhiteSmoke
            };
            Grid.SetColumn(removeButton, 0);
            Grid.SetRow(removeButton, 9);
            // The remove button shows only when the page context's `isShoopingCar` flag is true.
            // Clicking it passes the item to `DeleteCommand`.
            removeButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ParentContext.isShoopingCar", source: ViewMediumPage));
            removeButton.SetBinding(Button.CommandProperty, new Binding("ParentContext.DeleteCommand", source: ViewMediumPage));
            removeButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            removeButton.Margin = new Thickness(25);
            removeButton.BorderColor = Color.Black;
            removeButton.BorderWidth = 1;
            itemGrid.Children.Add(removeButton);

            // The grid becomes the cell's view. The caller's list supplies the binding context
            // that all the item paths above resolve against.
            return new ViewCell { View = itemGrid };
        }

        /// <summary>
        /// Returns a null family on platforms other than iOS and Android, which leaves the label on
        /// the platform's default font.
        /// </summary>
        private static string RegularFontFamily()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return "SFProText-Regular";
                case Device.Android:
                    return "SF-Pro-Text-Regular.ttf#SF Pro Text Regular";
                default:
                    return null;
            }
        }

        private static string Translate(string key)
        {
            // Runs the language markup extension directly with no service provider and casts the
            // result to a string. Each call builds a new extension for the given key.
            return (string)((IMarkupExtension)new Renmetor.Language.Extension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Looks in this view's own resources first, then in the application's resources, and
        /// returns null when neither has the key. A null style simply leaves the label unstyled. A
        /// resource stored under the key that is not a `Style` makes the cast throw.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            if (Resources.TryGetValue(key, out value))
                return (Style)value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (Style)value;
            return null;
        }

        /// <summary>
        /// Adds one `Binding` per path in argument order, so `{0}` in the format refers to the
        /// first path and `{1}` to the second. For example, ("currency", "precio") maps currency to
        /// `{0}` and precio to `{1}`.
        /// </summary>
        private static Binding CreateMultiBinding(string format, BindableObject target, BindableProperty property, params string[] paths)
        {
            var multiBinding = new Renmetor.Converters.MultiBinding { StringFormat = format };
            foreach (var path in paths)
            {
                multiBinding.Bindings.Add(new Binding(path));
            }
            // The service provider hands the extension its target object and property through
            // `IProvideValueTarget`, as the XAML loader would when the extension is used in
            // markup.
            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target }, property, null));
            return ((IMarkupExtension<Binding>)multiBinding).ProvideValue(serviceProvider);
        }
    }
}
