/*
 * Builds in code the cell layout for one product: an 11-row, two-column grid of labels, images and
 * a quantity entry. Plain bindings read from the product item that becomes the cell's binding
 * context. Bindings whose source is MainEcommerce reach through "BindingContext." to this view's
 * own context for the page's commands and flags. The static helpers place children, attach tap
 * commands, pick a font, resolve translated text and build formatted multi-bindings, and
 * ValueTarget supplies the IProvideValueTarget service that those markup extensions ask for.
 */
using System;
using FFImageLoading.Forms;
using FreshMvvm;
using Renmetor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Renmetor.Language;

namespace Renmetor.Pages.ContentViews.Template
{
    public partial class ViewDetailItem : ContentView
    {
        /// <summary>
        /// Returns this view, so a binding that uses it as source resolves "BindingContext.X"
        /// against the view's context rather than the item's context that the cell inherits.
        /// </summary>
        ViewDetailItem MainEcommerce => this;

        /// <summary>
        /// Each call creates a new ViewCell with its own control tree, so no control instance is
        /// shared between cells.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var grid = new Grid { RowSpacing = 0 };
            // The rows are Auto-sized and RowSpacing is 0, so each row is only as tall as its
            // tallest child. The code below places children only in rows 0 through 8.
            for (int row = 0; row < 11; row++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Two equal star weights split the cell width in half, one column on each side.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });

            var headerGrid = new Grid();
            // The 0.8 and 0.2 star weights give the name four fifths of the header width and the
            // arrow the remaining fifth.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            var nameLabel = new Label { FontSize = 17, VerticalOptions = LayoutOptions.Center, Style = FindStyle("lblBold") };
            nameLabel.SetBinding(Label.TextProperty, "lbName");
            Grid.SetColumn(nameLabel, 0);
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
            // The span is set before the header is added, and AddToGrid changes only row and
            // column, so the header covers both halves of row 0.
            Grid.SetColumnSpan(headerGrid, 2);
            AddToGrid(grid, headerGrid, 0, 0);

            var favoriteButton = new ButtonImageControl { HeightRequest = 30, WidthRequest = 30, HorizontalOptions = LayoutOptions.Start };
            favoriteButton.SetBinding(CachedImage.SourceProperty, "iconWishList");
            // The command comes from the view's context, and the "." parameter below passes the
            // item itself, so the command receives the product that was tapped.
            favoriteButton.SetBinding(ButtonImageControl.EventCommandProperty, new Binding("BindingContext.FavoriteCommand", source: MainEcommerce));
            favoriteButton.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");
            AddToGrid(grid, favoriteButton, 1, 0);

            var priceStack = new StackLayout { HorizontalOptions = LayoutOptions.Start, Spacing = 0, Orientation = StackOrientation.Horizontal };
            // This stack and the promotion stack share row 2, column 0. The item has to keep
            // isNotPromotion and isPromotion opposite, or both price lines show on top of each
            // other, or neither does.
            priceStack.SetBinding(VisualElement.IsVisibleProperty, "isNotPromotion");
            var priceLabel = new Label { FontSize = 15, TextColor = Color.Red, FontFamily = PlatformFont() };
            // The translated word is assigned once, when the cell is built, and is not bound.
            priceLabel.Text = Translate(priceLabel, "Price");
            priceStack.Children.Add(priceLabel);
            var priceValueLabel = new Label { FontSize = 15, TextColor = Color.Red, FontFamily = PlatformFont() };
            // {0} is currency and {1} is precio. With "$" and 1234.5, under a culture that groups
            // with commas and uses a period for decimals, the label shows ": $1,234.50".
            BindFormatted(priceValueLabel, ": {0}{1:#,##0.00}", "currency", "precio");
            priceStack.Children.Add(priceValueLabel);
            AddToGrid(grid, priceStack, 2, 0);

            var promotionPriceStack = new StackLayout { HorizontalOptions = LayoutOptions.Start, Spacing = 0, Orientation = StackOrientation.Horizontal };
            promotionPriceStack.SetBinding(VisualElement.IsVisibleProperty, "isPromotion");
            // The promotion variant uses StrikethroughLabel with the default text color, while the
            // regular variant above uses a red Label.
            var promotionPriceLabel = new StrikethroughLabel { FontSize = 15, FontFamily = PlatformFont() };
            promotionPriceLabel.Text = Translate(promotionPriceLabel, "Price");
            promotionPriceStack.Children.Add(promotionPriceLabel);
            var promotionPriceValueLabel = new StrikethroughLabel { FontSize = 15, FontFamily = PlatformFont() };
            BindFormatted(promotionPriceValueLabel, ": {0}{1:#,##0.00}", "currency", "precio");
            promotionPriceStack.Children.Add(promotionPriceValueLabel);
            AddToGrid(grid, promotionPriceStack, 2, 0);

            var totalLabel = new Label { FontSize = 15, HorizontalOptions = LayoutOptions.Start, TextColor = Color.Red, FontFamily = PlatformFont() };
            totalLabel.SetBinding(VisualElement.IsVisibleProperty, "isNotPromotion");
            // Like the price row, the two total labels share row 3 and switch on the same pair of
            // flags.
            BindFormatted(totalLabel, "Total: {0}{1:#,##0.00}", "currency", "totalAmount");
            AddToGrid(grid, totalLabel, 3, 0);

            var promotionTotalLabel = new StrikethroughLabel { FontSize = 15, HorizontalOptions = LayoutOptions.Start, FontFamily = PlatformFont() };
            promotionTotalLabel.SetBinding(VisualElement.IsVisibleProperty, "isPromotion");
            BindFormatted(promotionTotalLabel, "Total: {0}{1:#,##0.00}", "currency", "totalAmount");
            AddToGrid(grid, promotionTotalLabel, 3, 0);

            var promotionLabel = new Label { TextColor = Color.Red, FontSize = 15, HorizontalOptions = LayoutOptions.Start };
            promotionLabel.SetBinding(Label.TextProperty, "promString");
            AddToGrid(grid, promotionLabel, 4, 0);

            var promotionTotalTextLabel = new Label { TextColor = Color.Red, FontSize = 15, HorizontalOptions = LayoutOptions.Start };
            promotionTotalTextLabel.SetBinding(Label.TextProperty, "totalPromString");
            AddToGrid(grid, promotionTotalTextLabel, 5, 0);

            // Grey is used only for the last price and last quantity rows.
            var greyText = Color.FromRgb(149, 148, 149);

            var lastPriceStack = new StackLayout { HorizontalOptions = LayoutOptions.Start, Orientation = StackOrientation.Horizontal, Spacing = 0 };
            var lastPriceLabel = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Start, TextColor = greyText, FontFamily = PlatformFont() };
            lastPriceLabel.Text = Translate(lastPriceLabel, "LastPrice");
            lastPriceStack.Children.Add(lastPriceLabel);
            var lastPriceValueLabel = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Start, TextColor = greyText, FontFamily = PlatformFont() };
            BindFormatted(lastPriceValueLabel, ": {0}{1:#,##0.00}", "currency", "lastPrice");
            lastPriceStack.Children.Add(lastPriceValueLabel);
            AddToGrid(grid, lastPriceStack, 6, 0);

            var lastQuantityStack = new StackLayout { HorizontalOptions = LayoutOptions.Start, Orientation = StackOrientation.Horizontal, Spacing = 0 };
            var lastQuantityLabel = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Start, TextColor = greyText, FontFamily = PlatformFont() };
            lastQuantityLabel.Text = Translate(lastQuantityLabel, "LastQuantity");
            lastQuantityStack.Children.Add(lastQuantityLabel);
            var lastQuantityValueLabel = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Start, TextColor = greyText, FontFamily = PlatformFont() };
            // There is only one value here, so a plain Binding with a StringFormat is enough and
            // MultiBinding is not needed.
            lastQuantityValueLabel.SetBinding(Label.TextProperty, new Binding("lastQuantity", stringFormat: ": {0}"));
            lastQuantityStack.Children.Add(lastQuantityValueLabel);
            AddToGrid(grid, lastQuantityStack, 7, 0);

            var promotionIcon = new CachedImage
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(0, 0, 10, 0)
            };
            // Both this icon and the info image below sit in row 8, column 1, one aligned Start
            // and the other End, and both show only when bulletPoint is true.
            promotionIcon.SetBinding(CachedImage.SourceProperty, "Icon_promotion");
            promotionIcon.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
            AddToGrid(grid, promotionIcon, 8, 1);

            var promotionInfoImage = new CachedImage
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Source = ImageSource.FromFile("prom_info_icon"),
                HorizontalOptions = LayoutOptions.End
            };
            promotionInfoImage.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
            // A tap runs the page's InfoPromotionCommand with the item as its parameter.
            AddTapCommand(promotionInfoImage, "BindingContext.InfoPromotionCommand");
            AddToGrid(grid, promotionInfoImage, 8, 1);

            var quantityStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand };
            // The stack is placed at row 1 below, so the span covers rows 1 to 5 of column 1.
            // These are the rows that hold the favorite button, prices, totals and both promotion
            // texts on the left.
            Grid.SetRowSpan(quantityStack, 5);

            var minusButton = new CachedImage { StyleId = "minusB", WidthRequest = 40, HeightRequest = 65 };
            minusButton.SetBinding(CachedImage.SourceProperty, "minus");
            minusButton.SetValue(CachedImage.IsOpaqueProperty, true);
            AddTapCommand(minusButton, "BindingContext.MinusCommand");
            quantityStack.Children.Add(minusButton);

            var quantityEntry = new CustomEntry
            {
                BackgroundColor = Color.Transparent,
                Keyboard = Keyboard.Numeric,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(CustomEntry)),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            // Entry.Text binds TwoWay by default in Xamarin.Forms, so typed digits are written
            // back to the item's cantidad.
            quantityEntry.SetBinding(Entry.TextProperty, "cantidad");
            quantityEntry.SetBinding(CustomEntry.CompletedCommandParameterProperty, ".");
            // CompletedCommand receives the item through the "." parameter. FocusCommand gets no
            // parameter binding here.
            quantityEntry.SetBinding(CustomEntry.CompletedCommandProperty, new Binding("BindingContext.CompletedCommand", source: MainEcommerce));
            quantityEntry.SetBinding(CustomEntry.FocusCommandProperty, new Binding("BindingContext.FocusCommand", source: MainEcommerce));
            quantityStack.Children.Add(quantityEntry);

            var plusButton = new CachedImage { StyleId = "plusB", WidthRequest = 40, HeightRequest = 65 };
            plusButton.SetBinding(CachedImage.SourceProperty, "plus");
            plusButton.SetValue(CachedImage.IsOpaqueProperty, true);
            AddTapCommand(plusButton, "BindingContext.PlusCommand");
            quantityStack.Children.Add(plusButton);
            AddToGrid(grid, quantityStack, 1, 1);

            var stockStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };
            // The whole stock block shows only when the page's isShowStock is true. The labels
            // inside it switch on the item's own inStocklb and outStocklb flags.
            stockStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.isShowStock", source: MainEcommerce));
            var inStockLabel = new Label { Text = "In-Stock", FontSize = 15, TextColor = Color.Green, FontFamily = PlatformFont() };
            inStockLabel.SetBinding(VisualElement.IsVisibleProperty, "inStocklb");
            stockStack.Children.Add(inStockLabel);
            var outStockLabel = new Label { Text = "Out-Stock", FontSize = 15, TextColor = Color.Red, FontFamily = PlatformFont() };
            outStockLabel.SetBinding(VisualElement.IsVisibleProperty, "outStocklb");
            stockStack.Children.Add(outStockLabel);
            var stockLabel = new Label { FontSize = 15, FontFamily = PlatformFont() };
            stockLabel.SetBinding(Label.TextProperty, "existencias");
            // The stock count is shown only together with the "In-Stock" label and is hidden when
            // an item is out of stock.
            stockLabel.SetBinding(VisualElement.IsVisibleProperty, "inStocklb");
            stockStack.Children.Add(stockLabel);
            AddToGrid(grid, stockStack, 6, 1);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Sets the attached row and column, then adds the view. A span set earlier on the view is
        /// left unchanged.
        /// </summary>
        static void AddToGrid(Grid grid, View view, int row, int column)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            grid.Children.Add(view);
        }

        /// <summary>
        /// Binds the gesture's command through this view's context and passes the tapped item as
        /// its parameter.
        /// </summary>
        void AddTapCommand(View view, string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: MainEcommerce));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            view.GestureRecognizers.Add(tap);
        }

        static string PlatformFont()
        {
            // On any platform other than iOS, the null font family leaves the platform's default
            // font in place.
            return Device.RuntimePlatform == Device.iOS ? "SFProText-Regular" : null;
        }

        /// <summary>
        /// Runs the Extension markup extension by hand, as if it were set on Label.TextProperty of
        /// the target. The cast requires the extension to return a string or null.
        /// </summary>
        static string Translate(BindableObject target, string key)
        {
            var extension = new Extension { Text = key };
            return (string)((IMarkupExtension)extension).ProvideValue(new ValueTarget(target, Label.TextProperty));
        }

        /// <summary>
        /// Each path becomes a Binding, in argument order, so the first path fills {0} and the
        /// second fills {1} of the format.
        /// </summary>
        static void BindFormatted(BindableObject target, string format, params string[] paths)
        {
            var multiBinding = new Renmetor.Converters.MultiBinding { StringFormat = format };
            foreach (var path in paths)
                multiBinding.Bindings.Add(new Binding(path));
            // The multi-binding turns itself into a single Binding, which is then applied to the
            // target's Label.TextProperty.
            var binding = ((IMarkupExtension<Binding>)multiBinding).ProvideValue(new ValueTarget(target, Label.TextProperty));
            target.SetBinding(Label.TextProperty, binding);
        }

        /// <summary>
        /// Looks in this view's Resources first, then in the application's Resources. It returns
        /// null if the key is missing everywhere.
        /// </summary>
        Style FindStyle(string key)
        {
            object style = null;
            // A key found here ends the search. If its value is not a Style, the method returns
            // null without checking the application's resources.
            if (Resources != null && Resources.TryGetValue(key, out style))
                return style as Style;
            if (Application.Current != null && Application.Current.Resources != null)
                Application.Current.Resources.TryGetValue(key, out style);
            return style as Style;
        }

        /// <summary>
        /// A small service provider for calling ProvideValue by hand. It gives markup extensions
        /// the target object and property they would get from XAML.
        /// </summary>
        sealed class ValueTarget : IServiceProvider, IProvideValueTarget
        {
            readonly object targetObject;
            readonly object targetProperty;

            public ValueTarget(object targetObject, object targetProperty)
            {
                this.targetObject = targetObject;
                this.targetProperty = targetProperty;
            }

            public object TargetObject { get { return targetObject; } }

            public object TargetProperty { get { return targetProperty; } }

            public object GetService(Type serviceType)
            {
                // Only IProvideValueTarget is answered. Any other service request returns null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
