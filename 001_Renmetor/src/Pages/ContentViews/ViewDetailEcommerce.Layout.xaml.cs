using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Renmetor.Controls;
using Renmetor.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Renmetor.Pages.ContentViews
{
    public partial class ViewDetailEcommerce : ContentView
    {
        private ViewDetailEcommerce MainEcommerce;
        private RoundedCustomEntry Buscar;
        private SvgCachedImage down;
        private ExtendedListView listViewProducts;

        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            var mainGrid = new Grid();
            Buscar = new RoundedCustomEntry();
            down = new SvgCachedImage();
            listViewProducts = new ExtendedListView();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("MainEcommerce", this);
            if (StyleId == null)
                StyleId = "MainEcommerce";
            nameScope.RegisterName("Buscar", Buscar);
            if (Buscar.StyleId == null)
                Buscar.StyleId = "Buscar";
            nameScope.RegisterName("down", down);
            if (down.StyleId == null)
                down.StyleId = "down";
            nameScope.RegisterName("listViewProducts", listViewProducts);
            if (listViewProducts.StyleId == null)
                listViewProducts.StyleId = "listViewProducts";
            MainEcommerce = this;

            Resources = new ResourceDictionary
            {
                { "VisibleFieldConverter", new VisibleFieldConverter() }
            };

            var imageSourceConverter = new FFImageLoading.Forms.ImageSourceConverter();

            mainGrid.Margin = new Thickness(0, 0, 0, 0);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(57) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.84, GridUnitType.Star) });

            // Search header
            var headerGrid = new Grid { Margin = new Thickness(10, 10, 10, 0) };
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var categoryImage = new SvgCachedImage
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Source = (ImageSource)imageSourceConverter.ConvertFromInvariantString("category.svg"),
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(categoryImage, 0);
            categoryImage.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            categoryImage.Transformations.Add(new TintTransformation { HexColor = "#B7C6CE", EnableSolidColor = true });
            var categoryTap = new TapGestureRecognizer();
            categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, "CategoryCommand");
            categoryImage.GestureRecognizers.Add(categoryTap);
            headerGrid.Children.Add(categoryImage);

            Grid.SetColumn(Buscar, 1);
            Buscar.HorizontalTextAlignment = TextAlignment.Center;
            Buscar.HeightRequest = 60;
            var searchPlaceholder = new Renmetor.Language.Extension { Text = "SEARCH_PRODUCT" };
            Buscar.Placeholder = (string)((IMarkupExtension)searchPlaceholder).ProvideValue(
                CreateServiceProvider(new object[] { Buscar, headerGrid, mainGrid, this }, Entry.PlaceholderProperty, nameScope));
            Buscar.SetBinding(Entry.TextProperty, "SearchText");
            Buscar.SetBinding(Entry.FontSizeProperty, "TextSize");
            headerGrid.Children.Add(Buscar);

            var viewImage = new SvgCachedImage
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Source = (ImageSource)imageSourceConverter.ConvertFromInvariantString("view.svg"),
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(viewImage, 2);
            viewImage.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            viewImage.Transformations.Add(new TintTransformation { HexColor = "#B7C6CE", EnableSolidColor = true });
            var viewTap = new TapGestureRecognizer();
            viewTap.SetBinding(TapGestureRecognizer.CommandProperty, "ViewCommand");
            viewImage.GestureRecognizers.Add(viewTap);
            headerGrid.Children.Add(viewImage);

            mainGrid.Children.Add(headerGrid);

            // Offline banner
            var offlineBar = new StackLayout { BackgroundColor = Color.Red };
            Grid.SetRow(offlineBar, 1);
            offlineBar.SetBinding(VisualElement.IsVisibleProperty, "IsDisconect");
            var offlineLabel = new Label
            {
                Text = "Sin Conexión",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = BoldFontFamily()
            };
            offlineBar.Children.Add(offlineLabel);
            mainGrid.Children.Add(offlineBar);

            // Results bar
            var resultsBar = new StackLayout
            {
                BackgroundColor = new Color(0.9725490212440491, 0.9725490212440491, 1, 1),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(resultsBar, 2);

            var resultsLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["AppColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            var resultsServices = CreateServiceProvider(new object[] { resultsLabel, resultsBar, mainGrid, this }, Label.TextProperty, nameScope);
            var resultsBinding = new Renmetor.Converters.MultiBinding { StringFormat = "{0}({1})" };
            var allResultsText = ((IMarkupExtension)new Renmetor.Language.Extension { Text = "TODOS_RESULTADOS" }).ProvideValue(resultsServices);
            resultsBinding.Bindings.Add(new Binding(".", source: allResultsText));
            resultsBinding.Bindings.Add(new Binding("quantityItem"));
            resultsLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<Binding>)resultsBinding).ProvideValue(resultsServices));
            resultsLabel.FontFamily = BoldFontFamily();
            resultsBar.Children.Add(resultsLabel);

            var orderBar = new StackLayout
            {
                Margin = new Thickness(0, 0, 10, 0),
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            var categoryLabel = new Label
            {
                TextColor = new Color(0.7176470756530762, 0.7764706015586853, 0.8078431487083435, 1),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = BoldFontFamily()
            };
            categoryLabel.SetBinding(Label.TextProperty, "CategorySelected");
            orderBar.Children.Add(categoryLabel);

            down.HeightRequest = 20;
            down.WidthRequest = 20;
            down.VerticalOptions = LayoutOptions.CenterAndExpand;
            down.HorizontalOptions = LayoutOptions.EndAndExpand;
            down.Source = (ImageSource)imageSourceConverter.ConvertFromInvariantString("downIcoMovil.svg");
            var orderTap = new TapGestureRecognizer();
            orderTap.SetBinding(TapGestureRecognizer.CommandProperty, "OrderListCommand");
            down.GestureRecognizers.Add(orderTap);
            orderBar.Children.Add(down);

            resultsBar.Children.Add(orderBar);
            mainGrid.Children.Add(resultsBar);

            // Product list
            listViewProducts.SeparatorVisibility = SeparatorVisibility.None;
            listViewProducts.SeparatorColor = Color.Gray;
            listViewProducts.HasUnevenRows = true;
            listViewProducts.Margin = new Thickness(10, 0, 10, 0);
            listViewProducts.SetBinding(ListView.SelectedItemProperty, new Binding("BindingContext.OrdenSelected", source: this));
            Grid.SetRow(listViewProducts, 3);
            listViewProducts.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            listViewProducts.IsPullToRefreshEnabled = true;
            listViewProducts.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            listViewProducts.SetBinding(ListView.IsRefreshingProperty, "IsRefresh");
            listViewProducts.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "listCategoryOne");

            var itemTemplate = new DataTemplate();
            var templateLoader = new cx
            {
                parentValues = new object[] { itemTemplate, listViewProducts, mainGrid, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            listViewProducts.ItemTemplate = itemTemplate;
            mainGrid.Children.Add(listViewProducts);

            Content = mainGrid;
        }

        private static XamlServiceProvider CreateServiceProvider(object[] parents, object targetProperty, INameScope nameScope)
        {
            var target = new SimpleValueTargetProvider(parents, targetProperty, nameScope);
            var services = new XamlServiceProvider();
            services.Add(typeof(IProvideValueTarget), target);
            services.Add(typeof(IReferenceProvider), target);
            return services;
        }

        private static string BoldFontFamily()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return "SF-Pro-Display-Bold";
                case Device.Android:
                    return "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";
                default:
                    return null;
            }
        }
    }
}
