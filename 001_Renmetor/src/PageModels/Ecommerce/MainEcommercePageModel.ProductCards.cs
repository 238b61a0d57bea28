/*
 * Builds the product-card section of the e-commerce main page and the category banner above or
 * below it. CreateItemView defines a DataTemplate whose factory builds one card per product: a
 * Grid of controls inside a rounded Frame, wrapped in a ViewCell. Display properties such as name,
 * prices, quantity and visibility flags bind to the product item, while commands bind to this page
 * model and receive the item as their parameter. The template feeds a two-column WrapRepeaterView
 * filled from a snapshot of ProductListOne. Page-model state read here includes stringSymbol for
 * price prefixes, isShowItemCode and isShowStock (checked each time a card is built) and imgItem,
 * which is overwritten by every card.
 */
using System.Linq;
using FFImageLoading;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Renmetor.Controls;
using FFImageLoading.Forms;
using Renmetor.ModelView;
using Renmetor.Pages;
using Renmetor.Pages.Ecommerce;
using Renmetor.Services;
using Xamarin.CustomControls;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        /// <summary>
        /// Appends a wrapping grid of product cards to the end of body; calling it twice adds a
        /// second repeater rather than replacing the first.
        /// </summary>
        public void CreateItemView(StackLayout body)
        {

            // Read once, outside the template, and reused by every card; the resource's string
            // form must be a hex colour because Color.FromHex parses it for the name label.
            var stringColor = Application.Current.Resources["StringAppColor"].ToString();

			var stringPromColor = Application.Current.Resources["SecondAppColor"];
            
            // The factory runs once per card, so each product gets its own controls. Bindings
            // without a Source resolve against the card's item (its BindingContext), and bindings
            // with Source = this resolve against the page model.
            var temp = new DataTemplate(() =>
            {
                //create the text fields for each property we want to appear

                var grid = new Grid()
                {
                    RowSpacing = 0,
                };
                // Rows 0–8: the star rows split what is left of the fixed 350 tile height, after
                // the Auto rows and the 14-unit row, in the ratio .1:.5:.1:.2:.1. For example,
                // with 250 units left over, row 1 (the image) gets 125 and each .1 row gets 25.
                // The row-0 space stays even when no item code is placed there.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.5, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(14, GridUnitType.Absolute) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.2, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                // Shares row 1 with the product image and, being added after it, draws over the
                // image's top-left corner.
                var iconFavorite = new ButtonImageControl()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                };
                iconFavorite.SetBinding(CachedImage.SourceProperty, "iconWishList");
                iconFavorite.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Source = this, Path = "FavoriteCommand" });
                // Path "." passes the whole product item to FavoriteCommand, so the page model
                // knows which product was tapped.
                iconFavorite.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding { Path = "." });

                // Placed in row 0 only when the page model's isShowItemCode is true as the card is
                // built; its visibility is also bound to the item's own isShowItemCode.
                var itemCode = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand, FontAttributes = FontAttributes.Bold, LineBreakMode = LineBreakMode.TailTruncation};
                itemCode.TextColor = Color.FromHex("#B7C6CE");
                itemCode.SetBinding(Label.TextProperty, "code");
                itemCode.SetBinding(Label.FontSizeProperty, "BodySize");
                itemCode.SetBinding(Label.IsVisibleProperty, "isShowItemCode");

                // Stored in the page-model field rather than a local variable, so once the
                // repeater has built its cards, imgItem refers to the image of the last card
                // created.
                this.imgItem = new ButtonImageControl
                {
                    BitmapOptimizations = true,
                    LoadingPlaceholder = "notImage"
                };
                this.imgItem.SetBinding(CachedImage.SourceProperty, "source");
                this.imgItem.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Source = this, Path = "ImagenCommand" });
                this.imgItem.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding { Path = "." });

                var name = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    TextColor = Color.FromHex(stringColor)
                };
                name.SetBinding(Label.TextProperty, "name");
                name.LineBreakMode = LineBreakMode.TailTruncation;

                // Example: with stringSymbol "$" and precio 1234.5, an en-US culture shows
                // "$1,234.50". The symbol is fixed into the format string, so cards keep the
                // symbol that was current when CreateItemView ran.
                var sourcePrice = new Binding { Path = "precio", StringFormat = this.stringSymbol + "{0:#,##0.00}" };
                var sourcePriceStriked = new Binding { Path = "precio", StringFormat = this.stringSymbol + "{0:#,##0.00}"};
				var sourcePricePromotion = new Binding { Path = "precioPromocion", StringFormat = this.stringSymbol + "{0:#,##0.00}" };

                // No StringFormat, so the item's promString text is shown exactly as it is.
                var sourceDiscount = new Binding { Path = "promString" };



                // Shares row 3 with pricePromotion; the item's isNotPromotion and isPromotion
                // flags choose which one is visible, so the two are expected not to be true
                // together.
                var price = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand };
                price.SetBinding(Label.TextProperty, sourcePrice);
                price.SetBinding(Label.FontSizeProperty, "BodySize");
                price.SetBinding(Label.IsVisibleProperty, "isNotPromotion");
				// iOS looks fonts up by PostScript name, while the other branch uses the
				// font-file-plus-family form.
				if (Device.RuntimePlatform == "iOS")
				{
					price.FontFamily = "SFProDisplay-Bold";
				}
				else
				{
					price.FontFamily = "SF-Pro-Display-Bold##SF Pro Display Bold";
				}


				// The original price, shown struck through in row 4 only for discount promotions
				// (isDiscountPromo), above the promotional price in row 3.
				var strikedPrice = new StrikethroughLabel
				{ 
				    VerticalOptions = LayoutOptions.CenterAndExpand,
				    HorizontalOptions = LayoutOptions.CenterAndExpand,
				    TextColor = Color.FromHex("#B7C6CE"),
				    FontSize = 12
				};
                strikedPrice.SetBinding(Label.TextProperty, sourcePriceStriked);
                strikedPrice.SetBinding(Label.IsVisibleProperty, "isDiscountPromo");
				if (Device.RuntimePlatform == "iOS")
				{
					strikedPrice.FontFamily = "SFProDisplay-Bold";
				}
				else
				{
					strikedPrice.FontFamily = "SF-Pro-Display-Bold##SF Pro Display Bold";
				}

				// Shares row 4 with the struck price and shows the item's promString in red for
				// bonification promotions (isBonificationPromo).
				Label discount = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12, TextColor = Color.Red};
				if (Device.RuntimePlatform == "iOS")
				{
					discount.FontFamily = "SFProDisplay-Bold";
				}
				else
				{
					discount.FontFamily = "SF-Pro-Display-Bold##SF Pro Display Bold";
				}

				discount.SetBinding(Label.TextProperty, sourceDiscount);
				discount.SetBinding(Label.IsVisibleProperty, "isBonificationPromo");

                Label pricePromotion = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand };
                pricePromotion.SetBinding(Label.TextProperty, sourcePricePromotion);
                pricePromotion.SetBinding(Label.FontSizeProperty, "BodySize");
				if (Device.RuntimePlatform == "iOS")
				{
					pricePromotion.FontFamily = "SFProDisplay-Bold";
				}
				else
				{
					pricePromotion.FontFamily = "SF-Pro-Display-Bold##SF Pro Display Bold";
				}
                pricePromotion.SetBinding(Label.IsVisibleProperty, "isPromotion");
                Binding source = new Binding { Path = "promString" };
                source.StringFormat = "{0:#,##0.00}";

                // Quantity stepper: three equal star columns (25:25:25, a third each) hold minus,
                // the amount entry and plus, centred through the horizontal StackLayout.
                var stackButtonAmount = new StackLayout
                {
                    Spacing = 15,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };

                var gridButtons = new Grid();
                gridButtons.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(25, GridUnitType.Star) });
				gridButtons.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(25, GridUnitType.Star) });
				gridButtons.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(25, GridUnitType.Star) });

				var minus = new ButtonImageControl()
				{
                    WidthRequest = 60,
                    IsOpaque = true,
				};
                minus.SetBinding(CachedImage.SourceProperty, "minus");
				minus.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Source = this, Path = "MinusCommand" });
                // MinusCommand and PlusCommand both receive the item; the change they make to
                // cantidad reaches the entry only through the binding.
                minus.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding { Path = "." });

                var amount = new CustomEntry{
                    BackgroundColor = Color.Transparent,
                    Keyboard = Keyboard.Numeric,
                    WidthRequest = 60,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
				};
				// Entry.Text binds two-way by default, so typed digits are written back to the
				// item's cantidad; CompletedCommand then gets the item when the user finishes
				// editing.
				amount.SetBinding(CustomEntry.TextProperty, "cantidad");
				amount.SetBinding(CustomEntry.CompletedCommandProperty, new Binding { Source = this, Path = "CompletedCommand" });
                amount.SetBinding(CustomEntry.CompletedCommandParameterProperty, new Binding { Path = "." });

                var plus = new ButtonImageControl()
				{
                    WidthRequest = 60,
                    IsOpaque = true
				};
                plus.SetBinding(CachedImage.SourceProperty, "plus");
				plus.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Source = this, Path = "PlusCommand" });
                plus.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding { Path = "." });

                // Promotion badge at the top-right of the image row, shown only when the item's
                // bulletPoint is true.
                var Icon_promotion = new CachedImage()
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 18,
                    WidthRequest = 58
                };
                Icon_promotion.SetBinding(CachedImage.SourceProperty, "Icon_promotion");
                Icon_promotion.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");

                // Three totals share row 7, and the promotion flags pick one: totalAmount for no
                // promotion, totalProm for discounts, and totalAmount again for bonifications.
                var totalAmount = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };
                Binding bindTotal = new Binding
                {
                    Path = "totalAmount",
                    StringFormat = "Total: "+stringSymbol+"{0:#,##0.00}"
                };
                totalAmount.SetBinding(Label.TextProperty, bindTotal);
                totalAmount.SetBinding(Label.FontSizeProperty, "BodySize");
                totalAmount.SetBinding(Label.IsVisibleProperty, "isNotPromotion");

                var totalAmountProm = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                };
                Binding bindTotalProm = new Binding
                {
                    Path = "totalProm",
                    StringFormat = "Total: " + stringSymbol + "{0:#,##0.00}"
                };
                totalAmountProm.SetBinding(Label.TextProperty, bindTotalProm);
                totalAmountProm.SetBinding(Label.FontSizeProperty, "BodySize");
				totalAmountProm.SetBinding(Label.IsVisibleProperty, "isDiscountPromo");

                var totalAmountBonus = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                };
                Binding bindTotalBonus = new Binding
                {
                    Path = "totalAmount",
                    StringFormat = "Total: " + stringSymbol + "{0:#,##0.00}"
                };
                totalAmountBonus.SetBinding(Label.TextProperty, bindTotalBonus);
                totalAmountBonus.SetBinding(Label.FontSizeProperty, "BodySize");
                totalAmountBonus.SetBinding(Label.IsVisibleProperty, "isBonificationPromo");

                // Fixed texts; the item's inStocklb and outStocklb flags decide which one shows.
                // Both are placed in row 6 only when isShowStock is true as the card is built.
                var inStocklb = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Green,
                    Text = "In-Stock"
                };
                inStocklb.SetBinding(Label.IsVisibleProperty, "inStocklb");
                inStocklb.SetBinding(Label.FontSizeProperty, "BodySize");
                var outStocklb = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Red,
                    Text = "Out-Stock"
                };
                outStocklb.SetBinding(Label.IsVisibleProperty, "outStocklb");
                outStocklb.SetBinding(Label.FontSizeProperty, "BodySize");

                // The image is fixed rather than bound; only visibility (bulletPoint) and the
                // command vary per item. It sits at the right end of the totals row.
                ButtonImageControl infoPromotion = new ButtonImageControl()
                {
                    WidthRequest = 20,
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.End,
                    Source = "prom_info_icon",
                };
                infoPromotion.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
                infoPromotion.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Source = this, Path = "InfoPromotionCommand" });
                infoPromotion.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding { Path = "." });

                // Column indices 0, 1 and 2 keep the order minus, amount, plus.
                gridButtons.Children.Add(minus, 0, 0);
                gridButtons.Children.Add(amount, 1, 0);
                gridButtons.Children.Add(plus, 2, 0);

                stackButtonAmount.Children.Add(gridButtons);

                if (isShowItemCode){
                    grid.Children.Add(itemCode, 0, 0);
                }
                // Within a shared cell, children added later draw on top, so the image must be
                // added before the favorite icon and the promotion badge or it would cover them.
                grid.Children.Add(this.imgItem, 0, 1);
                grid.Children.Add(iconFavorite, 0, 1);
                grid.Children.Add(name, 0, 2);
                grid.Children.Add(price, 0, 3);
                grid.Children.Add(pricePromotion, 0, 3);
                grid.Children.Add(strikedPrice, 0, 4);
                grid.Children.Add(discount, 0, 4);
                grid.Children.Add(stackButtonAmount, 0, 5);
				grid.Children.Add(Icon_promotion, 0, 1);
				grid.Children.Add(totalAmountBonus, 0, 7); 
                grid.Children.Add(infoPromotion, 0, 7);
                grid.Children.Add(totalAmount, 0, 7);
                grid.Children.Add(totalAmountProm, 0, 7);

				if (isShowStock){
					grid.Children.Add(inStocklb, 0, 6);
					grid.Children.Add(outStocklb, 0, 6);
				}
                // The frame gives each card its rounded border; the ViewCell returned below is
                // what the repeater places in a tile.
                var frame = new Frame()
                {
                    Content = grid,
                    CornerRadius = 20,
                    BorderColor = Color.FromHex("#B7C6CE"),
                    HasShadow = false
                };
				ViewCell viewCell = new ViewCell();
				viewCell.View = frame;
				return new ViewCell { View = frame };
            });

            // At most two cards per row, each 350 tall. ToList takes a snapshot, so products later
            // added to or removed from ProductListOne do not appear until CreateItemView runs
            // again, and a null ProductListOne makes ToList throw ArgumentNullException.
            var itemsRepeater = new WrapRepeaterView
            {
                MaxColumns = 2,
                TileHeight = 350,
                ColumnSpacing = 10,
                ItemTemplate = temp,
                ItemsSource = ProductListOne.ToList()
            };

            body.Children.Add(itemsRepeater);
        }

        /// <summary>
        /// Sets the thin display font on the given label using the same per-platform naming as the
        /// card prices: the PostScript name on iOS, the file-and-family form elsewhere.
        /// </summary>
        public void ConvertFontFamily(Label label){
            if (Device.RuntimePlatform == "iOS")
            {
                label.FontFamily = "SFCompactDisplay-Thin";
            }
            else
            {
                label.FontFamily = "SF-Compact-Display-Thin.otf#SF Compact Display Thin";
            }
        }

		/// <summary>
		/// Appends the banner to body, so the order of calls decides whether it appears above or
		/// below the product grid.
		/// </summary>
		public void CreateBannerCategory(StackLayout body, ImageSource banner)
		{
			var banne = new CachedImage()
			{
				HeightRequest = 170,
				BitmapOptimizations = true,
				Source = banner,
				Margin = new Thickness(0, 0, 0, 0)
			};
			// The height is fixed at 170. Fill stretches the image to the full tablet width and
			// may distort it, while AspectFit on phones keeps its proportions and leaves empty
			// bands where the shapes differ.
			if (Device.Idiom == TargetIdiom.Tablet)
			{
                banne.Aspect = Aspect.Fill;
			}
			else
			{
                banne.Aspect = Aspect.AspectFit;
			}

            body.Children.Add(banne);
		}
    }

}
