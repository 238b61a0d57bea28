/*
 * Builds the per-item cell template for a product list. Each cell is a Frame around a
 * single-column, seven-row Grid whose controls bind to properties of the item. Those properties
 * include the code, image, name, price, quantity, total and stock flags. Command bindings use this
 * ContentView as their source, so paths like "BindingContext.PlusCommand" reach the view's own
 * binding context rather than the item. Each command receives the item itself through a "."
 * parameter binding, and CreateTapGesture wraps that pattern for image taps.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using Renmetor.Controls;
using Xamarin.Forms;

namespace Renmetor.Pages.ContentViews
{
    public partial class ViewMainEcommerce : ContentView
    {
        /// <summary>
        /// The factory lambda runs for each realized cell, so every cell gets its own fresh set of
        /// controls. It returns a ViewCell, which fits a list that expects cells rather than plain
        /// views.
        /// </summary>
        private DataTemplate CreateProductTemplate()
        {
            return new DataTemplate(() =>
            {
                // Star rows split the space left after the Auto rows in the ratio 0.1:0.5:0.2:0.1.
                // For example, the image row gets 0.5/0.9, about 56%. The Auto rows size
                // themselves to the name label, the price label and the stock buttons.
                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition() {Height = new GridLength(0.1, GridUnitType.Star)},
                        new RowDefinition() {Height = new GridLength(0.5, GridUnitType.Star)},
                        new RowDefinition() {Height = GridLength.Auto},
                        new RowDefinition() {Height = GridLength.Auto},
                        new RowDefinition() {Height = new GridLength(0.2, GridUnitType.Star)},
                        new RowDefinition() {Height = new GridLength(0.1, GridUnitType.Star)},
                        new RowDefinition() {Height = GridLength.Auto},
                    }
                };

                var heartCachedImage = new ButtonImageControl
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                // Paths given without a source resolve against the cell's binding context, which
                // is the list item.
                heartCachedImage.SetBinding(CachedImage.SourceProperty, "iconWishList");
                // With source set to this, the path reads this view's
                // BindingContext.FavoriteCommand, so the command lives on the view-level context
                // rather than on each item. If that context has no such property, the binding
                // leaves the command unset.
                heartCachedImage.SetBinding(ButtonImageControl.EventCommandProperty, new Binding("BindingContext.FavoriteCommand", source: this));
                // The "." path binds the parameter to the whole item, so the command can tell
                // which product was tapped.
                heartCachedImage.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");
                // This shares row 0 with codeLabel. The heart aligns to the end and the code to
                // the start, so they sit at opposite edges of the same cell.
                grid.Children.Add(heartCachedImage, 0, 0);

                var codeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = new OnPlatform<string>
                    {
                        Platforms =
                        {
                            new On
                            {
                                // The platform list picks the font family. iOS takes the font
                                // name, while Android takes the "file#family" form. Any other
                                // platform keeps the default font.
                                Platform = new List<string> { Device.iOS },
                                Value = "Lato-Bold"
                            },
                            new On
                            {
                                Platform = new List<string> { Device.Android },
                                Value = "Lato-Bold.ttf#Lato"
                            }
                        }
                    }
                };
                codeLabel.SetBinding(Label.TextProperty, "code");
                grid.Children.Add(codeLabel, 0, 0);

                var cachedImage = new CachedImage();
                cachedImage.SetBinding(CachedImage.SourceProperty, "source");
                cachedImage.GestureRecognizers.Add(CreateTapGesture("BindingContext.ImagenCommand"));
                grid.Children.Add(cachedImage, 0, 1);

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                };
                nameLabel.SetBinding(Label.TextProperty, "name");
                grid.Children.Add(nameLabel, 0, 2);

                var priceLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                // The "{0:C}" format renders the value as currency in the current culture. For
                // example, 12.5 shows as "$12.50" under en-US.
                priceLabel.SetBinding(Label.TextProperty, new Binding("precio", stringFormat: "{0:C}"));
                grid.Children.Add(priceLabel, 0, 3);

                // The minus, entry and plus controls are not placed in the main grid directly.
                // They go into quantityGrid below.
                var minusCachedImage = new CachedImage
                {
                    WidthRequest = 60,
                    StyleId = "minusB",
                    IsOpaque = true,
                };
                minusCachedImage.SetBinding(CachedImage.SourceProperty, "minus");
                minusCachedImage.GestureRecognizers.Add(CreateTapGesture("BindingContext.MinusCommand"));

                var numberEntry = new CustomEntry
                {
                    BackgroundColor = Color.Transparent,
                    Keyboard = Keyboard.Numeric,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                    WidthRequest = 60,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                // Entry text bindings are two-way by default, so digits the user types are written
                // back to the item's cantidad. The binding converts the string to that property's
                // type.
                numberEntry.SetBinding(Entry.TextProperty, "cantidad");
                numberEntry.SetBinding(CustomEntry.CompletedCommandParameterProperty, ".");
                // When editing completes, the view-level CompletedCommand runs with the item as
                // its parameter, as bound on the line before.
                numberEntry.SetBinding(CustomEntry.CompletedCommandProperty, new Binding("BindingContext.CompletedCommand", source: this));

                var plusCachedImage = new CachedImage
                {
                    WidthRequest = 60,
                    StyleId = "plusB",
                    IsOpaque = true,
                };
                plusCachedImage.SetBinding(CachedImage.SourceProperty, "plus");
                plusCachedImage.GestureRecognizers.Add(CreateTapGesture("BindingContext.PlusCommand"));

                // The three star widths are equal (25 each), so the minus image, the entry and the
                // plus image each take a third of the width.
                var quantityGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition() {Width = new GridLength(25, GridUnitType.Star)},
                        new ColumnDefinition() {Width = new GridLength(25, GridUnitType.Star)},
                        new ColumnDefinition() {Width = new GridLength(25, GridUnitType.Star)},
                    }
                };
                quantityGrid.Children.Add(minusCachedImage, 0, 0);
                quantityGrid.Children.Add(numberEntry, 1, 0);
                quantityGrid.Children.Add(plusCachedImage, 2, 0);

                // The StackLayout only wraps quantityGrid so that CenterAndExpand can center the
                // quantity controls within row 4.
                var stackLayoutProduct = new StackLayout
                {
                    Spacing = 15,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        quantityGrid
                    }
                };
                grid.Children.Add(stackLayoutProduct, 0, 4);

                var promoImage = new Image
                {
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Start,
                    HeightRequest = 30,
                    WidthRequest = 30,
                };
                promoImage.SetBinding(Image.SourceProperty, "Icon_promotion");
                // This icon and promoInfoImage both show only when bulletPoint is true. The total
                // label shares row 5 and stays centered between the start-aligned icon and the
                // end-aligned info icon.
                promoImage.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
                grid.Children.Add(promoImage, 0, 5);

                var totalLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                totalLabel.SetBinding(Label.TextProperty, new Binding("totalAmount", stringFormat: "{0:C}"));
                grid.Children.Add(totalLabel, 0, 5);

                var promoInfoImage = new CachedImage
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = "prom_info_icon",
                    HorizontalOptions = LayoutOptions.End
                };
                promoInfoImage.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
                // A tap on the info icon runs InfoPromotionCommand with the item as its parameter.
                promoInfoImage.GestureRecognizers.Add(CreateTapGesture("BindingContext.InfoPromotionCommand"));
                grid.Children.Add(promoInfoImage, 0, 5);

                var inStockButton = new Button
                {
                    Text = "InStock",
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Button)),
                    TextColor = Color.White,
                    BackgroundColor = Color.LimeGreen,
                };
                // Both stock buttons occupy row 6 and have no command. The item's inStocklb and
                // outStocklb flags decide which of them is visible.
                inStockButton.SetBinding(VisualElement.IsVisibleProperty, "inStocklb");
                grid.Children.Add(inStockButton, 0, 6);

                var outStockButton = new Button
                {
                    Text = "OutStock",
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Button)),
                    TextColor = Color.White,
                    BackgroundColor = Color.OrangeRed
                };
                outStockButton.SetBinding(VisualElement.IsVisibleProperty, "outStocklb");
                grid.Children.Add(outStockButton, 0, 6);

                // The Frame wraps the grid, and the ViewCell below hosts the Frame as the cell's
                // view.
                var frame = new Frame
                {
                    Content = grid
                };

                ViewCell viewCell = new ViewCell
                {
                    View = frame
                };

                return viewCell;
            });
        }

        /// <summary>
        /// The command path resolves against this view, so callers pass paths that begin with
        /// "BindingContext." to reach the view-level commands. The parameter binding has no source,
        /// so it resolves against the context the recognizer inherits from its host control, which
        /// is the list item in a cell.
        /// </summary>
        private TapGestureRecognizer CreateTapGesture(string commandPath)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tapGesture;
        }
    }
}
