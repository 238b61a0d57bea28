/*
 * Builds one product card as a list cell, in code rather than XAML: a framed grid with a wish-list
 * toggle, the item code, a tappable image, name, price, a minus/entry/plus quantity row, a
 * promotion and total row, and stock badges. Display properties bind to the cell's own item.
 * Commands bind to the BindingContext of the element named "MainEcommerce", which
 * FindMainEcommerce resolves. LoadDataTemplate creates every element, registers two names in a new
 * scope, then lays out, binds and nests them. FindMainEcommerce depends on the parentValues field
 * supplied by the enclosing class.
 */
namespace Renmetor.Pages.ContentViews {
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Reflection;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Internals;
    using global::Xamarin.Forms.Xaml;
    using global::FFImageLoading.Forms;
    using global::Renmetor.Controls;

    public partial class ViewMainEcommerce : global::Xamarin.Forms.ContentView {

        private sealed partial class dd {

            /// <summary>
            /// Each call returns a new ViewCell with its own controls, so list items share no
            /// elements. The result is typed as object, as data-template loaders expect.
            /// </summary>
            internal object LoadDataTemplate() {
                ViewCell viewCell = new ViewCell();
                Frame frame = new Frame();
                Grid cellGrid = new Grid();
                ButtonImageControl wishListButton = new ButtonImageControl();
                Label codeLabel = new Label();
                CachedImage productImage = new CachedImage();
                Label nameLabel = new Label();
                Label priceLabel = new Label();
                StackLayout quantityLayout = new StackLayout();
                Grid quantityGrid = new Grid();
                CachedImage minusImage = new CachedImage();
                CustomEntry quantityEntry = new CustomEntry();
                CachedImage plusImage = new CachedImage();
                Image promotionImage = new Image();
                Label totalLabel = new Label();
                Button inStockButton = new Button();
                Button outStockButton = new Button();
                CachedImage infoImage = new CachedImage();

                // The name scope is attached to the cell before any lookup, so names resolve per
                // cell; "minusB" and "plusB" in one card stay separate from those in other cards.
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(viewCell, nameScope);
                ((INameScope)nameScope).RegisterName("minusB", minusImage);
                // StyleId is only filled in when empty, so a value set elsewhere is kept.
                if (minusImage.StyleId == null)
                    minusImage.StyleId = "minusB";
                ((INameScope)nameScope).RegisterName("plusB", plusImage);
                if (plusImage.StyleId == null)
                    plusImage.StyleId = "plusB";

                // The auto rows (2, 3 and 6) take their content's height, and the star rows split
                // what is left by weight. Example: the weights total 0.1+0.5+0.2+0.1 = 0.9, so the
                // image row gets 0.5/0.9, about 56% of the leftover height.
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.2, GridUnitType.Star) });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The wish-list button and the code label share row 0. EndAndExpand pushes the
                // button right and Start keeps the code left, so they do not overlap.
                Grid.SetRow(wishListButton, 0);
                wishListButton.HorizontalOptions = LayoutOptions.EndAndExpand;
                wishListButton.SetBinding(CachedImage.SourceProperty, new Binding("iconWishList"));
                // The command comes from the page's view model through the MainEcommerce element,
                // not from the item. The "." parameter binding passes the whole item, so one
                // command serves every card.
                wishListButton.SetBinding(ButtonImageControl.EventCommandProperty, new Binding("BindingContext.FavoriteCommand", source: FindMainEcommerce(nameScope, viewCell)));
                wishListButton.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding("."));
                cellGrid.Children.Add(wishListButton);

                Grid.SetRow(codeLabel, 0);
                codeLabel.SetBinding(Label.TextProperty, new Binding("code"));
                codeLabel.FontAttributes = FontAttributes.Bold;
                // GetNamedSize turns a named size into a platform-specific number for this label.
                codeLabel.FontSize = Device.GetNamedSize(NamedSize.Default, codeLabel);
                codeLabel.HorizontalOptions = LayoutOptions.Start;
                // The font family is chosen per platform at runtime. The Android value uses the
                // file#family form, and platforms with no entry keep the default font.
                OnPlatform<string> codeFontFamily = new OnPlatform<string>();
                codeFontFamily.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "Lato-Bold" });
                codeFontFamily.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "Lato-Bold.ttf#Lato" });
                codeLabel.FontFamily = codeFontFamily;
                cellGrid.Children.Add(codeLabel);

                Grid.SetRow(productImage, 1);
                // The product image binds to "source", and tapping it runs ImagenCommand with the
                // item as its argument.
                productImage.SetBinding(CachedImage.SourceProperty, new Binding("source"));
                TapGestureRecognizer productTap = new TapGestureRecognizer();
                productTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ImagenCommand", source: FindMainEcommerce(nameScope, viewCell)));
                productTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                productImage.GestureRecognizers.Add(productTap);
                cellGrid.Children.Add(productImage);

                Grid.SetRow(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("name"));
                nameLabel.FontAttributes = FontAttributes.Bold;
                nameLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, nameLabel);
                nameLabel.HorizontalOptions = LayoutOptions.Center;
                cellGrid.Children.Add(nameLabel);

                Grid.SetRow(priceLabel, 3);
                // "{0:C}" formats the price as currency in the current culture. Example: 12.5
                // shows as "$12.50" under en-US.
                priceLabel.SetBinding(Label.TextProperty, new Binding("precio", stringFormat: "{0:C}"));
                priceLabel.FontAttributes = FontAttributes.Bold;
                priceLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, priceLabel);
                priceLabel.HorizontalOptions = LayoutOptions.Center;
                cellGrid.Children.Add(priceLabel);

                // The horizontal stack centres the quantity grid in row 4; its 15-unit spacing
                // only matters if more children are added.
                quantityLayout.Spacing = 15.0;
                quantityLayout.Orientation = StackOrientation.Horizontal;
                Grid.SetRow(quantityLayout, 4);
                quantityLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;

                // All three columns have equal star weights of 25, so each gets one third of the
                // width. The 60-unit width requests below then size each part.
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

                // The minus image is registered as "minusB" above. Its tap sends the item to
                // MinusCommand, which is expected to lower the item's quantity.
                minusImage.WidthRequest = 60.0;
                Grid.SetColumn(minusImage, 0);
                minusImage.SetBinding(CachedImage.SourceProperty, new Binding("minus"));
                minusImage.IsOpaque = true;
                TapGestureRecognizer minusTap = new TapGestureRecognizer();
                minusTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.MinusCommand", source: FindMainEcommerce(nameScope, viewCell)));
                minusTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                minusImage.GestureRecognizers.Add(minusTap);
                quantityGrid.Children.Add(minusImage);

                // The entry shows the item's "cantidad" value with a numeric keyboard. On
                // completion it passes the whole item to CompletedCommand, so the view model reads
                // the edited value from the item rather than from this control.
                quantityEntry.SetBinding(Entry.TextProperty, new Binding("cantidad"));
                quantityEntry.SetBinding(CustomEntry.CompletedCommandParameterProperty, new Binding("."));
                Grid.SetColumn(quantityEntry, 1);
                // The command binding is set after its parameter binding. Both resolve against
                // different sources: the command against MainEcommerce and the parameter against
                // the item.
                quantityEntry.SetBinding(CustomEntry.CompletedCommandProperty, new Binding("BindingContext.CompletedCommand", source: FindMainEcommerce(nameScope, viewCell)));
                quantityEntry.BackgroundColor = Color.Transparent;
                quantityEntry.Keyboard = Keyboard.Numeric;
                quantityEntry.FontSize = Device.GetNamedSize(NamedSize.Medium, quantityEntry);
                quantityEntry.WidthRequest = 60.0;
                quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
                quantityGrid.Children.Add(quantityEntry);

                // The plus image mirrors the minus image in column 2 and sends the item to
                // PlusCommand.
                plusImage.WidthRequest = 60.0;
                Grid.SetColumn(plusImage, 2);
                plusImage.SetBinding(CachedImage.SourceProperty, new Binding("plus"));
                plusImage.IsOpaque = true;
                TapGestureRecognizer plusTap = new TapGestureRecognizer();
                plusTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlusCommand", source: FindMainEcommerce(nameScope, viewCell)));
                plusTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                plusImage.GestureRecognizers.Add(plusTap);
                quantityGrid.Children.Add(plusImage);

                quantityLayout.Children.Add(quantityGrid);
                cellGrid.Children.Add(quantityLayout);

                // The promotion icon and the info icon both bind visibility to "bulletPoint", so
                // they show and hide together. Both share row 5 with the total label, at start and
                // end, with the total centred between them.
                promotionImage.SetBinding(Image.SourceProperty, new Binding("Icon_promotion"));
                promotionImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("bulletPoint"));
                promotionImage.VerticalOptions = LayoutOptions.End;
                promotionImage.HorizontalOptions = LayoutOptions.Start;
                Grid.SetRow(promotionImage, 5);
                promotionImage.HeightRequest = 30.0;
                promotionImage.WidthRequest = 30.0;
                cellGrid.Children.Add(promotionImage);

                Grid.SetRow(totalLabel, 5);
                // The total is formatted as currency the same way as the price.
                totalLabel.SetBinding(Label.TextProperty, new Binding("totalAmount", stringFormat: "{0:C}"));
                totalLabel.HorizontalOptions = LayoutOptions.Center;
                totalLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, totalLabel);
                cellGrid.Children.Add(totalLabel);

                // Both stock buttons sit in row 6, centred, and each shows only when its flag is
                // true. If "inStocklb" and "outStocklb" are both true, the buttons overlap in the
                // same spot.
                Grid.SetRow(inStockButton, 6);
                inStockButton.Text = "InStock";
                inStockButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("inStocklb"));
                inStockButton.HorizontalOptions = LayoutOptions.Center;
                inStockButton.FontSize = Device.GetNamedSize(NamedSize.Default, inStockButton);
                inStockButton.TextColor = Color.White;
                inStockButton.BackgroundColor = Color.LimeGreen;
                cellGrid.Children.Add(inStockButton);

                Grid.SetRow(outStockButton, 6);
                outStockButton.Text = "OutStock";
                outStockButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("outStocklb"));
                outStockButton.HorizontalOptions = LayoutOptions.Center;
                outStockButton.FontSize = Device.GetNamedSize(NamedSize.Default, outStockButton);
                outStockButton.TextColor = Color.White;
                outStockButton.BackgroundColor = Color.OrangeRed;
                cellGrid.Children.Add(outStockButton);

                infoImage.WidthRequest = 30.0;
                infoImage.HeightRequest = 30.0;
                // The info icon's source is a fixed resource name converted once through
                // FFImageLoading's converter, not a binding.
                infoImage.SetValue(CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("prom_info_icon"));
                Grid.SetRow(infoImage, 5);
                infoImage.HorizontalOptions = LayoutOptions.End;
                infoImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("bulletPoint"));
                TapGestureRecognizer infoTap = new TapGestureRecognizer();
                infoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.InfoPromotionCommand", source: FindMainEcommerce(nameScope, viewCell)));
                infoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                infoImage.GestureRecognizers.Add(infoTap);
                cellGrid.Children.Add(infoImage);

                // The frame wraps the whole grid, and the cell shows the frame as its view.
                frame.Content = cellGrid;
                viewCell.View = frame;
                return viewCell;
            }

            /// <summary>
            /// This lookup runs again for each command binding, once per target, each time a cell
            /// is built, and returns the element registered as "MainEcommerce" to use as the
            /// binding source. The search starts from the targets passed in, here the cell with its
            /// name scope, and continues through parentValues so the name can be found in an outer
            /// scope.
            /// </summary>
            private object FindMainEcommerce(INameScope nameScope, params object[] targets) {
                // The cell comes first, followed by the parent chain. Example: 1 target plus 3
                // parent values gives a 4-slot array with the cell at index 0.
                object[] targetObjects = new object[targets.Length + parentValues.Length];
                Array.Copy(targets, 0, targetObjects, 0, targets.Length);
                Array.Copy(parentValues, 0, targetObjects, targets.Length, parentValues.Length);
                // The provider presents these objects as the target chain of a Binding's Source
                // property, with the cell's name scope for the search.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(targetObjects, typeof(BindingExtension).GetRuntimeProperty("Source"), nameScope);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                // One object is registered under both services, so the reference extension can get
                // the target chain and the name lookup from the same provider.
                serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
                serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
                ReferenceExtension reference = new ReferenceExtension { Name = "MainEcommerce" };
                return ((IMarkupExtension)reference).ProvideValue(serviceProvider);
            }
        }
    }
}
