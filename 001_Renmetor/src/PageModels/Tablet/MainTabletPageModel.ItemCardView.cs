/*
 * Builds the product card layout for the tablet main page and attaches it to a caller-supplied
 * StackLayout. A DataTemplate creates one Grid per product, wrapped in a ViewCell, and a
 * WrapRepeaterView fed from ProductListOne lays those cards out in tiles. Each label, image and
 * entry binds by path to the product it renders. Each button instead binds to a command on this
 * page model and passes the product itself as the command parameter. The currency symbol and the
 * stock flag are read from the page model when each card is built.
 */
using FFImageLoading.Forms;
using Renmetor.Controls;
using Renmetor.ModelView;
using Renmetor.Pages;
using Renmetor.Pages.Tablet;
using Xamarin.CustomControls;
using Xamarin.Forms;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
		/// <summary>
		/// Each call appends one more repeater to body, so calling it twice on the same layout
		/// shows the product list twice.
		/// </summary>
		public void CreateItemCardView(StackLayout body)
		{
            // The factory runs once for each card the repeater creates. stringSymbol and
            // isShowStock are therefore read at that moment, and a later change to either does not
            // alter cards that already exist.
            var ItemTemplate = new DataTemplate(() =>
            {
                var Quatity = new CustomEntry
                {
                    BackgroundColor = Color.Transparent,
                    Keyboard = Keyboard.Numeric,
                    WidthRequest = 50,
                    HeightRequest = 50,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // Entry.Text binds two-way by default, so whatever the user types into the box is
                // written straight back to the product's cantidad.
                Quatity.SetBinding(Entry.TextProperty, "cantidad");
                // Source = this makes the command resolve on the page model rather than on the
                // product. The "." parameter on the next line then hands the product under this
                // card to CompletedCommand.
                Quatity.SetBinding(CustomEntry.CompletedCommandProperty, new Binding { Path = "CompletedCommand", Source = this });
                Quatity.SetBinding(CustomEntry.CompletedCommandParameterProperty, ".");

                var ButtonMinus = new ButtonImageControl
                {
                    WidthRequest = 50,
                    HeightRequest = 75,
                    IsOpaque = true,
                };
                // The minus and plus images come from the product's own paths. Both buttons run
                // page-model commands that receive the product, so the two commands can tell which
                // card was tapped.
                ButtonMinus.SetBinding(CachedImage.SourceProperty, "minus");
                ButtonMinus.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Path = "MinusCommand", Source = this });
                ButtonMinus.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");

                var ButtonPlus = new ButtonImageControl
                {
                    WidthRequest = 50,
                    HeightRequest = 75,
                    IsOpaque = true,
                };
                ButtonPlus.SetBinding(CachedImage.SourceProperty, "plus");
                ButtonPlus.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Path = "PlusCommand", Source = this });
                ButtonPlus.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");

                var StackQuantity = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { ButtonMinus, Quatity, ButtonPlus },
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                // Tail truncation keeps long product names on one line instead of pushing the rows
                // below downward.
                var name = new Label { LineBreakMode = LineBreakMode.TailTruncation };
				name.SetBinding(Label.TextProperty, "lbName");
                name.SetBinding(Label.FontSizeProperty, "SubTitleSize");
                ConvertFontFamily(name);

				var LastPrice = new Label();
                var LastPriceText = new Label();
                LastPriceText.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
                LastPriceText.SetBinding(Label.FontSizeProperty, "BodySize");
                // The symbol is joined into the format string at build time. For example, a
                // lastPrice of 1234.5 with a symbol of "$" displays as "$1,234.50", with
                // separators following the current culture.
                LastPriceText.SetBinding(
                    Label.TextProperty,
                    new Binding
                    {
                        Path = "lastPrice",
                        StringFormat = stringSymbol + "{0:#,##0.00}"
                    });

                // Each "last" block pairs a fixed caption label with a bound value label. Setting
                // the caption's text after it is added to the stack has the same effect as setting
                // it before.
                var LastPriceBuilder = new StackLayout 
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Children = { LastPrice, LastPriceText },
                    Spacing = 3,
                    Orientation = StackOrientation.Horizontal    
                };
                LastPrice.SetBinding(Label.FontSizeProperty, "BodySize");
                LastPrice.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
                LastPrice.Text = "LastPrice: ";

                var LastQuantty = new Label();
                var LastQuanttyText = new Label();
                LastQuanttyText.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
                LastQuanttyText.SetBinding(Label.FontSizeProperty, "BodySize");
                LastQuanttyText.SetBinding(
                    Label.TextProperty,
                    new Binding
                    {
                        Path = "lastQuantity",
                        StringFormat = "{0}"
                    });

                var LastQuantityBuilder = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Children = { LastQuantty, LastQuanttyText },
                    Spacing = 3,
                    Orientation = StackOrientation.Horizontal
                };
                LastQuantty.SetBinding(Label.FontSizeProperty, "BodySize");
                LastQuantty.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
                LastQuantty.Text = "LastQuantity: ";

                var inStock = new Label
                {
                    Text = "In-Stock",
                    TextColor = Color.Green,
                };
                // The two stock labels have fixed text and colour. Only the product's inStocklb
                // and outStocklb flags decide which of them is shown.
                inStock.SetBinding(VisualElement.IsVisibleProperty, "inStocklb");
                inStock.SetBinding(Label.FontSizeProperty, "BodySize");

                var outStock = new Label
                {
                    Text = "Out-Stock",
                    TextColor = Color.Red,
                };
                outStock.SetBinding(VisualElement.IsVisibleProperty, "outStocklb");
                outStock.SetBinding(Label.FontSizeProperty, "BodySize");

                // Unlike the other labels, this one uses a fixed Medium size rather than a size
                // bound to the product. It shares the in-stock flag, so the existencias count is
                // hidden whenever the product is out of stock.
                var Available = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };
                Available.SetBinding(VisualElement.IsVisibleProperty, "inStocklb");
                Available.SetBinding(Label.TextProperty, "existencias");

                var Price = new Label();
                Price.TextColor = Color.Red;
                Price.SetBinding(Label.FontSizeProperty, "TextSize2");
                Price.SetBinding(
                    Label.TextProperty,
                    new Binding
                    {
                        Path = "precio",
                        StringFormat = "Price: " + stringSymbol + "{0:#,##0.00}"
                    });
                Price.HorizontalOptions = LayoutOptions.Start;

                var totalAmount = new Label();
                totalAmount.SetBinding(Label.FontSizeProperty, "TextSize2");
                totalAmount.SetBinding(
                    Label.TextProperty,
                    new Binding
                    {
                        Path = "totalAmount",
                        StringFormat = "Total: " + stringSymbol + "{0:#,##0.00}"
                    });
                totalAmount.HorizontalOptions = LayoutOptions.Start;

                var promotionLb = new Label();
                promotionLb.SetBinding(Label.FontSizeProperty, "TextSize2");
                // Both promotion amounts reuse the price format without a caption and appear only
                // when the product's bulletPoint is true. The two promotion icons below follow the
                // same flag.
                promotionLb.SetBinding(
                        Label.TextProperty,
                        new Binding
                        {
                            Path = "promString",
                            StringFormat = "" + stringSymbol + "{0:#,##0.00}"
                        });
                promotionLb.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
                promotionLb.HorizontalOptions = LayoutOptions.Start;

                var promotionTotalLb = new Label();
                promotionTotalLb.SetBinding(Label.FontSizeProperty, "TextSize2");
                promotionTotalLb.SetBinding(
                        Label.TextProperty,
                        new Binding
                        {
                            Path = "totalPromString",
                            StringFormat = "" + stringSymbol + "{0:#,##0.00}"
                        });
                promotionTotalLb.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
                promotionTotalLb.HorizontalOptions = LayoutOptions.Start;

                // The wish-list icon comes from the product, so FavoriteCommand receives the
                // product and the icon can change when iconWishList changes.
                var ButtonImage = new ButtonImageControl
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.End
                };
                ButtonImage.SetBinding(CachedImage.SourceProperty, "iconWishList");
                ButtonImage.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Path = "FavoriteCommand", Source = this });
                ButtonImage.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");

                // The product picture is tappable. ImagenCommand receives the product rather than
                // the image.
                var Image = new ButtonImageControl
                {
                    WidthRequest = 300,
                    HeightRequest = 110,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                };
                Image.SetBinding(CachedImage.SourceProperty, "source");
                Image.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Path = "ImagenCommand", Source = this });
                Image.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");

                // IconPromotion is placed in the same cell and row span as the product image and
                // is added after it, so it draws over the image's bottom-left corner. The right
                // margin keeps it off the image edge.
                var IconPromotion = new ButtonImageControl
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    WidthRequest = 30,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.End
                };
                IconPromotion.SetBinding(CachedImage.SourceProperty, "Icon_promotion");
                IconPromotion.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");

                var IconPromotionLabel = new ButtonImageControl
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Start
                };
                IconPromotionLabel.SetBinding(CachedImage.SourceProperty, "prom_info_icon");
                IconPromotionLabel.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
                IconPromotionLabel.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Path = "InfoPromotionCommand", Source = this });
                IconPromotionLabel.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");

				// The grid has ten auto-height rows and two equal half-width columns. Rows that
				// receive no view, or whose views are hidden, take no height.
				var cell = new Grid
				{
                    RowSpacing = 0,
                    Margin = new Thickness(0, 20, 0, 20),
					RowDefinitions =
					{
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }

					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
					}
				};
             
                // Grid.Children.Add takes the column first and then the row. The span settings are
                // attached properties, so setting them before the other views are added is enough
                // for the grid to honour them.
                cell.Children.Add(Image, 0, 1);
                Grid.SetRowSpan(Image, 6);
                // The name spans both columns of row 0. The wish-list icon added in column 1 of
                // the same row is added later, so it draws on top of the name's right half.
                Grid.SetColumnSpan(name, 2);
                Grid.SetRowSpan(IconPromotion, 6);
                // The quantity controls start at row 7 and span three rows, covering rows 7 to 9
                // of column 1.
                Grid.SetRowSpan(StackQuantity, 3);
            
                // Column 1 reads top to bottom as price, total, promotion amount, promotion total,
                // last price and last quantity, occupying rows 1 to 6 beside the image.
                cell.Children.Add(name, 0, 0);
                cell.Children.Add(ButtonImage, 1, 0);
                cell.Children.Add(IconPromotion, 0, 1);
                cell.Children.Add(Price, 1, 1);
                cell.Children.Add(totalAmount, 1, 2);
                cell.Children.Add(promotionLb, 1, 3);
                cell.Children.Add(promotionTotalLb, 1, 4);
                cell.Children.Add(LastPriceBuilder, 1, 5);
                cell.Children.Add(LastQuantityBuilder, 1, 6);
                cell.Children.Add(IconPromotionLabel, 0, 7);
                cell.Children.Add(StackQuantity, 1, 7);

                // The stock block is only added when the page model's flag is set at build time.
                // It goes in column 0 of row 8, below the promotion info icon.
                if (isShowStock)
                    cell.Children.Add(new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children = { inStock, outStock, Available },
                        Spacing = 1,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    }, 0, 8);

                // Each card is returned inside a ViewCell because the template is expected to
                // produce cells rather than bare views.
                return new ViewCell
                {
                    View = cell
                };
            });

            // Cards are laid out at most three per row, each tile 250 units high, with 10 units of
            // spacing between tiles. ItemsSource is set last, so the template is already in place
            // when the items are assigned.
            var Parent = new WrapRepeaterView
            {
                MaxColumns = 3,
                TileHeight = 250,
                ColumnSpacing = 10,
                RowSpacing = 10,
                ItemTemplate = ItemTemplate,
                ItemsSource = ProductListOne
            };
            body.Children.Add(Parent);

		}
    }
}
