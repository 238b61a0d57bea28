/*
 * Builds one product tile as a tree of views. Its data bindings read the tile's own
 * BindingContext, the product: name, iconWishList, source, currency, precio, bulletPoint, minus,
 * cantidad and plus. Its command bindings instead take owner as their source and follow
 * "BindingContext.X" to the page model's commands, each with the whole product as parameter. Each
 * call to Create builds a fresh set of views.
 */
using FFImageLoading.Forms;
using Renmetor.Controls;
using Xamarin.Forms;

namespace Renmetor.Pages.ContentViews.Tablet
{
    /// <summary>
    /// A product tile as the product lists show it (the shape of ViewSmallProduct and ViewDetailEcommerce):
    /// name, favourite, image, price, promotion info and -, quantity, +. Its commands are the page model's,
    /// reached through the BindingContext of the view that holds the list; each takes the product.
    /// </summary>
    public static class ProductTile
    {
        /// <summary>
        /// owner must be an element whose BindingContext has the named commands; the tile's own
        /// context stays the product.
        /// </summary>
        public static View Create(Element owner)
        {
            var content = new StackLayout { Spacing = 2 };

            var header = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Looking up "AppColor" throws if Application.Current.Resources has no such key.
            var nameLabel = new Label
            {
                FontSize = 17,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)Application.Current.Resources["AppColor"]
            };
            nameLabel.SetBinding(Label.TextProperty, "name");
            header.Children.Add(nameLabel);

            var favoriteButton = new ButtonImageControl { HeightRequest = 30, WidthRequest = 30, HorizontalOptions = LayoutOptions.End };
            favoriteButton.SetBinding(CachedImage.SourceProperty, "iconWishList");
            favoriteButton.SetBinding(ButtonImageControl.EventCommandProperty, new Binding("BindingContext.FavoriteCommand", source: owner));
            // The path "." passes the whole product, not one of its properties.
            favoriteButton.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");
            header.Children.Add(favoriteButton);
            content.Children.Add(header);

            var image = new CachedImage { HeightRequest = 120, Aspect = Aspect.AspectFit };
            image.SetBinding(CachedImage.SourceProperty, "source");
            // A tap on the image runs ImagenCommand with the product.
            image.GestureRecognizers.Add(CreateTap(owner, "BindingContext.ImagenCommand"));
            content.Children.Add(image);

            var priceLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            var currencyLabel = new Label { FontSize = 15 };
            currencyLabel.SetBinding(Label.TextProperty, "currency");
            priceLayout.Children.Add(currencyLabel);
            var priceLabel = new Label { FontSize = 15, HorizontalOptions = LayoutOptions.StartAndExpand };
            // Groups thousands and shows two decimals; for example, 1234.5 shows as 1,234.50.
            priceLabel.SetBinding(Label.TextProperty, new Binding("precio", stringFormat: "{0:#,##0.00}"));
            priceLayout.Children.Add(priceLabel);

            var promotionIcon = new CachedImage { Source = "prom_info_icon", HeightRequest = 18, WidthRequest = 18, HorizontalOptions = LayoutOptions.End };
            // The promotion icon shows only while bulletPoint is true.
            promotionIcon.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
            promotionIcon.GestureRecognizers.Add(CreateTap(owner, "BindingContext.InfoPromotionCommand"));
            priceLayout.Children.Add(promotionIcon);
            content.Children.Add(priceLayout);

            var quantityLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            var minusImage = new CachedImage { WidthRequest = 35, HeightRequest = 50, IsOpaque = true, StyleId = "minusB" };
            minusImage.SetBinding(CachedImage.SourceProperty, "minus");
            minusImage.GestureRecognizers.Add(CreateTap(owner, "BindingContext.MinusCommand"));
            quantityLayout.Children.Add(minusImage);

            var quantityEntry = new CustomEntry
            {
                BackgroundColor = Color.Transparent,
                Keyboard = Keyboard.Numeric,
                HorizontalTextAlignment = TextAlignment.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            // Entry.Text binds two-way by default, so typed digits are written back into the
            // product's cantidad.
            quantityEntry.SetBinding(Entry.TextProperty, "cantidad");
            // Finishing the entry runs CompletedCommand with the product.
            quantityEntry.SetBinding(CustomEntry.CompletedCommandProperty, new Binding("BindingContext.CompletedCommand", source: owner));
            quantityEntry.SetBinding(CustomEntry.CompletedCommandParameterProperty, ".");
            quantityLayout.Children.Add(quantityEntry);

            var plusImage = new CachedImage { WidthRequest = 35, HeightRequest = 50, IsOpaque = true, StyleId = "plusB" };
            plusImage.SetBinding(CachedImage.SourceProperty, "plus");
            plusImage.GestureRecognizers.Add(CreateTap(owner, "BindingContext.PlusCommand"));
            quantityLayout.Children.Add(plusImage);
            content.Children.Add(quantityLayout);

            return new Frame
            {
                Margin = new Thickness(10),
                Padding = new Thickness(10),
                CornerRadius = 20,
                HasShadow = false,
                BorderColor = Color.FromHex("#B7C6CE"),
                Content = content
            };
        }

        /// <summary>
        /// Makes a tap recognizer whose command is found along commandPath on owner, with the
        /// product as its parameter; each control gets its own recognizer.
        /// </summary>
        static TapGestureRecognizer CreateTap(Element owner, string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: owner));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tap;
        }
    }
}
