/*
 * Builds a tablet product view in code: a header row with a localized results count, the selected
 * category and a sort icon, above a two-column, pull-to-refresh product list bound to the view's
 * context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using DLToolkit.Forms.Controls;
using FFImageLoading.Svg.Forms;
using System.Windows.Input;
using Renmetor.Controls;
using Renmetor.Language;

namespace Renmetor.Pages.ContentViews.Tablet
{
    public partial class ViewLargeProduct : ContentView
    {
        private ViewLargeProduct MainTablet;
        private SvgCachedImage down;
        private FlowListView viewLargeList;


        private void InitializeComponent()
        {
            MainTablet = this;

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.90, GridUnitType.Star) });

            string boldFont = Device.RuntimePlatform == Device.iOS
                ? "SF-Pro-Display-Bold"
                : Device.RuntimePlatform == Device.Android
                    ? "SF-Pro-Display-Bold.ttf#SF Pro Display Bold"
                    : null;

            var headerLayout = new StackLayout
            {
                BackgroundColor = Color.FromRgb(248, 248, 255),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(headerLayout, 0);

            var resultsLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["AppColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 0, 0, 0),
                FontFamily = boldFont
            };

            var resultsText = new Renmetor.Converters.MultiBinding { StringFormat = "{0}({1})" };
            object allResults = ((IMarkupExtension)new Renmetor.Language.Extension { Text = "TODOS_RESULTADOS" }).ProvideValue(null);
            resultsText.Bindings.Add(new Binding(".", source: allResults));
            resultsText.Bindings.Add(new Binding("quantityItem"));
            var resultsTextProvider = new XamlServiceProvider();
            resultsTextProvider.Add(typeof(IProvideValueTarget),
                new SimpleValueTargetProvider(new object[] { resultsLabel, headerLayout, mainGrid, this }, Label.TextProperty, null));
            resultsLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<Binding>)resultsText).ProvideValue(resultsTextProvider));
            headerLayout.Children.Add(resultsLabel);

            var sortLayout = new StackLayout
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
            categoryLabel.SetBinding(Label.TextProperty, "CategorySelected");
            sortLayout.Children.Add(categoryLabel);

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
            sortLayout.Children.Add(down);

            headerLayout.Children.Add(sortLayout);
            mainGrid.Children.Add(headerLayout);

            var listGrid = new Grid();
            Grid.SetRow(listGrid, 1);
            listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            viewLargeList = new FlowListView(ListViewCachingStrategy.RecycleElement)
            {
                FlowColumnCount = 2,
                SeparatorVisibility = SeparatorVisibility.None,
                FlowUseAbsoluteLayoutInternally = true,
                HasUnevenRows = false,
                RowHeight = 335,
                IsPullToRefreshEnabled = true
            };
            Grid.SetColumn(viewLargeList, 0);
            Grid.SetColumnSpan(viewLargeList, 3);
            viewLargeList.SetBinding(ListView.SelectedItemProperty, new Binding("BindingContext.OrdenSelected", source: this));
            viewLargeList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            viewLargeList.SetBinding(ListView.IsRefreshingProperty, "IsRefresh");
            viewLargeList.SetBinding(FlowListView.FlowItemsSourceProperty, "listCategoryOne");

            var productTemplate = new DataTemplate();
            var productTemplateLoader = new ProductCellTemplate
            {
                parentValues = new object[] { productTemplate, viewLargeList, listGrid, mainGrid, this },
                root = this
            };
            ((IDataTemplate)productTemplate).LoadTemplate = productTemplateLoader.LoadDataTemplate;
            viewLargeList.FlowColumnTemplate = productTemplate;

            viewLargeList.Footer = new Label { Padding = new Thickness(40) };

            listGrid.Children.Add(viewLargeList);
            mainGrid.Children.Add(listGrid);

            Content = mainGrid;
        }

        private sealed class ProductCellTemplate
        {
            internal object[] parentValues;
            internal ViewLargeProduct root;

            /// <summary>
            /// The list's DataTemplate calls this for each cell, and ProductTile.Create builds the
            /// tile from the owning view.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return ProductTile.Create(root);
            }
        }
    }
}
