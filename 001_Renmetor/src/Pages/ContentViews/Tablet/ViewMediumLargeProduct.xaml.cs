/*
 * Builds a tablet product list in code: a header with a localized result count, the bound category
 * and an order tap target, over a pull-to-refresh list whose rows come from ProductTile.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

using FFImageLoading.Svg.Forms;

using Renmetor.Converters;
using Renmetor.Language;

namespace Renmetor.Pages.ContentViews.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMediumLargeProduct : ContentView
    {
        /// <summary>
        /// Set to this, so the list's SelectedItem binds to OrdenSelected through this view's own
        /// BindingContext.
        /// </summary>
        private ViewMediumLargeProduct MainTablet;
        private SvgCachedImage down;
        private ListView viewMediumLargeList;

	    public ViewMediumLargeProduct()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            MainTablet = this;

            string boldFont = Device.RuntimePlatform == Device.iOS
                ? "SF-Pro-Display-Bold"
                : Device.RuntimePlatform == Device.Android
                    ? "SF-Pro-Display-Bold.ttf#SF Pro Display Bold"
                    : null;

            var root = new Grid
            {
                RowSpacing = 0
            };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.80, GridUnitType.Star) });

            var header = new StackLayout
            {
                BackgroundColor = Color.FromHex("#F8F8FF"),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(header, 0);

            var allResultsLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["AppColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 0, 0, 0),
                FontFamily = boldFont
            };

            object allResultsText = ((IMarkupExtension)new Extension { Text = "TODOS_RESULTADOS" }).ProvideValue(null);

            var countBinding = new Converters.MultiBinding
            {
                StringFormat = "{0}({1})"
            };
            countBinding.Bindings.Add(new Binding(".", source: allResultsText));
            countBinding.Bindings.Add(new Binding("quantityItem"));

            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget),
                new SimpleValueTargetProvider(new object[] { allResultsLabel, header, root, this }, Label.TextProperty, null));
            allResultsLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<Binding>)countBinding).ProvideValue(serviceProvider));

            header.Children.Add(allResultsLabel);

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
                Source = ImageSource.FromFile("downIcoMovil.svg")
            };
            var orderTap = new TapGestureRecognizer();
            orderTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OrderListCommand"));
            down.GestureRecognizers.Add(orderTap);
            categoryLayout.Children.Add(down);

            header.Children.Add(categoryLayout);
            root.Children.Add(header);

            var listGrid = new Grid
            {
                Margin = new Thickness(20)
            };
            Grid.SetRow(listGrid, 1);
            listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            viewMediumLargeList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = false,
                RowHeight = 190,
                IsPullToRefreshEnabled = true,
                ItemTemplate = new DataTemplate(LoadItemTemplate),
                Footer = new Label { Padding = new Thickness(40) }
            };
            viewMediumLargeList.SetBinding(ListView.SelectedItemProperty, new Binding("BindingContext.OrdenSelected", source: MainTablet));
            Grid.SetColumn(viewMediumLargeList, 0);
            Grid.SetColumnSpan(viewMediumLargeList, 3);
            viewMediumLargeList.SetBinding(ListView.RefreshCommandProperty, new Binding("RefreshCommand"));
            viewMediumLargeList.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefresh"));
            viewMediumLargeList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("listCategoryOne"));

            listGrid.Children.Add(viewMediumLargeList);
            root.Children.Add(listGrid);

            Content = root;
        }

        private object LoadItemTemplate()
        {
            // The ListView calls this for each new cell.
            return new ViewCell { View = ProductTile.Create(this) };
        }
    }
}
