/*
 * Builds, in code, the card that shows one product in a tablet layout: a rounded frame around a
 * two-column grid with a header, price and total rows, promotion text, last price, code and a
 * quantity stepper. Every label binds by property name to the product item that becomes the card's
 * binding context. The tap gestures and the quantity entry's completed command instead bind to
 * commands on the BindingContext of MainTablet and pass the item itself as the parameter.
 * Translated titles and the two-value price bindings come from running markup extensions by hand
 * through a minimal XAML service provider. Promotion and non-promotion variants share grid cells
 * and are switched by the item's isPromotion and isNotPromotion flags.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using Renmetor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using MultiBinding = Renmetor.Converters.MultiBinding;

namespace Renmetor.Pages.ContentViews.Tablet
{
    public partial class ViewSmallProduct : ContentView
    {
        private ContentView LoadDataTemplate()
        {
            // Shared by the last-price and code labels below, so those secondary lines use one
            // muted color.
            var gray = Color.FromHex("#959495");

            // The border color is read from the application resources, so a "BackgroundAlert"
            // entry holding a Color must exist before this runs, or the lookup or the cast fails.
            var frame = new Frame()
            {
                Margin = new Thickness(17,20,0,0),
                CornerRadius = 20,
                BorderColor = (Color) Application.Current.Resources["BackgroundAlert"],
                HasShadow = false
            };

            var content = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical
            };

            // Row 0 is a fixed 57 units for the header and the other seven rows size to their
            // content. The two equal star columns put the product details on the left and the
            // quantity stepper on the right.
            var grid = new Grid()
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition(){ Height = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("57") },
                    new RowDefinition(){ Height = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                    new RowDefinition(){ Height = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                    new RowDefinition(){ Height = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                    new RowDefinition(){ Height = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                    new RowDefinition(){ Height = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                    new RowDefinition(){ Height = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                    new RowDefinition(){ Height = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto") }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(){ Width = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.50*") },
                    new ColumnDefinition(){ Width = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.50*") }
                }
            };

            // The header spans both outer columns and splits its own width 0.8 to 0.2; for
            // example, a 500-unit-wide header gives the name 400 units and the arrow image 100.
            var header = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(){ Width = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.8*") },
                    new ColumnDefinition(){ Width = (GridLength) new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.2*") }
                }
            };
            Grid.SetColumn(header, 0);
            Grid.SetColumnSpan(header, 2);
            Grid.SetRow(header, 0);

            var nameLabel = new Label()
            {
                FontSize = 17,
                VerticalOptions = LayoutOptions.Start,
                TextColor = (Color) Application.Current.Resources["BackgroundAlert"]
            };
            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, "name");
            header.Children.Add(nameLabel);

            var detailImage = new CachedImage()
            {
                Source = "adelante",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(5)
            };
            Grid.SetColumn(detailImage, 1);
            // Tapping the arrow runs ImagenCommand from MainTablet's BindingContext with this
            // card's item as the parameter.
            detailImage.GestureRecognizers.Add(CreateTapGesture("BindingContext.ImagenCommand"));
            header.Children.Add(detailImage);
            grid.Children.Add(header);

            //area de precio
            var priceLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(priceLayout, 0);
            Grid.SetRow(priceLayout, 2);
            // This layout and promotionPriceLayout below sit in the same cell (row 2, column 0).
            // Only the one whose flag is true is visible, so the item should set exactly one of
            // the two flags; if both are true, the layouts overlap.
            priceLayout.SetBinding(VisualElement.IsVisibleProperty, "isNotPromotion");

            var priceTitle = new Label()
            {
                FontSize = 15,
                TextColor = (Color) Application.Current.Resources["AppColor"],
                FontFamily = IosFontFamily()
            };
            // The title is resolved once when the card is built rather than bound, so it keeps the
            // text produced at that moment.
            priceTitle.Text = Translate("Price", priceTitle);
            priceLayout.Children.Add(priceTitle);

            var priceValue = new Label()
            {
                FontSize = 15,
                TextColor = (Color) Application.Current.Resources["AppColor"],
                FontFamily = IosFontFamily()
            };
            // Joins the item's currency and precio into one string. Formatted with String.Format
            // under an en-US culture, "$" and 1234.5 give ": $1,234.50". The group and decimal
            // marks follow the active culture.
            SetMultiBinding(priceValue, ": {0}{1:#,##0.00}", "currency", "precio");
            priceLayout.Children.Add(priceValue);
            grid.Children.Add(priceLayout);

            var promotionPriceLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(promotionPriceLayout, 0);
            Grid.SetRow(promotionPriceLayout, 2);
            promotionPriceLayout.SetBinding(VisualElement.IsVisibleProperty, "isPromotion");

            // The promotion variant repeats the plain price with StrikethroughLabel and sets no
            // text color, so it takes that control's default.
            var promotionPriceTitle = new StrikethroughLabel()
            {
                FontSize = 15,
                FontFamily = IosFontFamily()
            };
            promotionPriceTitle.Text = Translate("Price", promotionPriceTitle);
            promotionPriceLayout.Children.Add(promotionPriceTitle);

            var promotionPriceValue = new StrikethroughLabel()
            {
                FontSize = 15,
                FontFamily = IosFontFamily()
            };
            SetMultiBinding(promotionPriceValue, ": {0}{1:#,##0.00}", "currency", "precio");
            promotionPriceLayout.Children.Add(promotionPriceValue);
            grid.Children.Add(promotionPriceLayout);

            var totalLabel = new Label()
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = IosFontFamily()
            };
            Grid.SetColumn(totalLabel, 0);
            Grid.SetRow(totalLabel, 3);
            totalLabel.SetBinding(VisualElement.IsVisibleProperty, "isNotPromotion");
            // Shares row 3 with promotionTotalLabel and is shown under the opposite flag, in the
            // same way as the price pair in row 2.
            SetMultiBinding(totalLabel, "Total: {0}{1:#,##0.00}", "currency", "totalAmount");
            grid.Children.Add(totalLabel);

            var promotionTotalLabel = new StrikethroughLabel()
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = IosFontFamily()
            };
            Grid.SetColumn(promotionTotalLabel, 0);
            Grid.SetRow(promotionTotalLabel, 3);
            promotionTotalLabel.SetBinding(VisualElement.IsVisibleProperty, "isPromotion");
            SetMultiBinding(promotionTotalLabel, "Total: {0}{1:#,##0.00}", "currency", "totalAmount");
            grid.Children.Add(promotionTotalLabel);

            var promotionLabel = new Label()
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Red
            };
            Grid.SetColumn(promotionLabel, 0);
            Grid.SetRow(promotionLabel, 4);
            // Rows 4 and 5 have no visibility binding, so the red promotion texts are always laid
            // out and show whatever promString and totalPromString hold.
            promotionLabel.SetBinding(Label.TextProperty, "promString");
            grid.Children.Add(promotionLabel);

            var totalPromotionLabel = new Label()
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Red
            };
            Grid.SetColumn(totalPromotionLabel, 0);
            Grid.SetRow(totalPromotionLabel, 5);
            totalPromotionLabel.SetBinding(Label.TextProperty, "totalPromString");
            grid.Children.Add(totalPromotionLabel);

            //Last Price
            var lastPriceLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(lastPriceLayout, 6);
            Grid.SetColumn(lastPriceLayout, 0);

            var lastPriceTitle = new Label()
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = gray,
                FontFamily = IosFontFamily()
            };
            lastPriceTitle.Text = Translate("LastPrice", lastPriceTitle);
            lastPriceLayout.Children.Add(lastPriceTitle);

            var lastPriceValue = new Label()
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = gray,
                FontFamily = IosFontFamily()
            };
            // Uses the same currency-plus-number format as the price, here applied to the item's
            // lastPrice.
            SetMultiBinding(lastPriceValue, ": {0}{1:#,##0.00}", "currency", "lastPrice");
            lastPriceLayout.Children.Add(lastPriceValue);
            grid.Children.Add(lastPriceLayout);

            //Code
            var codeLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(codeLayout, 7);
            Grid.SetColumn(codeLayout, 0);

            var codeTitle = new Label()
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = gray,
                FontFamily = IosFontFamily()
            };
            codeTitle.Text = Translate("Code", codeTitle);
            codeLayout.Children.Add(codeTitle);

            // A fixed separator between the translated title and the bound code, because the code
            // is a single binding and not a formatted pair.
            codeLayout.Children.Add(new Label()
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = " : ",
                TextColor = gray,
                FontFamily = IosFontFamily()
            });

            var codeValue = new Label()
            {
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = gray,
                FontFamily = IosFontFamily()
            };
            codeValue.SetBinding(Label.TextProperty, "code");
            codeLayout.Children.Add(codeValue);
            grid.Children.Add(codeLayout);

            // Column 1 spanning six rows covers rows 2 through 7, so the stepper sits beside every
            // detail line below the header.
            var quantityLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(quantityLayout, 1);
            Grid.SetRow(quantityLayout, 2);
            Grid.SetRowSpan(quantityLayout, 6);

            var minusImage = new CachedImage()
            {
                WidthRequest = 40,
                HeightRequest = 65,
                IsOpaque = true,
                StyleId = "minusB"
            };
            // The item supplies the minus image through its "minus" property. This lets the item
            // change the button's look, for instance to show a disabled state.
            minusImage.SetBinding(CachedImage.SourceProperty, "minus");
            minusImage.GestureRecognizers.Add(CreateTapGesture("BindingContext.MinusCommand"));
            quantityLayout.Children.Add(minusImage);

            var quantityEntry = new CustomEntry()
            {
                BackgroundColor = Color.Transparent,
                Keyboard = Keyboard.Numeric,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            // Binds the entry text straight to the item's cantidad. Typed input reaches the item
            // through this binding, and the completed command below is then called with the item.
            quantityEntry.SetBinding(Entry.TextProperty, "cantidad");
            // "." binds the parameter to the item itself, so the command receives the whole
            // product and not only the typed text.
            quantityEntry.SetBinding(CustomEntry.CompletedCommandParameterProperty, ".");
            // The source is whatever MainTablet refers to when this line runs. Reassigning
            // MainTablet later does not move existing cards to the new object, so the method must
            // run after MainTablet is set.
            quantityEntry.SetBinding(CustomEntry.CompletedCommandProperty, new Binding("BindingContext.CompletedCommand", source: MainTablet));
            quantityLayout.Children.Add(quantityEntry);

            var plusImage = new CachedImage()
            {
                WidthRequest = 40,
                HeightRequest = 65,
                IsOpaque = true,
                StyleId = "plusB"
            };
            plusImage.SetBinding(CachedImage.SourceProperty, "plus");
            plusImage.GestureRecognizers.Add(CreateTapGesture("BindingContext.PlusCommand"));
            quantityLayout.Children.Add(plusImage);
            grid.Children.Add(quantityLayout);

            content.Children.Add(grid);
            frame.Content = content;
            // Frame derives from ContentView, so the frame is returned as the method's ContentView
            // result.
            return frame;
        }

        /// <summary>
        /// Returns a fresh recognizer on each call; each element needs its own, because one
        /// recognizer takes its binding context from the view it is attached to.
        /// </summary>
        private TapGestureRecognizer CreateTapGesture(string commandPath)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: MainTablet));
            // "." resolves against the binding context that the gesture gets from its view, which
            // is the card's item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tapGesture;
        }

        /// <summary>
        /// Runs Language.Extension with the key as its Text, targeting the label's Text property,
        /// and casts the result to string. A non-string result throws an InvalidCastException.
        /// </summary>
        private static string Translate(string key, Label target)
        {
            return (string) ProvideValue(new Language.Extension { Text = key }, target, Label.TextProperty);
        }

        private static void SetMultiBinding(Label target, string stringFormat, string firstPath, string secondPath)
        {
            // This is the Renmetor.Converters.MultiBinding type named by the alias at the top, not
            // the Xamarin.Forms one. Each inner Binding resolves its path against the label's
            // binding context.
            var multiBinding = new MultiBinding
            {
                StringFormat = stringFormat,
                Bindings =
                {
                    new Binding(firstPath),
                    new Binding(secondPath)
                }
            };
            // The extension's ProvideValue result must be a BindingBase for this cast to succeed,
            // and that result becomes the label's Text binding.
            target.SetBinding(Label.TextProperty, (BindingBase) ProvideValue(multiBinding, target, Label.TextProperty));
        }

        /// <summary>
        /// Stands in for the XAML loader when an extension is run from code. The object chain holds
        /// only the target, so an extension that walks up to parents finds none.
        /// </summary>
        private static object ProvideValue(IMarkupExtension extension, object target, object targetProperty)
        {
            var serviceProvider = new XamlServiceProvider();
            var valueTarget = new SimpleValueTargetProvider(new[] { target }, targetProperty, null);
            serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
            // The same provider is registered under both service types, so an extension that asks
            // for either interface receives it.
            serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
            return extension.ProvideValue(serviceProvider);
        }

        /// <summary>
        /// OnPlatform converts implicitly to the value for the running platform. Only iOS has an
        /// entry, so other platforms get default(string), which is null, and keep the platform's
        /// default font.
        /// </summary>
        private static string IosFontFamily()
        {
            var fontFamily = new OnPlatform<string>();
            fontFamily.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "SFProText-Regular" });
            return fontFamily;
        }
    }
}
