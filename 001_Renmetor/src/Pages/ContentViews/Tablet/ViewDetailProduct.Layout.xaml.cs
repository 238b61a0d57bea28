/*
 * Builds this tablet view in code: a header with a bound results count, the selected category and
 * an icon that runs OrderListCommand, above a two-column, pull-to-refresh product list.
 */
using DLToolkit.Forms.Controls;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Renmetor.Pages.ContentViews.Tablet
{
    public partial class ViewDetailProduct : ContentView
    {
        private ViewDetailProduct MainTablet;
        private SvgCachedImage down;
        private FlowListView listViewProducts;

        private void InitializeComponent()
        {
            MainTablet = this;

            var mainGrid = new Grid { RowSpacing = 0 };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.80, GridUnitType.Star) });

            var header = new StackLayout
            {
                BackgroundColor = Color.FromRgb(248, 248, 255),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(header, 0);

            string boldFont = Device.RuntimePlatform == Device.iOS
                ? "SF-Pro-Display-Bold"
                : Device.RuntimePlatform == Device.Android
                    ? "SF-Pro-Display-Bold.ttf#SF Pro Display Bold"
                    : null;

            var resultsLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["AppColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 0, 0, 0)
            };

            var resultsBinding = new Renmetor.Converters.MultiBinding { StringFormat = "{0}({1})" };
            object allResultsText = ((IMarkupExtension)new Renmetor.Language.Extension { Text = "TODOS_RESULTADOS" }).ProvideValue(null);
            resultsBinding.Bindings.Add(new Binding(".", source: allResultsText));
            resultsBinding.Bindings.Add(new Binding("quantityItem"));

            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { resultsLabel, header, mainGrid, this }, Label.TextProperty, new NameScope()));
            resultsLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<Binding>)resultsBinding).ProvideValue(serviceProvider));
            resultsLabel.FontFamily = boldFont;
            header.Children.Add(resultsLabel);

            var categoryLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 40, 0)
            };

            var categoryLabel = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = boldFont
            };
            categoryLabel.SetBinding(Label.TextProperty, new Binding("CategorySelected"));
            categoryLayout.Children.Add(categoryLabel);

            down = new SvgCachedImage
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("downIcoMovil.svg")
            };
            var orderTap = new TapGestureRecognizer();
            orderTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OrderListCommand"));
            down.GestureRecognizers.Add(orderTap);
            categoryLayout.Children.Add(down);

            header.Children.Add(categoryLayout);
            mainGrid.Children.Add(header);

            var productsGrid = new Grid();
            Grid.SetRow(productsGrid, 1);
            productsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            productsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            productsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            listViewProducts = new FlowListView(ListViewCachingStrategy.RecycleElement)
            {
                FlowColumnCount = 2,
                SeparatorVisibility = SeparatorVisibility.None,
                FlowUseAbsoluteLayoutInternally = true,
                HasUnevenRows = false,
                RowHeight = 200,
                IsPullToRefreshEnabled = true
            };
            Grid.SetColumn(listViewProducts, 0);
            Grid.SetColumnSpan(listViewProducts, 3);
            listViewProducts.SetBinding(ListView.SelectedItemProperty, new Binding("BindingContext.OrdenSelected", source: this));
            listViewProducts.SetBinding(ListView.RefreshCommandProperty, new Binding("RefreshCommand"));
            listViewProducts.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefresh"));
            listViewProducts.SetBinding(FlowListView.FlowItemsSourceProperty, new Binding("listCategoryOne"));
            listViewProducts.FlowColumnTemplate = new DataTemplate(LoadProductTemplate);
            listViewProducts.Footer = new Label { Padding = new Thickness(40) };

            productsGrid.Children.Add(listViewProducts);
            mainGrid.Children.Add(productsGrid);

            Content = mainGrid;
        }

        private object LoadProductTemplate()
        {
            // The DataTemplate calls this for each list cell, passing this view to every tile.
            return ProductTile.Create(this);
        }
    }
}
