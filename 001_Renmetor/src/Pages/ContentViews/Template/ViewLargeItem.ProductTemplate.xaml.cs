/*
 * Builds, in code, one list row for a product: a ViewCell whose grid shows the item's name,
 * picture, regular or promotional prices and totals, last purchase details, a quantity stepper and
 * stock status. Each child binds data paths against the row item it inherits as its binding
 * context. Command bindings use this view as their explicit source and resolve through its
 * BindingContext, so taps and entry events reach that object's commands with the row item as the
 * parameter. Localized captions and multi-value formatted text come from markup extensions run by
 * hand through a small service provider that reports the target object and property.
 */
using System;
using FFImageLoading.Forms;
using Renmetor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MultiBinding = Renmetor.Converters.MultiBinding;
 
namespace Renmetor.Pages.ContentViews.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewLargeItem : ContentView
    {
        /// <summary>
        /// Used as the explicit Source of every command binding, so paths such as
        /// "BindingContext.FavoriteCommand" resolve against this view's BindingContext rather than
        /// the row item that the cell's children inherit.
        /// </summary>
        private ViewLargeItem MainEcommerce => this;

        /// <summary>
        /// Muted gray shared by the last-price and last-quantity captions and values.
        /// </summary>
        private static readonly Color SecondaryTextColor = Color.FromHex("#959495");

        /// <summary>
        /// Gives a font family name only on iOS; on other platforms null keeps the control's
        /// default font.
        /// </summary>
        private static string IosFontFamily => Device.RuntimePlatform == Device.iOS ? "SFProText-Regular" : null;

        /// <summary>
        /// Builds a brand-new cell and control tree on every call, so no view is shared between
        /// rows; the object return type fits the Func&lt;object&gt; shape that a DataTemplate
        /// constructor accepts.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var cell = new ViewCell();
            var grid = new Grid { RowSpacing = 0 };
            // Eleven auto-height rows, each as tall as its tallest child.
            for (int row = 0; row < 11; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            // Two equal star columns: the left holds the price texts, the right the quantity
            // stepper, stock status and promotion icons.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            // The header spans both columns of row 0 and splits its own width 80/20 between the
            // name and the arrow icon.
            var headerGrid = new Grid();
            Grid.SetColumn(headerGrid, 0);
            Grid.SetColumnSpan(headerGrid, 2);
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });

            var nameLabel = new Label { FontSize = 17, VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(nameLabel, 0);
            // A relative path, resolved against the row item that the cell's children inherit.
            nameLabel.SetBinding(Label.TextProperty, "lbName");
            headerGrid.Children.Add(nameLabel);

            var arrowImage = new CachedImage
            {
                Source = ImageSource.FromFile("adelante"),
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(5)
            };
            Grid.SetColumn(arrowImage, 1);
            headerGrid.Children.Add(arrowImage);
            grid.Children.Add(headerGrid);

            // HeightRequest and DownsampleHeight are both 250, so the decoded bitmap is no taller
            // than the space it is shown in; the placeholder file shows until the bound source
            // loads.
            var productImage = new CachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 250,
                WidthRequest = 125,
                DownsampleHeight = 250,
                LoadingPlaceholder = ImageSource.FromFile("notImage")
            };
            Grid.SetRow(productImage, 1);
            Grid.SetColumnSpan(productImage, 2);
            productImage.SetBinding(CachedImage.SourceProperty, "source");
            // Tapping the picture runs the FullScreenCommand of this view's BindingContext, with
            // the row item as the parameter.
            productImage.GestureRecognizers.Add(PageCommandTap("BindingContext.FullScreenCommand"));
            grid.Children.Add(productImage);

            // Sits in the same row and columns as the picture, so it overlays it; End and Start
            // options pin it to the top-right corner.
            var favoriteButton = new ButtonImageControl
            {
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(favoriteButton, 1);
            Grid.SetColumnSpan(favoriteButton, 2);
            favoriteButton.SetBinding(CachedImage.SourceProperty, "iconWishList");
            // The command comes from this view's BindingContext, while "." below passes the row
            // item itself as the parameter.
            favoriteButton.SetBinding(ButtonImageControl.EventCommandProperty, new Binding("BindingContext.FavoriteCommand", source: MainEcommerce));
            favoriteButton.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");
            grid.Children.Add(favoriteButton);

            // This stack and promotionPriceStack fill the same cell (row 2, column 0); the item's
            // isNotPromotion and isPromotion flags decide which one shows.
            var priceStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(priceStack, 0);
            Grid.SetRow(priceStack, 2);
            priceStack.SetBinding(IsVisibleProperty, "isNotPromotion");

            var priceTitleLabel = new Label();
            // The caption is looked up once, here, through the Language extension, with the label
            // and its Text property passed as the target.
            priceTitleLabel.Text = Translate("Price", priceTitleLabel, Label.TextProperty);
            priceTitleLabel.FontSize = 15;
            priceTitleLabel.TextColor = Color.Red;
            priceTitleLabel.FontFamily = IosFontFamily;
            priceStack.Children.Add(priceTitleLabel);

            var priceValueLabel = new Label { FontSize = 15, TextColor = Color.Red };
            // Binds "currency" to {0} and "precio" to {1}; under an English culture, "$" and
            // 1234.5 give ": $1,234.50", and 0 gives ": $0.00" because of the 0 before the decimal
            // point.
            priceValueLabel.SetBinding(Label.TextProperty, Combine(priceValueLabel, Label.TextProperty, ": {0}{1:#,##0.00}", "currency", "precio"));
            priceValueLabel.FontFamily = IosFontFamily;
            priceStack.Children.Add(priceValueLabel);
            grid.Children.Add(priceStack);

            var promotionPriceStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(promotionPriceStack, 0);
            Grid.SetRow(promotionPriceStack, 2);
            promotionPriceStack.SetBinding(IsVisibleProperty, "isPromotion");

            // The promotion variant uses StrikethroughLabel for caption and value and sets no red
            // text color.
            var promotionPriceTitleLabel = new StrikethroughLabel();
            promotionPriceTitleLabel.Text = Translate("Price", promotionPriceTitleLabel, Label.TextProperty);
            promotionPriceTitleLabel.FontSize = 15;
            promotionPriceTitleLabel.FontFamily = IosFontFamily;
            promotionPriceStack.Children.Add(promotionPriceTitleLabel);

            var promotionPriceValueLabel = new StrikethroughLabel { FontSize = 15 };
            promotionPriceValueLabel.SetBinding(Label.TextProperty, Combine(promotionPriceValueLabel, Label.TextProperty, ": {0}{1:#,##0.00}", "currency", "precio"));
            promotionPriceValueLabel.FontFamily = IosFontFamily;
            promotionPriceStack.Children.Add(promotionPriceValueLabel);
            grid.Children.Add(promotionPriceStack);

            // Row 3 repeats the overlapping pattern of row 2: this red total shows when
            // isNotPromotion is true, the struck-through one when isPromotion is true.
            var totalLabel = new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Red
            };
            Grid.SetColumn(totalLabel, 0);
            Grid.SetRow(totalLabel, 3);
            totalLabel.SetBinding(IsVisibleProperty, "isNotPromotion");
            // Same formatting as the price; for example, a totalAmount of 12 with "$" gives
            // "Total: $12.00".
            totalLabel.SetBinding(Label.TextProperty, Combine(totalLabel, Label.TextProperty, "Total: {0}{1:#,##0.00}", "currency", "totalAmount"));
            totalLabel.FontFamily = IosFontFamily;
            grid.Children.Add(totalLabel);

            var promotionTotalLabel = new StrikethroughLabel
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(promotionTotalLabel, 0);
            Grid.SetRow(promotionTotalLabel, 3);
            promotionTotalLabel.SetBinding(IsVisibleProperty, "isPromotion");
            promotionTotalLabel.SetBinding(Label.TextProperty, Combine(promotionTotalLabel, Label.TextProperty, "Total: {0}{1:#,##0.00}", "currency", "totalAmount"));
            promotionTotalLabel.FontFamily = IosFontFamily;
            grid.Children.Add(promotionTotalLabel);

            // The promotion texts in rows 4 and 5 bind straight to prebuilt strings on the item
            // and have no visibility binding of their own.
            var promotionLabel = new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Red
            };
            Grid.SetColumn(promotionLabel, 0);
            Grid.SetRow(promotionLabel, 4);
            promotionLabel.SetBinding(Label.TextProperty, "promString");
            grid.Children.Add(promotionLabel);

            var promotionTotalTextLabel = new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Red
            };
            Grid.SetColumn(promotionTotalTextLabel, 0);
            Grid.SetRow(promotionTotalTextLabel, 5);
            promotionTotalTextLabel.SetBinding(Label.TextProperty, "totalPromString");
            grid.Children.Add(promotionTotalTextLabel);

            // Row 6 pairs a translated caption with the last price, in the smaller gray style.
            var lastPriceStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(lastPriceStack, 6);
            Grid.SetColumn(lastPriceStack, 0);

            var lastPriceTitleLabel = new Label();
            lastPriceTitleLabel.Text = Translate("LastPrice", lastPriceTitleLabel, Label.TextProperty);
            lastPriceTitleLabel.FontSize = 12;
            lastPriceTitleLabel.HorizontalTextAlignment = TextAlignment.Start;
            lastPriceTitleLabel.TextColor = SecondaryTextColor;
            lastPriceTitleLabel.FontFamily = IosFontFamily;
            lastPriceStack.Children.Add(lastPriceTitleLabel);

            var lastPriceValueLabel = new Label
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = SecondaryTextColor
            };
            lastPriceValueLabel.SetBinding(Label.TextProperty, Combine(lastPriceValueLabel, Label.TextProperty, ": {0}{1:#,##0.00}", "currency", "lastPrice"));
            lastPriceValueLabel.FontFamily = IosFontFamily;
            lastPriceStack.Children.Add(lastPriceValueLabel);
            grid.Children.Add(lastPriceStack);

            var lastQuantityStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(lastQuantityStack, 7);
            Grid.SetColumn(lastQuantityStack, 0);

            var lastQuantityTitleLabel = new Label();
            lastQuantityTitleLabel.Text = Translate("LastQuantity", lastQuantityTitleLabel, Label.TextProperty);
            lastQuantityTitleLabel.FontSize = 12;
            lastQuantityTitleLabel.HorizontalTextAlignment = TextAlignment.Start;
            lastQuantityTitleLabel.TextColor = SecondaryTextColor;
            lastQuantityTitleLabel.FontFamily = IosFontFamily;
            lastQuantityStack.Children.Add(lastQuantityTitleLabel);

            var lastQuantityValueLabel = new Label
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = SecondaryTextColor
            };
            // A single binding with StringFormat: the raw lastQuantity value is shown after ": "
            // with no number pattern, unlike the prices.
            lastQuantityValueLabel.SetBinding(Label.TextProperty, new Binding("lastQuantity", stringFormat: ": {0}"));
            lastQuantityValueLabel.FontFamily = IosFontFamily;
            lastQuantityStack.Children.Add(lastQuantityValueLabel);
            grid.Children.Add(lastQuantityStack);

            // This icon and promotionInfoIcon share row 8, column 1, one aligned to the start and
            // the other to the end; both show only when the item's bulletPoint is true.
            var promotionIcon = new CachedImage
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(0, 0, 10, 0)
            };
            promotionIcon.SetBinding(CachedImage.SourceProperty, "Icon_promotion");
            promotionIcon.SetBinding(IsVisibleProperty, "bulletPoint");
            Grid.SetColumn(promotionIcon, 1);
            Grid.SetRow(promotionIcon, 8);
            grid.Children.Add(promotionIcon);

            var promotionInfoIcon = new CachedImage
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Source = ImageSource.FromFile("prom_info_icon"),
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(promotionInfoIcon, 1);
            Grid.SetRow(promotionInfoIcon, 8);
            promotionInfoIcon.SetBinding(IsVisibleProperty, "bulletPoint");
            // Tapping the info icon runs InfoPromotionCommand with the row item as the parameter.
            promotionInfoIcon.GestureRecognizers.Add(PageCommandTap("BindingContext.InfoPromotionCommand"));
            grid.Children.Add(promotionInfoIcon);

            // Spans rows 2 to 7 of the right column, so it shares row 7 with stockStack, which is
            // aligned to the end of that cell.
            var quantityStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(quantityStack, 1);
            Grid.SetRow(quantityStack, 2);
            Grid.SetRowSpan(quantityStack, 6);

            // The minus and plus pictures come from the item's "minus" and "plus" properties;
            // their taps run MinusCommand and PlusCommand with the row item.
            var minusImage = new CachedImage { WidthRequest = 40, HeightRequest = 65 };
            minusImage.SetBinding(CachedImage.SourceProperty, "minus");
            minusImage.GestureRecognizers.Add(PageCommandTap("BindingContext.MinusCommand"));
            quantityStack.Children.Add(minusImage);

            // Numeric keyboard, with its text bound to the item's "cantidad"; Entry.Text binds
            // two-way by default, so typed values are written back to the item.
            var quantityEntry = new CustomEntry
            {
                BackgroundColor = Color.Transparent,
                Keyboard = Keyboard.Numeric
            };
            quantityEntry.SetBinding(Entry.TextProperty, "cantidad");
            // Asks the platform for its Medium named size for an Entry.
            quantityEntry.FontSize = Device.GetNamedSize(NamedSize.Medium, quantityEntry);
            quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
            quantityEntry.HorizontalOptions = LayoutOptions.Center;
            quantityEntry.WidthRequest = 50;
            quantityEntry.HeightRequest = 50;
            // The completed command gets the row item as its parameter; the focus command below is
            // bound with no parameter.
            quantityEntry.SetBinding(CustomEntry.CompletedCommandParameterProperty, ".");
            quantityEntry.SetBinding(CustomEntry.CompletedCommandProperty, new Binding("BindingContext.CompletedCommand", source: MainEcommerce));
            quantityEntry.SetBinding(CustomEntry.FocusCommandProperty, new Binding("BindingContext.FocusCommand", source: MainEcommerce));
            quantityStack.Children.Add(quantityEntry);

            var plusImage = new CachedImage { WidthRequest = 40, HeightRequest = 65 };
            plusImage.SetBinding(CachedImage.SourceProperty, "plus");
            plusImage.GestureRecognizers.Add(PageCommandTap("BindingContext.PlusCommand"));
            quantityStack.Children.Add(plusImage);
            grid.Children.Add(quantityStack);

            var stockStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(stockStack, 1);
            Grid.SetRow(stockStack, 7);
            // Whether the stock area shows at all comes from isShowStock on this view's
            // BindingContext; the labels inside then follow the item's own flags.
            stockStack.SetBinding(IsVisibleProperty, new Binding("BindingContext.isShowStock", source: MainEcommerce));

            // Fixed English text, not passed through Translate like the other captions.
            var inStockLabel = new Label { Text = "In-Stock", FontSize = 15, TextColor = Color.Green };
            inStockLabel.SetBinding(IsVisibleProperty, "inStocklb");
            inStockLabel.FontFamily = IosFontFamily;
            stockStack.Children.Add(inStockLabel);

            var outOfStockLabel = new Label { Text = "Out-Stock", FontSize = 15, TextColor = Color.Red };
            outOfStockLabel.SetBinding(IsVisibleProperty, "outStocklb");
            outOfStockLabel.FontFamily = IosFontFamily;
            stockStack.Children.Add(outOfStockLabel);

            // The stock count ("existencias") shows only with the in-stock label, both governed by
            // inStocklb.
            var stockQuantityLabel = new Label { TextColor = Color.Green, FontSize = 15 };
            stockQuantityLabel.SetBinding(Label.TextProperty, "existencias");
            stockQuantityLabel.SetBinding(IsVisibleProperty, "inStocklb");
            stockQuantityLabel.FontFamily = IosFontFamily;
            stockStack.Children.Add(stockQuantityLabel);
            grid.Children.Add(stockStack);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// Makes a new recognizer on each call, so each view gets its own. The command path
        /// resolves against this view, while "." makes the parameter the tapped view's inherited
        /// binding context, that is, the row item.
        /// </summary>
        private TapGestureRecognizer PageCommandTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: MainEcommerce));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tap;
        }

        /// <summary>
        /// Runs the Language markup extension outside XAML by calling ProvideValue with a provider
        /// that names the target object and property. The result is cast to string, so a non-string
        /// result from the extension would throw InvalidCastException here.
        /// </summary>
        private static string Translate(string key, BindableObject target, BindableProperty property)
        {
            IMarkupExtension extension = new Language.Extension { Text = key };
            return (string)extension.ProvideValue(new TargetServiceProvider(target, property));
        }

        /// <summary>
        /// Adds one Binding per path, in argument order, so the path at index n fills placeholder
        /// {n} of the format; for example, ("currency", "precio") fill {0} and {1}. The typed
        /// IMarkupExtension&lt;Binding&gt;.ProvideValue then gives the Binding that the caller
        /// passes to SetBinding on the same target and property.
        /// </summary>
        private static Binding Combine(BindableObject target, BindableProperty property, string format, params string[] paths)
        {
            var multiBinding = new MultiBinding { StringFormat = format };
            foreach (var path in paths)
            {
                multiBinding.Bindings.Add(new Binding(path));
            }
            IMarkupExtension<Binding> extension = multiBinding;
            return extension.ProvideValue(new TargetServiceProvider(target, property));
        }

        /// <summary>
        /// A minimal provider for hand-run markup extensions. It answers only IProvideValueTarget
        /// with itself and returns null for any other service, so an extension that asks for
        /// something else gets nothing.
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
                // Returning this lets the extension read TargetObject and TargetProperty from the
                // same instance.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
