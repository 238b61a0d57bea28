/*
 * Builds the tablet product catalogue in code and adds a search-bar toggle. CreateItemListView
 * defines a DataTemplate that makes one framed tile per product, then hands it with ProductListOne
 * to a WrapRepeaterView that is appended to the caller's StackLayout. Inside a tile, display
 * properties bind to the product item, while taps and entry completion bind to commands on this
 * page model and pass the item itself as the parameter. Labels that show alternative prices or
 * totals share grid cells and rely on mutually exclusive item flags, so only one is visible. The
 * page-level flags isShowItemCode and isShowStock are read each time a tile is built, not once per
 * call.
 */
using FFImageLoading.Forms;
using Renmetor.Controls;
using Renmetor.ModelView;
using Xamarin.CustomControls;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        public void CreateItemListView(StackLayout body)
        {
            // Both lookups use the application resource indexer, so the keys must exist in
            // Application.Current.Resources when the list is built.
            string appColor = Application.Current.Resources["StringAppColor"].ToString();
            object secondAppColor = Application.Current.Resources["SecondAppColor"];

            // This factory runs once for each tile the repeater creates, so every control below is
            // new per product and reads page members such as stringSymbol at that moment.
            var itemTemplate = new DataTemplate(() =>
            {
                // The eight rows are code, image, name, price, secondary price, quantity, stock
                // and totals. The star weights 0.1+0.5+0.1+0.2+0.1 add up to 1.0. If 200 units
                // remain after the Auto and 14-unit rows, the image row gets 100, the quantity row
                // 40, and rows 0, 3 and 7 get 20 each.
                Grid grid = new Grid() { RowSpacing = 0 };

                // Star rows keep their share even when empty, so row 0 reserves space when the
                // item code is hidden. The Auto row 6 collapses to zero when no stock labels are
                // added.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(14) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.2, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });

                ButtonImageControl imgHeart = new ButtonImageControl
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // Source = this points the command binding at the page model rather than the
                // tile's item context. The "." binding passes the whole product item as the
                // parameter. The same pattern recurs for every tappable control below.
                imgHeart.SetBinding(CachedImage.SourceProperty, "iconWishList");
                imgHeart.SetBinding(ButtonImageControl.EventCommandProperty, new Binding() { Source = this, Path = "FavoriteCommand" });
                imgHeart.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");

                var labelTop = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.FromHex("#B7C6CE"),
                    FontAttributes = FontAttributes.Bold
                };
                labelTop.SetBinding(Label.TextProperty, "code");
                labelTop.SetBinding(Label.FontSizeProperty, "BodySize");
                // Visibility is gated twice: the label is only added when the page flag
                // isShowItemCode is set, and then it shows only if the item's own isShowItemCode
                // is true.
                labelTop.SetBinding(VisualElement.IsVisibleProperty, "isShowItemCode");

                // Assigns the imgItem member instead of a local, so after each template invocation
                // the member refers to the image of the most recently created tile.
                imgItem = new ButtonImageControl()
                {
                    LoadingPlaceholder = "notImage",
                    BitmapOptimizations = true
                };
                imgItem.SetBinding(CachedImage.SourceProperty, "source");
                imgItem.SetBinding(ButtonImageControl.EventCommandProperty, new Binding() { Source = this, Path = "ImagenCommand" });
                imgItem.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");

                var labeItemName = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    TextColor = Color.FromHex("#232323"),
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                labeItemName.SetBinding(Label.TextProperty, "name");
                var labeItemPrecio = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // The format prefixes the currency symbol and keeps two decimals, so 1234.5 with
                // symbol "$" renders as "$1,234.50" in a culture that groups with commas.
                labeItemPrecio.SetBinding(Label.TextProperty, new Binding { Path = "precio", StringFormat = stringSymbol + "{0:#,##0.00}" });

                var labelPromotionPrecio = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                labelPromotionPrecio.SetBinding(Label.TextProperty, new Binding { Path = "precioPromocion", StringFormat = stringSymbol + "{0:#,##0.00}" });

                // Shows the original price struck through when the item is a discount promotion.
                // It is bound further down, after labelPrecioDescuento is set up.
                var labeItemPreciaTachado = new StrikethroughLabel
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.FromHex("#B7C6CE"),
                    FontSize = 11
                };
                Binding labeItemPreciaTachadoBin = new Binding { Path = "precio", StringFormat = stringSymbol + "{0:#,##0.00}" };

                var labelPrecioDescuento = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 11,
                    TextColor = Color.Red
                };

                labelPrecioDescuento.SetBinding(Label.TextProperty, "promString");
                labelPrecioDescuento.SetBinding(VisualElement.IsVisibleProperty, "isBonificationPromo");
                // iOS receives the font's PostScript name, and other platforms receive a different
                // identifier string. Keep both in sync if the font asset changes.
                labelPrecioDescuento.FontFamily = Device.RuntimePlatform == Device.iOS
                    ? "SFProDisplay-Bold"
                    : "SF-Pro-Display-Bold##SF Pro Display Bold";

                labeItemPreciaTachado.SetBinding(Label.TextProperty, labeItemPreciaTachadoBin);
                labeItemPreciaTachado.SetBinding(VisualElement.IsVisibleProperty, "isDiscountPromo");
                labeItemPreciaTachado.FontFamily = Device.RuntimePlatform == Device.iOS
                    ? "SFProDisplay-Bold"
                    : "SF-Pro-Display-Bold##SF Pro Display Bold";
                labeItemPreciaTachado.SetBinding(Label.FontSizeProperty, "BodySize");

                labelPromotionPrecio.SetBinding(Label.FontSizeProperty, "BodySize");
                labelPromotionPrecio.FontFamily = Device.RuntimePlatform == Device.iOS
                   ? "SFProDisplay-Bold"
                   : "SF-Pro-Display-Bold##SF Pro Display Bold";
                // labelPromotionPrecio (isPromotion) and labeItemPrecio (isNotPromotion) occupy
                // the same grid cell. The item must keep these flags opposite, or the two prices
                // overlap or the cell stays blank.
                labelPromotionPrecio.SetBinding(VisualElement.IsVisibleProperty, "isPromotion");

                labeItemPrecio.SetBinding(Label.FontSizeProperty, "BodySize");
                labeItemPrecio.SetBinding(VisualElement.IsVisibleProperty, "isNotPromotion"); ;
                labeItemPrecio.FontFamily = Device.RuntimePlatform == Device.iOS
                   ? "SFProDisplay-Bold"
                   : "SF-Pro-Display-Bold##SF Pro Display Bold";

                var qantityImg = new StackLayout()
                {
                    Spacing = 15,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                // The three columns have equal star weights of 25, so minus, quantity and plus
                // each take one third of the quantity row.
                var quantityImgLayout = new Grid();

                quantityImgLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                quantityImgLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                quantityImgLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

                ButtonImageControl imgMinus = new ButtonImageControl
                {
                    WidthRequest = 60,
                    IsOpaque = true,
                };
                imgMinus.SetBinding(CachedImage.SourceProperty, "minus");
                imgMinus.SetBinding(ButtonImageControl.EventCommandProperty, new Binding() { Source = this, Path = "MinusCommand" });
                imgMinus.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");

                CustomEntry quantityLabel = new CustomEntry()
                {
                    BackgroundColor = Color.Transparent,
                    Keyboard = Keyboard.Numeric,
                    WidthRequest = 60,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
                };
                // Entry.Text binds two-way by default, so typed digits flow back into the item's
                // cantidad. The numeric keyboard only changes the input layout and does not reject
                // other text.
                quantityLabel.SetBinding(Entry.TextProperty, "cantidad");
                // CompletedCommand receives the item when the user finishes editing, which lets
                // the page model act on the quantity typed into this tile.
                quantityLabel.SetBinding(CustomEntry.CompletedCommandProperty, new Binding() { Source = this, Path = "CompletedCommand" });
                quantityLabel.SetBinding(CustomEntry.CompletedCommandParameterProperty, ".");


                ButtonImageControl imgPlus = new ButtonImageControl
                {
                    WidthRequest = 60,
                    IsOpaque = true,
                };
                imgPlus.SetBinding(CachedImage.SourceProperty, "plus");
                imgPlus.SetBinding(ButtonImageControl.EventCommandProperty, new Binding() { Source = this, Path = "PlusCommand" });
                imgPlus.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");

                quantityImgLayout.Children.Add(imgMinus, 0, 0);
                quantityImgLayout.Children.Add(quantityLabel, 1, 0);
                quantityImgLayout.Children.Add(imgPlus, 2, 0);

                // The grid is wrapped in a horizontal StackLayout so it can be centred in the row
                // with CenterAndExpand.
                qantityImg.Children.Add(quantityImgLayout);

                var imgPrm = new CachedImage
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 18,
                    WidthRequest = 58,
                };
                // The promotion badge is end-aligned and top-aligned, so it sits in the image
                // cell's top-right corner while the heart sits top-left.
                imgPrm.SetBinding(CachedImage.SourceProperty, "Icon_promotion");
                imgPrm.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");

                var promotionsString = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.FromHex("#94A6AF")
                };
                // This total and promotionsString3 both format totalAmount. They differ only in
                // the flag that shows them: isNotPromotion here, isBonificationPromo there.
                promotionsString.SetBinding(Label.TextProperty, new Binding { Path = "totalAmount", StringFormat = "Total: " + stringSymbol + "{0:#,##0.00}" });
                promotionsString.SetBinding(Label.FontSizeProperty, "BodySize");
                promotionsString.SetBinding(VisualElement.IsVisibleProperty, "isNotPromotion");

                var promotionsString2 = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.FromHex("#94A6AF")
                };
                // Discount promotions show totalProm rather than totalAmount as the tile total.
                promotionsString2.SetBinding(Label.TextProperty, new Binding { Path = "totalProm", StringFormat = "Total: " + stringSymbol + "{0:#,##0.00}" });
                promotionsString2.SetBinding(Label.FontSizeProperty, "BodySize");
                promotionsString2.SetBinding(VisualElement.IsVisibleProperty, "isDiscountPromo");

                var promotionsString3 = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.FromHex("#94A6AF")
                };
                promotionsString3.SetBinding(Label.TextProperty, new Binding { Path = "totalAmount", StringFormat = "Total: " + stringSymbol + "{0:#,##0.00}" });
                promotionsString3.SetBinding(Label.FontSizeProperty, "BodySize");
                promotionsString3.SetBinding(VisualElement.IsVisibleProperty, "isBonificationPromo");

                var inStocklb = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Green,
                    Text = "In-Stock"
                };
                // The fixed "In-Stock" and "Out-Stock" texts share row 6, and the item's inStocklb
                // and outStocklb flags choose which one appears.
                inStocklb.SetBinding(VisualElement.IsVisibleProperty, "inStocklb");
                inStocklb.SetBinding(Label.FontSizeProperty, "BodySize");

                var outStocklb = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Red,
                    Text = "Out-Stock"
                };
                outStocklb.SetBinding(VisualElement.IsVisibleProperty, "outStocklb");
                outStocklb.SetBinding(Label.FontSizeProperty, "BodySize");

                ButtonImageControl imgMessage = new ButtonImageControl
                {
                    WidthRequest = 20,
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.End,
                    Source = "prom_info_icon"
                };
                // The info icon appears under the same bulletPoint condition as the promotion
                // badge, and tapping it sends the item to InfoPromotionCommand.
                imgMessage.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
                imgMessage.SetBinding(ButtonImageControl.EventCommandProperty, new Binding() { Source = this, Path = "InfoPromotionCommand" });
                imgMessage.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");

                // isShowItemCode is a page member read when the tile is built, so changing it
                // later only affects tiles created after the change.
                if (isShowItemCode)
                    grid.Children.Add(labelTop, 0, 0);

                // Children that share a cell are layered in the order they are added: the heart
                // and the promotion badge (added later) draw over the product image in row 1.
                grid.Children.Add(imgItem, 0, 1);
                grid.Children.Add(imgHeart, 0, 1);
                grid.Children.Add(labeItemName, 0, 2);
                grid.Children.Add(labeItemPrecio, 0, 3);
                grid.Children.Add(labelPromotionPrecio, 0, 3);
                grid.Children.Add(labeItemPreciaTachado, 0, 4);
                grid.Children.Add(labelPrecioDescuento, 0, 4);
                grid.Children.Add(qantityImg, 0, 5);
                grid.Children.Add(imgPrm, 0, 1);
                // Row 7 holds three alternative totals and the info icon. Visibility bindings
                // decide which total shows, and the icon is end-aligned beside it.
                grid.Children.Add(promotionsString, 0, 7);
                grid.Children.Add(promotionsString2, 0, 7);
                grid.Children.Add(imgMessage, 0, 7);
                grid.Children.Add(promotionsString3, 0, 7);
                // When isShowStock is false, neither stock label is added, so their bindings never
                // apply and the Auto row 6 takes no height.
                if (isShowStock)
                {
                    grid.Children.Add(inStocklb, 0, 6);
                    grid.Children.Add(outStocklb, 0, 6);
                }
                // The frame gives each tile a rounded border and holds the whole row grid as its
                // content.
                Frame productFrame = new Frame
                {
                    Content = grid,
                    CornerRadius = 20,
                    HasShadow = false,
                    BorderColor = Color.FromHex("#B7C6CE")
                };

                // The view is returned inside a ViewCell, so the item template produces cells as
                // its items.
                return new ViewCell { View = productFrame };
            });

            // ItemsSource is assigned directly, not bound, so replacing the ProductListOne
            // property afterwards does not reach this view. Changes made to the same collection
            // instance still can, if it raises change notifications.
            WrapRepeaterView WrapList = new WrapRepeaterView()
            {
                MaxColumns = 4,
                TileHeight = 300,
                ColumnSpacing = 20,
                ItemTemplate = itemTemplate,
                ItemsSource = ProductListOne,
                RowSpacing = 10,
                Margin = new Thickness(20, 0, 20, 20)
            };

            // The repeater is appended after whatever body already contains, so calling this
            // method again adds a second catalogue.
            body.Children.Add(WrapList);
        }
        /// <summary>
        /// Flips ShowSearchBar on each call, so two calls restore the original state.
        /// </summary>
        void ChangeStatusSeachBar()
        {
            ShowSearchBar = !ShowSearchBar;
        }
    }
}
