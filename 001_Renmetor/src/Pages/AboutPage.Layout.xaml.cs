/*
 * Builds the About page's whole view tree in code rather than from markup. InitializeComponent
 * creates the two back buttons, sets the iOS top padding, and assigns an OnIdiom<View> whose phone
 * and tablet layouts are both built at that moment. Each layout is a four-row grid: a header row,
 * an image, a version line and a scrolling stack of info cards. Nearly every value is a binding by
 * path against the page's BindingContext, so text, image, font sizes and the back command appear
 * only once a context supplying them is set. Card titles go through Translate and take their color
 * from the application resource AppColor.
 */
using System;
using Xamarin.Forms;
using Messier16.Forms.Controls;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Forms;

namespace Renmetor.Pages
{
    public partial class AboutPage : ContentPage
    {
        /// <summary>
        /// Two separate buttons, one for each layout, because a view can sit in only one parent at
        /// a time.
        /// </summary>
        private SvgCachedImage back, backTablet;

        /// <summary>
        /// Border color shared by every info frame in both layouts.
        /// </summary>
        private static readonly Color FrameBorderColor = Color.FromRgb(183, 198, 206);

        /// <summary>
        /// Back buttons are created before the layout builders run, since both builders add these
        /// fields to their grids. Top padding is 25 units on iOS and zero elsewhere. Both layouts
        /// are constructed here whatever the device idiom.
        /// </summary>
        private void InitializeComponent()
        {
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, new Xamarin.Forms.Internals.NameScope());
            back = CreateBackButton("back");
            backTablet = CreateBackButton("backTablet");

            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 25, 0, 0) : new Thickness();

            Content = new OnIdiom<View>
            {
                Phone = CreatePhoneLayout(),
                Tablet = CreateTabletLayout()
            };
        }

        /// <summary>
        /// Row 0 is a fixed 60 units and the remaining height is split 0.15 : 0.05 : 0.7 of a 0.9
        /// star total. For example, on a 660-unit screen the 600 left over becomes 100, about 33
        /// and about 467.
        /// </summary>
        private View CreatePhoneLayout()
        {
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(60) },
                    new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.05, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.7, GridUnitType.Star) }
                }
            };

            // Title, back button and separator overlap in row 0. The title centers itself, the
            // button's StartAndExpand pushes it left, and the separator with End sits at the row's
            // bottom edge.
            grid.Children.Add(CreateTitleLabel(), 0, 0);
            grid.Children.Add(back, 0, 0);
            grid.Children.Add(CreateSeparator(LayoutOptions.End), 0, 0);

            var mainImage = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Bound by path, so the image stays empty until the binding context provides
            // MainImage.
            mainImage.SetBinding(CachedImage.SourceProperty, "MainImage");
            var imageHolder = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { mainImage }
            };
            grid.Children.Add(imageHolder, 0, 1);

            // The small named size is read once and used for both version labels.
            double smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            var versionValue = new Label { FontSize = smallSize };
            versionValue.SetBinding(Label.TextProperty, "lbVersion");
            // The "Version" caption is literal text and is not passed through Translate, unlike
            // the card titles.
            var version = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children =
                {
                    new Label { Text = "Version", FontSize = smallSize },
                    versionValue
                }
            };
            grid.Children.Add(version, 0, 2);

            // Each card shows a translated title over a value bound to the given path, in this
            // order on phones.
            var cards = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 10,
                Children =
                {
                    CreatePhoneInfoFrame("Phone", "phoneCS"),
                    CreatePhoneInfoFrame("Email", "emailCS"),
                    CreatePhoneInfoFrame("WebSite", "websiteCS"),
                    CreatePhoneInfoFrame("AdressLineOnly", "addressCS"),
                    CreatePhoneInfoFrame("AvailablePlatforms", "lbOs")
                }
            };
            // Wrapping the cards in a ScrollView lets them scroll inside the 0.7-star row when
            // they are taller than it.
            grid.Children.Add(new ScrollView { Content = cards }, 0, 3);

            return grid;
        }

        /// <summary>
        /// Every row is a star row here, so the header scales with the screen instead of being
        /// fixed. With 950 units of height and a 0.95 total, the rows get 50, 150, 50 and 700.
        /// </summary>
        private View CreateTabletLayout()
        {
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.05, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.15, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.05, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.7, GridUnitType.Star) }
                }
            };

            grid.Children.Add(CreateTitleLabel(), 0, 0);
            grid.Children.Add(backTablet, 0, 0);
            // EndAndExpand is used here where the phone layout uses End.
            grid.Children.Add(CreateSeparator(LayoutOptions.EndAndExpand), 0, 0);

            // Capped at 145 units high and centered horizontally instead of filling the width.
            var mainImage = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 145
            };
            mainImage.SetBinding(CachedImage.SourceProperty, "MainImage");
            var imageHolder = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 50, 0, 0),
                Children = { mainImage }
            };
            grid.Children.Add(imageHolder, 0, 1);

            var versionTitle = new Label { Text = "Version" };
            // The style comes from a dynamic resource, so it follows later changes to that
            // resource. The font size is bound separately to SmallSize; a value set directly on
            // the label takes precedence over a style setter for that property.
            versionTitle.SetDynamicResource(VisualElement.StyleProperty, "lblMediumSubtitle");
            versionTitle.SetBinding(Label.FontSizeProperty, "SmallSize");
            var versionValue = new Label();
            versionValue.SetBinding(Label.TextProperty, "lbVersion");
            versionValue.SetDynamicResource(VisualElement.StyleProperty, "lblMediumSubtitle");
            versionValue.SetBinding(Label.FontSizeProperty, "SmallSize");
            var version = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 35,
                Children = { versionTitle, versionValue }
            };
            grid.Children.Add(version, 0, 2);

            // A fixed 350-unit column centered on the screen, with a different card order from the
            // phone layout.
            var cards = new StackLayout
            {
                Spacing = 23,
                WidthRequest = 350,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    CreateTabletInfoFrame("AvailablePlatforms", "lbOs"),
                    CreateTabletInfoFrame("Phone", "phoneCS"),
                    CreateTabletInfoFrame("AdressLineOnly", "addressCS"),
                    CreateTabletInfoFrame("Email", "emailCS"),
                    CreateTabletInfoFrame("WebSite", "websiteCS")
                }
            };
            // The 50-unit top margin matches the image holder's margin, spacing the cards below
            // the version line.
            grid.Children.Add(new ScrollView { Margin = new Thickness(0, 50, 0, 0), Content = cards }, 0, 3);

            return grid;
        }

        /// <summary>
        /// A new label is built on each call, because each layout needs its own instance. Long
        /// translated text is truncated at the tail instead of wrapping into the header row.
        /// </summary>
        private static Label CreateTitleLabel()
        {
            return new Label
            {
                Text = Translate("About"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation
            };
        }

        /// <summary>
        /// The StyleId keeps the phone and tablet buttons apart. The SVG source is produced from a
        /// file name string through the FFImageLoading converter. The tap command is bound to
        /// BackCommand, resolved against the binding context the image inherits.
        /// </summary>
        private static SvgCachedImage CreateBackButton(string styleId)
        {
            var image = new SvgCachedImage
            {
                StyleId = styleId,
                HeightRequest = 35,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("arrow_left.svg")
            };
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
            image.GestureRecognizers.Add(tap);
            return image;
        }

        /// <summary>
        /// A one-unit silver line. The caller chooses its vertical placement, so each layout can
        /// pin it differently within row 0.
        /// </summary>
        private static BoxView CreateSeparator(LayoutOptions verticalOptions)
        {
            return new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = verticalOptions,
                HeightRequest = 1,
                BackgroundColor = Color.Silver
            };
        }

        /// <summary>
        /// The medium named size is fetched once per frame and shared by the title and value
        /// labels. The title is translated and tinted with AppColor, while the value text comes
        /// from valuePath on the binding context.
        /// </summary>
        private static Frame CreatePhoneInfoFrame(string titleKey, string valuePath)
        {
            double mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

            var title = new Label
            {
                Text = Translate(titleKey),
                FontAttributes = FontAttributes.Bold,
                FontSize = mediumSize,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = AppColor
            };

            var value = new Label
            {
                FontSize = mediumSize,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            value.SetBinding(Label.TextProperty, valuePath);

            return new Frame
            {
                CornerRadius = 30,
                BorderColor = FrameBorderColor,
                HasShadow = false,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = { title, value }
                }
            };
        }

        /// <summary>
        /// The tablet frame differs from the phone frame in several ways. Sizes come from bindings
        /// (SmallSize for the title, BodySize for the value) layered on the lblMediumSubtitle
        /// style, the frame height is fixed at 100, and a 10-unit gap separates value from title.
        /// </summary>
        private static Frame CreateTabletInfoFrame(string titleKey, string valuePath)
        {
            var title = new Label
            {
                Text = Translate(titleKey),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = AppColor
            };
            title.SetDynamicResource(VisualElement.StyleProperty, "lblMediumSubtitle");
            title.SetBinding(Label.FontSizeProperty, "SmallSize");

            var value = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            value.SetBinding(Label.TextProperty, valuePath);
            value.SetDynamicResource(VisualElement.StyleProperty, "lblMediumSubtitle");
            value.SetBinding(Label.FontSizeProperty, "BodySize");

            return new Frame
            {
                CornerRadius = 30,
                BorderColor = FrameBorderColor,
                HeightRequest = 100,
                HasShadow = false,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children = { title, value }
                }
            };
        }

        /// <summary>
        /// Looked up from application resources on every access. A missing key or a non-Color value
        /// makes the indexer or the cast throw while a frame is being built.
        /// </summary>
        private static Color AppColor
        {
            get { return (Color)Application.Current.Resources["AppColor"]; }
        }

        /// <summary>
        /// Resolves the key once through the language markup extension, passing no service
        /// provider. The returned string is copied into Text, so the label does not follow later
        /// language changes.
        /// </summary>
        private static string Translate(string key)
        {
            var extension = new Renmetor.Language.Extension { Text = key };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
