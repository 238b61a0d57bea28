/*
 * Builds this view's layout in code rather than XAML: a four-row grid holding a header with two
 * tinted command icons around a search entry, an offline banner, a results bar with a count and a
 * category selector, and a pull-to-refresh product list. Every control binds by path to the view's
 * BindingContext. The translation and multi-binding markup extensions are called directly, with
 * ValueTarget supplying the target object and property that ProvideValue would otherwise get from
 * the XAML parser.
 */
using System;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Renmetor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    public partial class ViewLargeEcommerce : ContentView
    {
        /// <summary>
        /// Set to this so the list's SelectedItem binding can use the view itself as its source and
        /// reach BindingContext.OrdenSelected.
        /// </summary>
        private ViewLargeEcommerce MainEcommerce;
        private RoundedCustomEntry Buscar;
        private SvgCachedImage down;
        private ExtendedListView viewLargeList;


        private void InitializeComponent()
        {
            MainEcommerce = this;

            var mainGrid = new Grid { Margin = new Thickness(0, 0, 0, 0) };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(57) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.84, GridUnitType.Star) });

            var headerGrid = new Grid { Margin = new Thickness(10, 10, 10, 0) };
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var categoryIcon = CreateHeaderIcon("category.svg", "CategoryCommand");
            Grid.SetColumn(categoryIcon, 0);
            headerGrid.Children.Add(categoryIcon);

            Buscar = new RoundedCustomEntry
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HeightRequest = 60
            };
            Grid.SetColumn(Buscar, 1);
            Buscar.Placeholder = (string)Translate("SEARCH_PRODUCT", Buscar, Entry.PlaceholderProperty);
            Buscar.SetBinding(Entry.TextProperty, "SearchText");
            Buscar.SetBinding(Entry.FontSizeProperty, "TextSize");
            headerGrid.Children.Add(Buscar);

            var viewIcon = CreateHeaderIcon("view.svg", "ViewCommand");
            Grid.SetColumn(viewIcon, 2);
            headerGrid.Children.Add(viewIcon);

            mainGrid.Children.Add(headerGrid);

            var offlineBanner = new StackLayout
            {
                BackgroundColor = Color.Red,
                Margin = new Thickness(10, 0)
            };
            Grid.SetRow(offlineBanner, 1);
            offlineBanner.SetBinding(VisualElement.IsVisibleProperty, "IsDisconect");
            offlineBanner.Children.Add(new Label
            {
                Text = "Sin Conexión",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = BoldFontFamily()
            });
            mainGrid.Children.Add(offlineBanner);

            var resultsBar = new StackLayout
            {
                BackgroundColor = Color.FromHex("#F8F8FF"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(resultsBar, 2);

            var resultsLabel = new Label
            {
                TextColor = AppColor(),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                FontFamily = BoldFontFamily()
            };
            var resultsText = new Converters.MultiBinding { StringFormat = "{0}({1})" };
            resultsText.Bindings.Add(new Binding(".", source: Translate("TODOS_RESULTADOS", null, null)));
            resultsText.Bindings.Add(new Binding("quantityItem"));
            resultsLabel.SetBinding(Label.TextProperty,
                ((IMarkupExtension<Binding>)resultsText).ProvideValue(new ValueTarget(resultsLabel, Label.TextProperty)));
            resultsBar.Children.Add(resultsLabel);

            var categorySelector = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 10, 0)
            };

            var categoryLabel = new Label
            {
                TextColor = AppColor(),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = BoldFontFamily()
            };
            categoryLabel.SetBinding(Label.TextProperty, "CategorySelected");
            categorySelector.Children.Add(categoryLabel);

            down = new SvgCachedImage
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = SvgSource("downIcoMovil.svg")
            };
            var orderTap = new TapGestureRecognizer();
            orderTap.SetBinding(TapGestureRecognizer.CommandProperty, "OrderListCommand");
            down.GestureRecognizers.Add(orderTap);
            categorySelector.Children.Add(down);

            resultsBar.Children.Add(categorySelector);
            mainGrid.Children.Add(resultsBar);

            viewLargeList = new ExtendedListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                Margin = new Thickness(10, 0, 10, 0),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                ItemTemplate = new DataTemplate(LoadItemTemplate)
            };
            viewLargeList.SetBinding(ListView.SelectedItemProperty, new Binding("BindingContext.OrdenSelected", source: MainEcommerce));
            Grid.SetRow(viewLargeList, 3);
            viewLargeList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            viewLargeList.SetBinding(ListView.IsRefreshingProperty, "IsRefresh");
            viewLargeList.SetBinding(ListView.ItemsSourceProperty, "listCategoryOne");
            mainGrid.Children.Add(viewLargeList);

            Content = mainGrid;
        }

        private object LoadItemTemplate()
        {
            // Each list row gets its own tile, built with this view passed in.
            return new ViewCell { View = Tablet.ProductTile.Create(this) };
        }

        private static SvgCachedImage CreateHeaderIcon(string file, string commandPath)
        {
            var icon = new SvgCachedImage
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Source = SvgSource(file),
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.Start
            };
            // The icon shows or hides with the context's isVisible value.
            icon.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            icon.Transformations.Add(new TintTransformation { HexColor = "#B7C6CE", EnableSolidColor = true });

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            icon.GestureRecognizers.Add(tap);
            return icon;
        }

        private static ImageSource SvgSource(string file)
        {
            // Converts a file name into an image source, as a XAML attribute string would be
            // converted.
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(file);
        }

        private static Color AppColor()
        {
            // The resource indexer throws if no AppColor key is defined.
            return (Color)Application.Current.Resources["AppColor"];
        }

        private static string BoldFontFamily()
        {
            // Android takes the "file#family" form, and other platforms get null, which leaves the
            // default font.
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

        private static object Translate(string key, object targetObject, object targetProperty)
        {
            var extension = new Language.Extension { Text = key };
            return ((IMarkupExtension)extension).ProvideValue(new ValueTarget(targetObject, targetProperty));
        }

        private sealed class ValueTarget : IServiceProvider, IProvideValueTarget
        {
            public ValueTarget(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; private set; }

            public object TargetProperty { get; private set; }

            public object GetService(Type serviceType)
            {
                // Only IProvideValueTarget is served, and any other service request gets null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
