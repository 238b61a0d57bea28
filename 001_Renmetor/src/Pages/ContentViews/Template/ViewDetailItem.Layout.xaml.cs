/*
 * Builds the view's layout in code: a header with category, search and sort controls plus an item
 * count, an offline banner, and a pull-to-refresh product list.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Renmetor.Controls;
using Renmetor.Converters;
using Renmetor.Language;
using Renmetor.Pages.ContentViews.Template;

namespace Renmetor.Pages.ContentViews.Template
{        
    public partial class ViewDetailItem : ContentView
    {        
        private CustomEntry Buscar;
        private ListView listViewProducts;

        /// <summary>
        /// Registers both fields in the name scope so lookups by name find them; unsourced bindings
        /// resolve against the inherited BindingContext.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            resources.Add("VisibleFieldConverter", new VisibleFieldConverter());
            Resources = resources;

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.16, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.74, GridUnitType.Star) });

            Buscar = new CustomEntry();
            listViewProducts = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate);

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Buscar", Buscar);
            if (Buscar.StyleId == null)
                Buscar.StyleId = "Buscar";
            nameScope.RegisterName("listViewProducts", listViewProducts);
            if (listViewProducts.StyleId == null)
                listViewProducts.StyleId = "listViewProducts";

            // Header: category button, search field, sort button and item counter
            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var catalogImage = new CachedImage
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Source = ImageSource.FromFile("catalog_view"),
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(catalogImage, 0);
            Grid.SetColumn(catalogImage, 0);
            catalogImage.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            var categoryTap = new TapGestureRecognizer();
            categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, "CategoryCommand");
            catalogImage.GestureRecognizers.Add(categoryTap);
            headerGrid.Children.Add(catalogImage);

            Grid.SetRow(Buscar, 0);
            Grid.SetColumn(Buscar, 1);
            Buscar.HorizontalTextAlignment = TextAlignment.Center;
            Buscar.HeightRequest = 30;
            Buscar.Placeholder = (string)((IMarkupExtension)new Extension { Text = "SearchBar" }).ProvideValue(null);
            Buscar.SetBinding(Entry.TextProperty, "SearchText");
            Buscar.SetBinding(Entry.FontSizeProperty, "TextSize");
            Buscar.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            headerGrid.Children.Add(Buscar);

            var orderButton = new ButtonImageControl
            {
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(orderButton, 0);
            Grid.SetColumn(orderButton, 2);
            orderButton.SetValue(CachedImage.SourceProperty, ImageSource.FromFile("updown"));
            orderButton.SetBinding(ButtonImageControl.EventCommandProperty, "OrderCategoryCommand");
            orderButton.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            headerGrid.Children.Add(orderButton);

            var counterLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(counterLayout, 1);
            Grid.SetColumn(counterLayout, 0);
            Grid.SetColumnSpan(counterLayout, 3);

            var itemsLabel = new Label
            {
                Text = (string)((IMarkupExtension)new Extension { Text = "Items" }).ProvideValue(null),
                HorizontalTextAlignment = TextAlignment.Center
            };
            itemsLabel.SetBinding(Label.FontSizeProperty, "TextSize");
            counterLayout.Children.Add(itemsLabel);

            var quantityLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            quantityLabel.SetBinding(Label.TextProperty, "quantityItem", stringFormat: ": {0}");
            quantityLabel.SetBinding(Label.FontSizeProperty, "TextSize");
            counterLayout.Children.Add(quantityLabel);

            headerGrid.Children.Add(counterLayout);
            mainGrid.Children.Add(headerGrid);

            // Offline banner
            var offlineLayout = new StackLayout { BackgroundColor = Color.Red };
            Grid.SetRow(offlineLayout, 1);
            offlineLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDisconect");

            string offlineFont = null;
            if (Device.RuntimePlatform == Device.iOS)
                offlineFont = "SF-Pro-Display-Bold";
            else if (Device.RuntimePlatform == Device.Android)
                offlineFont = "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";

            var offlineLabel = new Label
            {
                Text = "Sin Conexión",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = offlineFont
            };
            offlineLayout.Children.Add(offlineLabel);
            mainGrid.Children.Add(offlineLayout);

            // Product list
            listViewProducts.SeparatorVisibility = SeparatorVisibility.Default;
            listViewProducts.SeparatorColor = Color.Gray;
            listViewProducts.HasUnevenRows = true;
            listViewProducts.SetBinding(ListView.SelectedItemProperty, "OrdenSelected", BindingMode.TwoWay);
            Grid.SetRow(listViewProducts, 2);
            listViewProducts.IsPullToRefreshEnabled = true;
            listViewProducts.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            listViewProducts.SetBinding(ListView.IsRefreshingProperty, "IsRefresh");
            listViewProducts.SetBinding(ListView.ItemsSourceProperty, "listCategoryOne");

            var productTemplate = new DataTemplate();
            ((IDataTemplate)productTemplate).LoadTemplate = LoadDataTemplate;
            listViewProducts.ItemTemplate = productTemplate;
            mainGrid.Children.Add(listViewProducts);

            Content = mainGrid;
        }
    }
}
