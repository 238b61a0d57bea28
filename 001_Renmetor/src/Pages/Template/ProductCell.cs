/*
 * Builds the list cell that shows one product, its price, a quantity picker, promotion markers and
 * stock status, all filled by bindings on the cell's binding context. Everything sits in one
 * column of a seven-row grid, and several rows stack more than one view in the same cell so that
 * they overlay. The bound booleans decide which of the overlaid views are visible.
 * ConvertFontFamily gives each text label the platform-specific form of the same bold font.
 */
using Xamarin.Forms;
using Renmetor.Controls;
using FFImageLoading.Forms;
using CarouselView.FormsPlugin.Abstractions;

namespace Renmetor.Pages.Template
{
    public class ProductCell : ViewCell
    {
        public ProductCell()
        {
            //========Grid row 0=====//
            Grid grid = new Xamarin.Forms.Grid
            {
                RowSpacing = 0,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
            };
            ButtonImageControl btnimg_product = new ButtonImageControl
            {
                DownsampleHeight = 250,
                BitmapOptimizations = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 250,
                WidthRequest = 125
            };
            // The binding path is case-sensitive and must match a property on the item bound to
            // the cell, or the image stays empty.
            btnimg_product.SetBinding(ButtonImageControl.SourceProperty, new Binding("source"));

            grid.Children.Add(btnimg_product, 0, 0);

            ButtonImageControl btnimg_favorite = new ButtonImageControl
            {
                BitmapOptimizations = true,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 30,
                WidthRequest = 30
            };
            btnimg_favorite.SetBinding(ButtonImageControl.SourceProperty, new Binding("iconWishList"));

            // This goes in the same cell as the product image, so the favourite icon overlays it;
            // StartAndExpand and EndAndExpand pin the icon to the top-right corner.
            grid.Children.Add(btnimg_favorite, 0, 0);

            //===== Grid row 1-2 =====//
            Label lb_name_product = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            lb_name_product.SetBinding(Label.TextProperty, new Binding("name"));
            // The font can be set before or after the binding, because the two are independent.
            ConvertFontFamily(lb_name_product);

            grid.Children.Add(lb_name_product, 0, 1);

            Label lbl_currency = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Red,
            };
            lbl_currency.SetBinding(Label.TextProperty, new Binding("currency"));
            ConvertFontFamily(lbl_currency);
            Label lb_precio = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Red,
            };
            ConvertFontFamily(lb_precio);
            // With the format "{0:0,0.00}", thousands are grouped, there are at least two integer
            // digits and exactly two decimals; for example, 1234.5 shows as "1,234.50" and 5 shows
            // as "05.00", using the current culture's separators.
            lb_precio.SetBinding(Label.TextProperty, new Binding("precio",stringFormat: "{0:0,0.00}"));

            StackLayout stackdataprice = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0
            };

            // The currency symbol is added before the amount, and zero spacing makes the two
            // labels read as one price string.
            stackdataprice.Children.Add(lbl_currency);
            stackdataprice.Children.Add(lb_precio);

            grid.Children.Add(stackdataprice, 0, 2);

            //===== Grid row 3 =====//

            StackLayout stackbutons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The three equal star columns (25 each) split the width into thirds: minus, entry and
            // plus.
            Grid grd = new Grid();
            grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            ButtonImageControl btn_minus = new ButtonImageControl
            {
                WidthRequest = 60,
                HeightRequest = 70,
                IsOpaque = true,
            };
            btn_minus.SetBinding(ButtonImageControl.SourceProperty, new Binding("minus"));
            CustomEntry entry_quantity = new CustomEntry
            {
                BackgroundColor = Color.Transparent,
                Keyboard = Keyboard.Numeric,
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // Entry.Text binds two-way by default, so a typed quantity is written back to
            // "cantidad". The numeric keyboard only changes the keyboard layout and does not check
            // what is entered.
            entry_quantity.SetBinding(Entry.TextProperty, new Binding("cantidad"));

            ButtonImageControl btn_plus = new ButtonImageControl
            {
                WidthRequest = 60,
                HeightRequest = 70,
                IsOpaque = true
            };
            btn_plus.SetBinding(ButtonImageControl.SourceProperty, new Binding("plus"));

            grd.Children.Add(btn_minus, 0, 0);
            grd.Children.Add(entry_quantity, 1, 0);
            grd.Children.Add(btn_plus, 2, 0);

            stackbutons.Children.Add(grd);

            grid.Children.Add(stackbutons, 0, 3);

            //=== Precio con promocion ====//

            CachedImage img_promotion = new CachedImage
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 30,
                WidthRequest = 30
            };
            img_promotion.SetBinding(CachedImage.SourceProperty, new Binding("Icon_promotion"));
            // The same "bulletPoint" flag also controls the info icon added later to this row, so
            // both promotion markers appear together.
            img_promotion.SetBinding(CachedImage.IsVisibleProperty, new Binding("bulletPoint"));

            // Row 4 holds three overlaid views: this icon at the top-left, the centred total
            // price, and the info icon on the right.
            grid.Children.Add(img_promotion, 0, 4);

            Label lb_totalAmount = new Label
            {
                FontSize = 17,
            };
            ConvertFontFamily(lb_totalAmount);
            // This uses the same number format as the unit price, so 1234.5 shows as "1,234.50".
            lb_totalAmount.SetBinding(Label.TextProperty, new Binding("totalAmount", stringFormat: "{0:0,0.00}"));
            Label lbl_currencyTotal = new Label
            {
                FontSize = 17,
            };
            lbl_currencyTotal.SetBinding(Label.TextProperty, new Binding("currency"));
            ConvertFontFamily(lbl_currencyTotal);
            StackLayout stk_lbprice = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0
            };

            // Here the currency comes before the total, in the same order as the unit price in row
            // 2.
            stk_lbprice.Children.Add(lbl_currencyTotal);
            stk_lbprice.Children.Add(lb_totalAmount);

            grid.Children.Add(stk_lbprice, 0, 4);

            //== stock == 
            Label lb_inStock = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Green,
                Text = "InStock",
                FontSize = 14,
            };
            // The in-stock and out-stock labels share row 5, so their two bound flags decide which
            // one shows; if both are true, the labels overlap.
            lb_inStock.SetBinding(Label.IsVisibleProperty, new Binding("inStocklb"));
            grid.Children.Add(lb_inStock, 0, 5);

            Label lb_outStock = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.OrangeRed,
                Text = "OutStock",
                FontSize = 14,
            };
            lb_outStock.SetBinding(Label.IsVisibleProperty, new Binding("outStocklb"));
            grid.Children.Add(lb_outStock, 0, 5);

            Label lb_countStock = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 14
            };
            lb_countStock.SetBinding(Label.TextProperty, new Binding("existencias"));
            // The stock count is bound to the in-stock flag, so it shows only while "InStock"
            // does.
            lb_countStock.SetBinding(Label.IsVisibleProperty, new Binding("inStocklb"));

            grid.Children.Add(lb_countStock, 0, 6);

            // The source is a fixed resource name rather than a binding, so every product shows
            // the same icon; only its visibility depends on the item.
            ButtonImageControl ImgPromoCatalogue = new ButtonImageControl
            {
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                Source = "prom_info_icon"
            };
            ImgPromoCatalogue.SetBinding(ButtonImageControl.IsVisibleProperty, new Binding("bulletPoint"));

            grid.Children.Add(ImgPromoCatalogue, 0, 4);

            // Assigning the grid to View makes it the content the cell renders; the views above
            // are not shown until this is done.
            View = grid;

        }

        /// <summary>
        /// On iOS the font is named by its family name, while other platforms get the "file#family"
        /// form that points to a bundled font file.
        /// </summary>
        public void ConvertFontFamily(Label label)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                label.FontFamily = "SF-Pro-Display-Bold";
                return;
            }
            label.FontFamily = "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";
        }

    }
}
