/*
 * Builds the order-history page. It loads the page's XAML, stores its named controls in fields,
 * and builds the list cell for one order in code. __InitComponentRuntime loads the XAML first and
 * then looks up each named element. The lookups depend on that order, because the names only exist
 * once the XAML has been loaded. OrderCellTemplate returns a new framed two-by-two grid on each
 * call. The grid's labels bind to properties of the item the cell shows, and its converter lookup
 * reaches the page's resources through the root field.
 */
using FreshMvvm;
using ImageCircle.Forms.Plugin.Abstractions;
using Renmetor.Controls;
using Renmetor.Converters;
using Renmetor.Language;
using Renmetor.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Ecommerce
{
    public partial class HistoryOrdersPage : ContentPage
    {
        /// <summary>
        /// Besides the phone controls, it resolves a second back button, down arrow and ListView
        /// with Tablet names, so both sets of fields are filled from the same XAML.
        /// </summary>
        void __InitComponentRuntime ()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::Renmetor.Pages.Ecommerce.HistoryOrdersPage));
            back = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage> (this, "back");
            search = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage> (this, "search");
            down = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage> (this, "down");
            listOrders = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView> (this, "listOrders");
            Buscar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Renmetor.Controls.RoundedCustomEntry> (this, "Buscar");
            imgErase = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image> (this, "imgErase");
            backTablet = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage> (this, "backTablet");
            downTablet = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage> (this, "downTablet");
            listOrdersTablet = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView> (this, "listOrdersTablet");
        }

        /// <summary>
        /// Builds one order row as a ViewCell entirely in code. The text, colours and font sizes
        /// come from bindings on the item, and the captions and accent colours are fixed.
        /// </summary>
        private sealed class OrderCellTemplate
        {
            /// <summary>
            /// Page whose resources are searched first for converters. When it is null,
            /// FindConverter falls back to the application's resources.
            /// </summary>
            internal HistoryOrdersPage root;

            /// <summary>
            /// Every call creates a new set of controls, so no two rows share a view. The object
            /// return type suits a DataTemplate factory.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var frame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 20f,
                    Margin = new Thickness(10),
                    Padding = new Thickness(10)
                };
                Grid.SetRow(frame, 0);
                Grid.SetColumn(frame, 0);
                // The border colour comes from each item's colorBorder, so rows can be outlined
                // differently.
                frame.SetBinding(Frame.BorderColorProperty, new Binding("colorBorder"));

                var grid = new Grid();
                // The two Auto rows size to their content. The two 0.5-star columns split the
                // width equally, so each holds half the row.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                // Order number
                var orderStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                Grid.SetRow(orderStack, 0);
                Grid.SetColumn(orderStack, 0);

                var orderCaption = new Label
                {
                    Text = "Orden",
                    TextColor = Color.FromHex("#B7C6CE")
                };
                orderCaption.SetBinding(Label.FontSizeProperty, new Binding("BodySize"));
                orderStack.Children.Add(orderCaption);

                var orderNumber = new Label
                {
                    FontAttributes = FontAttributes.Bold
                };
                // Spacing is 0 and the format adds the colon, so orderNumber 1234 appears straight
                // after the caption as "Orden: 1234".
                orderNumber.SetBinding(Label.TextProperty, new Binding("orderNumber", stringFormat: ": {0}"));
                orderNumber.SetBinding(Label.FontSizeProperty, new Binding("BodySize"));
                orderNumber.SetBinding(Label.TextColorProperty, new Binding("colorTitle"));
                orderStack.Children.Add(orderNumber);

                grid.Children.Add(orderStack);

                // Payment type
                var paymentStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                Grid.SetRow(paymentStack, 1);
                Grid.SetColumn(paymentStack, 0);

                var paymentType = new Label
                {
                    FontAttributes = FontAttributes.Bold
                };
                // If no converter is found, FindConverter returns null and the label shows the raw
                // paymentType value.
                paymentType.SetBinding(Label.TextProperty, new Binding("paymentType", converter: FindConverter("TraslateTextBinding")));
                paymentType.SetBinding(Label.FontSizeProperty, new Binding("BodySize"));
                paymentType.SetBinding(Label.TextColorProperty, new Binding("colorTitle"));
                paymentStack.Children.Add(paymentType);

                grid.Children.Add(paymentStack);

                // Amount
                var amountStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End
                };
                // The amount sits top-right, and End alignment pushes the currency and total to
                // the column's right edge.
                Grid.SetRow(amountStack, 0);
                Grid.SetColumn(amountStack, 1);

                var currency = new Label
                {
                    TextColor = Color.FromHex("#04BAE7"),
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = BoldFontFamily()
                };
                currency.SetBinding(Label.TextProperty, new Binding("currency"));
                currency.SetBinding(Label.FontSizeProperty, new Binding("SubTitleSize"));
                amountStack.Children.Add(currency);

                var totalAmount = new Label
                {
                    TextColor = Color.FromHex("#04BAE7"),
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = BoldFontFamily()
                };
                // The format adds group separators and two decimals, so 1234.5 shows as 1,234.50
                // under a culture that uses commas and points. Other cultures change both symbols.
                totalAmount.SetBinding(Label.TextProperty, new Binding("totalAmount", stringFormat: "{0:#,0.00}"));
                totalAmount.SetBinding(Label.FontSizeProperty, new Binding("SubTitleSize"));
                amountStack.Children.Add(totalAmount);

                grid.Children.Add(amountStack);

                // Creation date
                var creationDate = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = Color.FromHex("#B7C6CE")
                };
                creationDate.SetBinding(Label.TextProperty, new Binding("FechaCreacion"));
                Grid.SetRow(creationDate, 1);
                Grid.SetColumn(creationDate, 1);
                grid.Children.Add(creationDate);

                frame.Content = grid;
                cell.View = frame;
                return cell;
            }

            /// <summary>
            /// Returns the bold font for the running platform. Android needs the "file#family" form
            /// for a bundled font. Any other platform gets null, which keeps the default font.
            /// </summary>
            private static string BoldFontFamily()
            {
                if (Device.RuntimePlatform == Device.iOS)
                    return "SF-Pro-Display-Bold";
                if (Device.RuntimePlatform == Device.Android)
                    return "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";
                return null;
            }

            private IValueConverter FindConverter(string key)
            {
                object value = null;
                // Page resources are checked first, then the application's. A failed TryGetValue
                // leaves value null, and a null Application.Current skips the second lookup.
                if (root == null || !root.Resources.TryGetValue(key, out value))
                    Application.Current?.Resources.TryGetValue(key, out value);
                // The "as" cast returns null for a missing key and also for a resource that is not
                // an IValueConverter.
                return value as IValueConverter;
            }
        }
    }
}
