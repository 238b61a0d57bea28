/*
 * Builds the wish list page in code as two full layouts, one for phones and one for tablets,
 * placed in an OnIdiom so the device type picks which one shows. Both layouts bind to the same
 * view-model names (search text, cart badge, order and selection commands), so one binding context
 * serves either. Static helpers choose a font per platform, look up translated text and build the
 * "results(count)" label binding.
 */
using System;
using FFImageLoading.Svg.Forms;
using Renmetor.Controls;
using Renmetor.Converters;
using Renmetor.Language;
using Renmetor.Pages.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Ecommerce
{
    public partial class WishListPage : ContentPage
    {
        private const string BoldFontIos = "SF-Pro-Display-Bold";
        private const string BoldFontAndroid = "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";

        private WishListPage WishList;
        private SvgCachedImage my_cart;
        private Grid buscar;
        private RoundedCustomSearchEntry Buscar;
        private SvgCachedImage search;
        private SvgCachedImage down;
        private ExtendedListView wishList;
        private RoundedCustomEntry BuscarTablet;
        private Image imgErase;
        private SvgCachedImage my_cartTablet;
        private SvgCachedImage downMobile;
        private ExtendedListView wishListTable;

        private void InitializeComponent()
        {
            WishList = this;
            Resources = new ResourceDictionary
            {
                { "IsSelectedConverter", new SelectedItemListConverter() }
            };
            BackgroundColor = Color.White;
            if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(0, 25, 0, 0);
            }

            var appColor = (Color)Application.Current.Resources["AppColor"];
            var idiomLayout = new OnIdiom<View>();

            // Phone layout
            var phoneLayout = new Grid();
            phoneLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            phoneLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.8, GridUnitType.Star) });
            phoneLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });

            var header = new Grid { Margin = new Thickness(10, 0, 10, 0) };
            Grid.SetRow(header, 0);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });

            var backButton = new ButtonImageControl
            {
                HeightRequest = 35,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                Source = "atras"
            };
            Grid.SetColumn(backButton, 0);
            backButton.SetBinding(ButtonImageControl.EventCommandProperty, "BackCommand");
            header.Children.Add(backButton);

            var logo = new Image
            {
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0, 5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            logo.SetBinding(Image.SourceProperty, "LogoSplash");
            Grid.SetColumnSpan(logo, 3);
            header.Children.Add(logo);

            var cartLayout = new StackLayout { Spacing = 0, Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(cartLayout, 2);
            my_cart = new SvgCachedImage
            {
                HeightRequest = 35,
                WidthRequest = 35,
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "my_cart.svg"
            };
            var cartTap = new TapGestureRecognizer();
            cartTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShoopingCarCommand");
            my_cart.GestureRecognizers.Add(cartTap);
            cartLayout.Children.Add(my_cart);
            header.Children.Add(cartLayout);

            var cartBadge = new BadgeView
            {
                BadgeColor = appColor,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            cartBadge.SetBinding(BadgeView.TextProperty, "shoppingCarItem");
            Grid.SetColumn(cartBadge, 2);
            cartBadge.SetBinding(VisualElement.IsVisibleProperty, "isPending");
            header.Children.Add(cartBadge);
            phoneLayout.Children.Add(header);

            var headerSeparator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 1,
                BackgroundColor = Color.Silver
            };
            Grid.SetRow(headerSeparator, 0);
            phoneLayout.Children.Add(headerSeparator);

            var body = new Grid();
            Grid.SetRow(body, 1);
            body.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) });
            body.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
            body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90) });
            body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });

            buscar = new Grid();
            Grid.SetColumn(buscar, 0);
            Grid.SetRow(buscar, 0);
            Grid.SetColumnSpan(buscar, 2);
            buscar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            buscar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            buscar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            buscar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Buscar = new RoundedCustomSearchEntry
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HeightRequest = 40,
                Margin = new Thickness(20, 5),
                Placeholder = Translate("SEARCH_PRODUCT"),
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Entry))
            };
            Grid.SetColumn(Buscar, 0);
            Grid.SetColumnSpan(Buscar, 2);
            Grid.SetRow(Buscar, 0);
            Buscar.SetBinding(Entry.TextProperty, "SearchText");
            buscar.Children.Add(Buscar);

            search = new SvgCachedImage
            {
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "search_draw.svg",
                Margin = new Thickness(0, 0, 30, 0)
            };
            Grid.SetColumn(search, 1);
            buscar.Children.Add(search);

            var resultsBar = new StackLayout
            {
                BackgroundColor = Color.FromRgb(248, 248, 255),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(resultsBar, 1);
            Grid.SetColumnSpan(resultsBar, 2);

            var resultsLabel = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                TextColor = appColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = PlatformFontFamily(BoldFontIos, BoldFontAndroid)
            };
            resultsLabel.SetBinding(Label.TextProperty, CreateResultsBinding(resultsLabel));
            resultsBar.Children.Add(resultsLabel);

            var orderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(20, 0)
            };
            var categoryLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.FromRgb(183, 198, 206),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = PlatformFontFamily(BoldFontIos, BoldFontAndroid)
            };
            categoryLabel.SetBinding(Label.TextProperty, "CategorySelected");
            orderLayout.Children.Add(categoryLabel);

            down = new SvgCachedImage
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "downIcoMovil.svg"
            };
            var orderTap = new TapGestureRecognizer();
            orderTap.SetBinding(TapGestureRecognizer.CommandProperty, "OrderListCommand");
            down.GestureRecognizers.Add(orderTap);
            orderLayout.Children.Add(down);
            resultsBar.Children.Add(orderLayout);
            buscar.Children.Add(resultsBar);
            body.Children.Add(buscar);

            wishList = new ExtendedListView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                SeparatorColor = Color.Gray,
                HasUnevenRows = true,
                Margin = new Thickness(10, 0, 10, 0),
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetColumn(wishList, 0);
            Grid.SetColumnSpan(wishList, 2);
            Grid.SetRow(wishList, 1);
            wishList.SetBinding(ExtendedListView.ItemSelectedCommandProperty, "SelectedCommand");
            var phoneItemLoader = new WishListItemTemplate { root = this };
            var phoneItemTemplate = new DataTemplate(phoneItemLoader.LoadDataTemplate);
            phoneItemLoader.parentValues = new object[] { phoneItemTemplate, wishList, body, phoneLayout, idiomLayout, this };
            wishList.ItemTemplate = phoneItemTemplate;
            body.Children.Add(wishList);
            phoneLayout.Children.Add(body);

            var checkOutBar = new CheckOutBarButton { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(checkOutBar, 2);
            phoneLayout.Children.Add(checkOutBar);
            idiomLayout.Phone = phoneLayout;

            // Tablet layout
            var tabletLayout = new Grid();
            tabletLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.07, GridUnitType.Star) });
            tabletLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            tabletLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.84, GridUnitType.Star) });
            tabletLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.07, GridUnitType.Star) });

            var tabletBackButton = new ButtonImageControl
            {
                Margin = new Thickness(10, 15, 10, 15),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = "atras"
            };
            Grid.SetRow(tabletBackButton, 0);
            Grid.SetColumn(tabletBackButton, 0);
            tabletBackButton.SetBinding(ButtonImageControl.EventCommandProperty, "BackCommand");
            tabletLayout.Children.Add(tabletBackButton);

            var tabletHeaderSeparator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 2,
                BackgroundColor = Color.Silver
            };
            Grid.SetRow(tabletHeaderSeparator, 0);
            Grid.SetColumnSpan(tabletHeaderSeparator, 3);
            tabletLayout.Children.Add(tabletHeaderSeparator);

            var titleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            titleLayout.SetBinding(VisualElement.IsVisibleProperty, "NotShowSearchBar");
            Grid.SetColumn(titleLayout, 1);
            var titleGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 2)
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                Text = Translate("whislistTitle"),
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontFamily = PlatformFontFamily(BoldFontIos, "SFNSDisplay-Bold.otf#SFNSDisplay Bold")
            };
            titleGrid.Children.Add(titleLabel);
            titleLayout.Children.Add(titleGrid);
            tabletLayout.Children.Add(titleLayout);

            var searchLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            searchLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowSearchBar");
            Grid.SetColumn(searchLayout, 1);
            var searchGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 2)
            };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });

            BuscarTablet = new RoundedCustomEntry
            {
                TextColor = Color.FromRgb(35, 35, 35),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            };
            Grid.SetColumn(BuscarTablet, 0);
            BuscarTablet.SetDynamicResource(VisualElement.StyleProperty, "entryTablet");
            BuscarTablet.Placeholder = Translate("SEARCH_PRODUCT");
            BuscarTablet.SetBinding(Entry.TextProperty, "SearchText");
            BuscarTablet.SetBinding(Entry.FontSizeProperty, "TextSize");
            Grid.SetColumnSpan(BuscarTablet, 2);
            searchGrid.Children.Add(BuscarTablet);

            imgErase = new Image
            {
                Source = "eliminarX",
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(imgErase, 1);
            var eraseTap = new TapGestureRecognizer();
            eraseTap.Tapped += TapEraseEntry;
            imgErase.GestureRecognizers.Add(eraseTap);
            searchGrid.Children.Add(imgErase);
            searchLayout.Children.Add(searchGrid);
            tabletLayout.Children.Add(searchLayout);

            var tabletActions = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Margin = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(tabletActions, 0);
            Grid.SetColumn(tabletActions, 2);

            var searchButton = new ButtonImageControl
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 30,
                HeightRequest = 30
            };
            searchButton.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "icon_search");
            searchButton.SetBinding(ButtonImageControl.EventCommandProperty, "SearchBarCommand");
            tabletActions.Children.Add(searchButton);

            my_cartTablet = new SvgCachedImage
            {
                HeightRequest = 35,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "my_cart.svg"
            };
            var tabletCartTap = new TapGestureRecognizer();
            tabletCartTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShoopingCarCommand");
            my_cartTablet.GestureRecognizers.Add(tabletCartTap);
            tabletActions.Children.Add(my_cartTablet);

            var tabletCartBadge = new BadgeView
            {
                BadgeColor = appColor,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(-11, 7, 7, 0)
            };
            tabletCartBadge.SetBinding(BadgeView.TextProperty, "shoppingCarItem");
            tabletCartBadge.SetBinding(VisualElement.IsVisibleProperty, "isPending");
            tabletActions.Children.Add(tabletCartBadge);
            tabletLayout.Children.Add(tabletActions);

            var tabletResultsBar = new StackLayout
            {
                BackgroundColor = Color.FromRgb(248, 248, 255),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(tabletResultsBar, 1);
            Grid.SetColumnSpan(tabletResultsBar, 3);

            var tabletResultsLabel = new Label
            {
                TextColor = appColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 0, 0, 0),
                FontFamily = PlatformFontFamily(BoldFontIos, BoldFontAndroid)
            };
            tabletResultsLabel.SetBinding(Label.TextProperty, CreateResultsBinding(tabletResultsLabel));
            tabletResultsBar.Children.Add(tabletResultsLabel);

            var tabletOrderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            var tabletCategoryLabel = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = PlatformFontFamily(BoldFontIos, BoldFontAndroid)
            };
            tabletCategoryLabel.SetBinding(Label.TextProperty, "CategorySelected");
            tabletOrderLayout.Children.Add(tabletCategoryLabel);

            downMobile = new SvgCachedImage
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 40, 0),
                Source = "downIcoMovil.svg"
            };
            var tabletOrderTap = new TapGestureRecognizer();
            tabletOrderTap.SetBinding(TapGestureRecognizer.CommandProperty, "OrderListCommand");
            downMobile.GestureRecognizers.Add(tabletOrderTap);
            tabletOrderLayout.Children.Add(downMobile);
            tabletResultsBar.Children.Add(tabletOrderLayout);
            tabletLayout.Children.Add(tabletResultsBar);

            var tabletBody = new Grid();
            Grid.SetRow(tabletBody, 2);
            Grid.SetColumnSpan(tabletBody, 3);
            tabletBody.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) });
            tabletBody.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
            tabletBody.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16, GridUnitType.Star) });
            tabletBody.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });

            wishListTable = new ExtendedListView
            {
                RowHeight = 195,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetColumn(wishListTable, 0);
            Grid.SetRowSpan(wishListTable, 2);
            Grid.SetColumnSpan(wishListTable, 2);
            Grid.SetRow(wishListTable, 0);
            wishListTable.SetBinding(ExtendedListView.ItemSelectedCommandProperty, "SelectedCommand");
            var tabletItemLoader = new WishListTabletItemTemplate { root = this };
            var tabletItemTemplate = new DataTemplate(tabletItemLoader.LoadDataTemplate);
            tabletItemLoader.parentValues = new object[] { tabletItemTemplate, wishListTable, tabletBody, tabletLayout, idiomLayout, this };
            wishListTable.ItemTemplate = tabletItemTemplate;
            tabletBody.Children.Add(wishListTable);
            tabletLayout.Children.Add(tabletBody);

            var tabletCheckOutBar = new CheckOutBarButton { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(tabletCheckOutBar, 3);
            Grid.SetColumnSpan(tabletCheckOutBar, 3);
            tabletLayout.Children.Add(tabletCheckOutBar);
            idiomLayout.Tablet = tabletLayout;

            Content = idiomLayout;
        }

        /// <summary>
        /// Platforms other than iOS and Android get null, leaving FontFamily unset.
        /// </summary>
        private static string PlatformFontFamily(string iOSFont, string androidFont)
        {
            if (Device.RuntimePlatform == Device.iOS)
                return iOSFont;
            if (Device.RuntimePlatform == Device.Android)
                return androidFont;
            return null;
        }

        private static string Translate(string key)
        {
            // Runs the translation markup extension directly with no service provider and casts
            // its result to string.
            return (string)((IMarkupExtension)new Extension { Text = key }).ProvideValue(null);
        }

        private static Binding CreateResultsBinding(Label target)
        {
            // The first binding's source is the translated text with path ".", so it stays fixed;
            // for example, text "All" and quantityItem 5 give "All(5)".
            var multiBinding = new Renmetor.Converters.MultiBinding { StringFormat = "{0}({1})" };
            multiBinding.Bindings.Add(new Binding(".", source: Translate("TODOS_RESULTADOS")));
            multiBinding.Bindings.Add(new Binding("quantityItem"));
            return ((IMarkupExtension<Binding>)multiBinding).ProvideValue(new ValueTargetProvider(target, Label.TextProperty));
        }

        private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget
        {
            public ValueTargetProvider(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                // Answers only IProvideValueTarget requests, returning itself; any other service
                // type yields null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
