/*
 * Builds the view for one product row as a ViewCell: a Frame around a seven-row Grid whose labels,
 * images, quantity controls and stock buttons bind to the cell's own item. Display values such as
 * code, name, precio, cantidad and the visibility flags are read from that item. Every tap or
 * entry command is looked up as BindingContext.<Name> on the MainEcommerce element, and the item
 * itself is passed as the parameter through the "." path. As a result, one shared set of commands
 * can tell which product was acted on. Each call builds a new, separate control tree, so no
 * controls are shared between cells.
 */
using FFImageLoading.Forms;
using Renmetor.Controls;
using Renmetor.PageModels.Ecommerce;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMainEcommerce : ContentView
    {
        private ViewCell CreateProductCell()
        {
            // Star rows split the height left over after the Auto rows in proportion to their
            // weights. The weights are 0.1, 0.5, 0.2 and 0.1, so the image row gets 0.5 of 0.9,
            // about 56 percent, and rows 0 and 5 each get about 11 percent.
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.2, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The favourite button and the code label both sit in row 0. The button is pushed to
            // the end and the label held at the start, so they share the row side by side.
            var favoriteButton = new ButtonImageControl
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(favoriteButton, 0);
            favoriteButton.SetBinding(CachedImage.SourceProperty, "iconWishList");
            favoriteButton.SetBinding(ButtonImageControl.EventCommandProperty, new Binding("BindingContext.FavoriteCommand", source: MainEcommerce));
            favoriteButton.SetBinding(ButtonImageControl.EventCommandParameterProperty, ".");
            grid.Children.Add(favoriteButton);

            // On platforms other than iOS and Android the value stays null, and the code label
            // uses the default font.
            string boldFontFamily = null;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    boldFontFamily = "Lato-Bold";
                    break;
                case Device.Android:
                    // On Android the font is named as the asset file followed by "#" and the
                    // family name inside that file.
                    boldFontFamily = "Lato-Bold.ttf#Lato";
                    break;
            }

            var codeLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = boldFontFamily
            };
            Grid.SetRow(codeLabel, 0);
            codeLabel.SetBinding(Label.TextProperty, "code");
            grid.Children.Add(codeLabel);

            var productImage = new CachedImage();
            Grid.SetRow(productImage, 1);
            productImage.SetBinding(CachedImage.SourceProperty, "source");
            // Binding the gesture's command through the MainEcommerce element lets the cell reach
            // a command that is not on its own item. The "." parameter then hands that command the
            // product whose image was tapped.
            var imageTap = new TapGestureRecognizer();
            imageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ImagenCommand", source: MainEcommerce));
            imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            productImage.GestureRecognizers.Add(imageTap);
            grid.Children.Add(productImage);

            var nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(nameLabel, 2);
            nameLabel.SetBinding(Label.TextProperty, "name");
            grid.Children.Add(nameLabel);

            var priceLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(priceLabel, 3);
            // The "$" is a literal prefix, not a culture currency format. For example, precio 12.5
            // shows as "$12.5", with no added decimals.
            priceLabel.SetBinding(Label.TextProperty, new Binding("precio", stringFormat: "${0}"));
            grid.Children.Add(priceLabel);

            var quantityStack = new StackLayout
            {
                Spacing = 15,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(quantityStack, 4);

            // Each column has the same star weight of 25, so the three columns are equal thirds:
            // minus, quantity, plus.
            var quantityGrid = new Grid();
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            var minusButton = new CachedImage
            {
                StyleId = "minusB",
                WidthRequest = 60,
                IsOpaque = true
            };
            Grid.SetColumn(minusButton, 0);
            minusButton.SetBinding(CachedImage.SourceProperty, "minus");
            var minusTap = new TapGestureRecognizer();
            minusTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.MinusCommand", source: MainEcommerce));
            minusTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            minusButton.GestureRecognizers.Add(minusTap);
            quantityGrid.Children.Add(minusButton);

            // The numeric keyboard is only an input hint, so the Text bound to cantidad can still
            // hold any string the entry accepts.
            var quantityEntry = new CustomEntry
            {
                BackgroundColor = Color.Transparent,
                Keyboard = Keyboard.Numeric,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                WidthRequest = 60,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // Entry.Text binds two-way by default, so a typed quantity is written back to the
            // item's cantidad.
            quantityEntry.SetBinding(Entry.TextProperty, "cantidad");
            quantityEntry.SetBinding(CustomEntry.CompletedCommandParameterProperty, ".");
            Grid.SetColumn(quantityEntry, 1);
            quantityEntry.SetBinding(CustomEntry.CompletedCommandProperty, new Binding("BindingContext.CompletedCommand", source: MainEcommerce));
            quantityGrid.Children.Add(quantityEntry);

            var plusButton = new CachedImage
            {
                StyleId = "plusB",
                WidthRequest = 60,
                IsOpaque = true
            };
            Grid.SetColumn(plusButton, 2);
            plusButton.SetBinding(CachedImage.SourceProperty, "plus");
            var plusTap = new TapGestureRecognizer();
            plusTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlusCommand", source: MainEcommerce));
            plusTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            plusButton.GestureRecognizers.Add(plusTap);
            quantityGrid.Children.Add(plusButton);

            quantityStack.Children.Add(quantityGrid);
            grid.Children.Add(quantityStack);

            // Row 5 holds three views: this icon at the start, the total in the centre and the
            // info icon at the end. The promotion icons are shown or hidden through bulletPoint.
            var promotionImage = new Image
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 30,
                WidthRequest = 30
            };
            promotionImage.SetBinding(Image.SourceProperty, "Icon_promotion");
            promotionImage.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
            Grid.SetRow(promotionImage, 5);
            grid.Children.Add(promotionImage);

            var totalLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            Grid.SetRow(totalLabel, 5);
            // Unlike the price, "{0:C}" uses the current culture's currency format. Under en-US,
            // totalAmount 12.5 shows as "$12.50".
            totalLabel.SetBinding(Label.TextProperty, new Binding("totalAmount", stringFormat: "{0:C}"));
            grid.Children.Add(totalLabel);

            var inStockButton = new Button
            {
                Text = "InStock",
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Button)),
                TextColor = Color.White,
                BackgroundColor = Color.LimeGreen
            };
            // Both stock buttons occupy row 6 at the same centred spot. Which one is seen depends
            // only on the inStocklb and outStocklb flags.
            Grid.SetRow(inStockButton, 6);
            inStockButton.SetBinding(VisualElement.IsVisibleProperty, "inStocklb");
            grid.Children.Add(inStockButton);

            var outStockButton = new Button
            {
                Text = "OutStock",
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Button)),
                TextColor = Color.White,
                BackgroundColor = Color.OrangeRed
            };
            Grid.SetRow(outStockButton, 6);
            outStockButton.SetBinding(VisualElement.IsVisibleProperty, "outStocklb");
            grid.Children.Add(outStockButton);

            // Only the visibility is bound here; the icon image itself is a fixed file. Because it
            // shares bulletPoint with the promotion image, both icons appear and disappear
            // together.
            var promotionInfoImage = new CachedImage
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Source = ImageSource.FromFile("prom_info_icon"),
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(promotionInfoImage, 5);
            promotionInfoImage.SetBinding(VisualElement.IsVisibleProperty, "bulletPoint");
            var promotionInfoTap = new TapGestureRecognizer();
            promotionInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.InfoPromotionCommand", source: MainEcommerce));
            promotionInfoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            promotionInfoImage.GestureRecognizers.Add(promotionInfoTap);
            grid.Children.Add(promotionInfoImage);

            // The Frame wraps the whole grid, and the ViewCell exposes it as the cell's content.
            var frame = new Frame
            {
                Content = grid
            };

            return new ViewCell
            {
                View = frame
            };
        }
    }
}
