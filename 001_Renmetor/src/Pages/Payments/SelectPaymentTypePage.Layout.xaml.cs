/*
 * Builds the payment-type selection page in code. InitializeComponent picks a phone or a tablet
 * layout. Each layout is a white header grid, holding a bound title, a back arrow and a separator,
 * above a scrollable grid of four tappable option cards (card, Sinpe Movil, Datáfono, cash) with a
 * description under each. The private factory methods serve both layouts, which differ only in the
 * sizes, spacing and title styling they pass in. Row positions, visibility, the header title and
 * tap commands are bound by path to the page's BindingContext, so the view model decides which
 * options show and in what order.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;
using Renmetor.Language;

namespace Renmetor.Pages.Payments
{
    /// <summary>
    /// PAGE.
    /// Pagina que despliega los tipos de pagos que existen.
    /// </summary>
    public partial class SelectPaymentTypePage : ContentPage
    {
        /// <summary>
        /// Shared border colour for every option frame in both layouts.
        /// </summary>
        private static readonly Color OptionBorderColor = Color.FromHex("#E5E9EE");

        /// <summary>
        /// Icons are kept per idiom, and both sets are filled because InitializeComponent builds
        /// both layouts. The Sinpe icons are not kept in fields.
        /// </summary>
        private SvgCachedImage back, card, datafono, cash, backTablet, cardTablet, datafonoTablet, cashTablet;

        /// <summary>
        /// Both layout methods run here because the object initializer evaluates both properties;
        /// OnIdiom then supplies one of the two views as Content.
        /// </summary>
        private void InitializeComponent()
        {
            // A namescope as a XAML page has, for the page model's FindByName.
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, new Xamarin.Forms.Internals.NameScope());
            if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(0, 25, 0, 0);
            }

            Content = new OnIdiom<View>
            {
                Phone = CreatePhoneLayout(),
                Tablet = CreateTabletLayout()
            };
        }

        private View CreatePhoneLayout()
        {
            var layout = CreateHeaderGrid(new GridLength(60));

            back = CreateBackImage();
            layout.Children.Add(back);
            layout.Children.Add(CreateSeparator(LayoutOptions.End));

            // Phone cards are 150 high, with 5 between rows and a margin of 5 all round. Tablet
            // cards are 135 high, with 23 between rows and a 60 top margin.
            var options = CreateOptionsGrid(new Thickness(5), 5, 150);

            card = CreateIcon("icons_DIGA_card.svg", 50);
            // The card and Sinpe taps pass no parameter. The datafono and cash cards both use
            // CashCommand and differ only by their parameter string.
            options.Children.Add(CreateOptionFrame("rowCart", "activeCart", 10, card,
                CreatePhoneTitle(Translate("CardTile")), "CreditcardCommand", null, false));
            // A width of -1 leaves the width unrequested, so phone descriptions take the column
            // width; the tablet values of 400 and 500 cap the text width.
            options.Children.Add(CreateDescription("DESCRIPTIONCREDICTCART", "rowCartText", "activeCart", -1));

            options.Children.Add(CreateOptionFrame("rowSnipe", "activeSnipe", 10, CreateIcon("sipneIcon", 40),
                CreatePhoneTitle("Sinpe Movil"), "SinpeCommand", null, false));
            options.Children.Add(CreateDescription("DESCRIPTIONSNIPE", "rowSnipeText", "activeSnipe", -1));

            datafono = CreateIcon("datafono.svg", 40);
            options.Children.Add(CreateOptionFrame("rowDatafono", "activeDatafono", 10, datafono,
                CreatePhoneTitle("Datáfono"), "CashCommand", "DATAFONO", false));
            options.Children.Add(CreateDescription("DESCRIPTIONDATAFONO", "rowDatafonoText", "activeDatafono", -1));

            cash = CreateIcon("icons_DIGA_cash.svg", 50);
            options.Children.Add(CreateOptionFrame("rowCash", "activeCash", 10, cash,
                CreatePhoneTitle(Translate("Cash")), "CashCommand", "CASH", false));
            options.Children.Add(CreateDescription("DESCRIPTION_PAYMENT_CASH", "rowCashText", "activeCash", -1));

            layout.Children.Add(CreateScrollView(options));
            return layout;
        }

        /// <summary>
        /// Mirrors the phone layout, but the header row is a 0.05 star share instead of a fixed 60.
        /// Corner radii are 20, titles take the lblSemibold style, and cards are centred at a width
        /// of 350.
        /// </summary>
        private View CreateTabletLayout()
        {
            var layout = CreateHeaderGrid(new GridLength(0.05, GridUnitType.Star));

            backTablet = CreateBackImage();
            layout.Children.Add(backTablet);
            layout.Children.Add(CreateSeparator(LayoutOptions.EndAndExpand));

            var options = CreateOptionsGrid(new Thickness(0, 60, 0, 0), 23, 135);

            cardTablet = CreateIcon("icons_DIGA_card.svg", 50);
            options.Children.Add(CreateOptionFrame("rowCart", "activeCart", 20, cardTablet,
                CreateTabletTitle(Translate("CardTile")), "CreditcardCommand", null, true));
            options.Children.Add(CreateDescription("DESCRIPTIONCREDICTCART", "rowCartText", "activeCart", 400));

            options.Children.Add(CreateOptionFrame("rowSnipe", "activeSnipe", 20, CreateIcon("sipneIcon", 40),
                CreateTabletTitle("Sinpe Movil"), "SinpeCommand", null, true));
            options.Children.Add(CreateDescription("DESCRIPTIONSNIPE", "rowSnipeText", "activeSnipe", 500));

            // 50 here, where the phone datafono icon is 40.
            datafonoTablet = CreateIcon("datafono.svg", 50);
            options.Children.Add(CreateOptionFrame("rowDatafono", "activeDatafono", 20, datafonoTablet,
                CreateTabletTitle("Datáfono"), "CashCommand", "DATAFONO", true));
            options.Children.Add(CreateDescription("DESCRIPTIONDATAFONO", "rowDatafonoText", "activeDatafono", 500));

            cashTablet = CreateIcon("icons_DIGA_cash.svg", 50);
            options.Children.Add(CreateOptionFrame("rowCash", "activeCash", 20, cashTablet,
                CreateTabletTitle(Translate("Cash")), "CashCommand", "CASH", true));
            options.Children.Add(CreateDescription("DESCRIPTION_PAYMENT_CASH", "rowCashText", "activeCash", 500));

            layout.Children.Add(CreateScrollView(options));
            return layout;
        }

        /// <summary>
        /// Three rows: the header, then 0.8 and 0.1 star rows that the scroll view spans together.
        /// With the tablet's 0.05 star header, the space splits 0.05:0.8:0.1, so the header gets
        /// about 5.3% of the height.
        /// </summary>
        private static Grid CreateHeaderGrid(GridLength headerHeight)
        {
            var grid = new Grid { BackgroundColor = Color.White };
            grid.RowDefinitions.Add(new RowDefinition { Height = headerHeight });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.8, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });

            var title = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Text comes from TitleHeader on the binding context. The back arrow and separator are
            // also placed in row 0 and overlap this label.
            title.SetBinding(Label.TextProperty, "TitleHeader");
            Grid.SetRow(title, 0);
            grid.Children.Add(title);

            return grid;
        }

        /// <summary>
        /// A 35 by 35 arrow pushed to the left of the header row; tapping it runs the bound
        /// BackCommand.
        /// </summary>
        private static SvgCachedImage CreateBackImage()
        {
            var image = new SvgCachedImage
            {
                HeightRequest = 35,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = ImageSource.FromFile("arrow_left.svg")
            };
            Grid.SetRow(image, 0);

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
            image.GestureRecognizers.Add(tap);

            return image;
        }

        /// <summary>
        /// One-unit silver line in the header row; the phone passes End and the tablet EndAndExpand
        /// to seat it at the bottom of the row.
        /// </summary>
        private static BoxView CreateSeparator(LayoutOptions verticalOptions)
        {
            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = verticalOptions,
                HeightRequest = 1,
                BackgroundColor = Color.Silver
            };
            Grid.SetRow(separator, 0);
            return separator;
        }

        /// <summary>
        /// Eight rows: for each of the four options, a fixed row of optionHeight for the card, then
        /// an Auto row for its description. On a phone that is 4 × 150 plus the description heights
        /// plus 7 gaps of 5.
        /// </summary>
        private static Grid CreateOptionsGrid(Thickness margin, double rowSpacing, double optionHeight)
        {
            var grid = new Grid
            {
                Margin = margin,
                RowSpacing = rowSpacing
            };
            Grid.SetRow(grid, 1);
            Grid.SetRowSpan(grid, 2);

            for (int i = 0; i < 4; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(optionHeight) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            return grid;
        }

        /// <summary>
        /// Places the options below the header across both star rows and lets them scroll when they
        /// overflow.
        /// </summary>
        private static ScrollView CreateScrollView(View content)
        {
            var scroll = new ScrollView { Content = content };
            Grid.SetRow(scroll, 1);
            Grid.SetRowSpan(scroll, 2);
            return scroll;
        }

        /// <summary>
        /// Square SVG icon loaded by file name; size sets both width and height.
        /// </summary>
        private static SvgCachedImage CreateIcon(string source, double size)
        {
            return new SvgCachedImage
            {
                Source = ImageSource.FromFile(source),
                HeightRequest = size,
                WidthRequest = size
            };
        }

        /// <summary>
        /// Wraps the icon and title in a bordered, shadowless card. Its grid row and visibility are
        /// bound to rowPath and visiblePath. Each caller gives the matching description the same
        /// visiblePath, so hiding an option hides both.
        /// </summary>
        private static Frame CreateOptionFrame(string rowPath, string visiblePath, float cornerRadius, View icon, Label title, string commandPath, string commandParameter, bool isTablet)
        {
            var stack = new StackLayout();

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            // When null, CommandParameter keeps its default, so the command receives null.
            if (commandParameter != null)
            {
                tap.CommandParameter = commandParameter;
            }
            // The gesture is attached to the inner stack, not the frame, so only taps inside the
            // frame's padding reach the command.
            stack.GestureRecognizers.Add(tap);

            stack.Children.Add(icon);
            stack.Children.Add(title);

            var frame = new Frame
            {
                BorderColor = OptionBorderColor,
                CornerRadius = cornerRadius,
                Margin = new Thickness(10),
                HasShadow = false,
                Content = stack
            };
            if (isTablet)
            {
                frame.WidthRequest = 350;
                frame.HorizontalOptions = LayoutOptions.Center;
            }
            frame.SetBinding(Grid.RowProperty, rowPath);
            frame.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

            return frame;
        }

        private static Label CreatePhoneTitle(string text)
        {
            return new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = text,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
        }

        private static Label CreateTabletTitle(string text)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = text
            };
            // As a dynamic resource, the style is looked up by key and follows later changes to
            // lblSemibold, unlike the one-time PrimaryDark lookup in CreateDescription.
            label.SetDynamicResource(VisualElement.StyleProperty, "lblSemibold");
            return label;
        }

        private static Label CreateDescription(string key, string rowPath, string visiblePath, double widthRequest)
        {
            // PrimaryDark is read from the application resources once, when the label is built, so
            // that key must already exist at that point.
            var label = new Label
            {
                Text = Translate(key),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                WidthRequest = widthRequest,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["PrimaryDark"]
            };
            // The row binds separately from the card's row; callers pair the paths (rowCart with
            // rowCartText) so a description lands under its own card.
            label.SetBinding(Grid.RowProperty, rowPath);
            label.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            return label;
        }

        private static string Translate(string key)
        {
            // Creates an Extension with the key as Text, calls its ProvideValue with no service
            // provider and casts the result to string.
            return (string)((IMarkupExtension)new Extension { Text = key }).ProvideValue(null);
        }
    }
}
