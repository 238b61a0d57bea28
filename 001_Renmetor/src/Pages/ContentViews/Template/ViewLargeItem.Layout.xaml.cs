/*
 * Builds this view in code: a header with buttons, search and item count, an offline banner, and a
 * refreshable bound list.
 */
namespace Renmetor.Pages.ContentViews.Template {
    using System.Collections.Generic;
    using FFImageLoading.Forms;
    using Renmetor.Controls;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    public partial class ViewLargeItem : ContentView {
        /// <summary>
        /// Assigned at the end of InitializeComponent and null until it runs.
        /// </summary>
        private CustomEntry Buscar;
        private ListView viewLargeList;

        private void InitializeComponent() {
            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.16, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.74, GridUnitType.Star) });

            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var buttonImgOpen = new ButtonImageControl {
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(buttonImgOpen, 0);
            Grid.SetColumn(buttonImgOpen, 0);
            buttonImgOpen.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("catalog_view"));
            buttonImgOpen.SetBinding(ButtonImageControl.EventCommandProperty, "CategoryCommand");
            headerGrid.Children.Add(buttonImgOpen);

            var searchEntry = new CustomEntry {
                HorizontalTextAlignment = TextAlignment.Center,
                HeightRequest = 30,
                StyleId = "Buscar"
            };
            Grid.SetRow(searchEntry, 0);
            Grid.SetColumn(searchEntry, 1);
            searchEntry.Placeholder = (string)((IMarkupExtension)new Renmetor.Language.Extension { Text = "SearchBar" }).ProvideValue(null);
            searchEntry.SetBinding(Entry.TextProperty, "SearchText");
            searchEntry.SetBinding(Entry.FontSizeProperty, "TextSize");
            headerGrid.Children.Add(searchEntry);

            var imgChangeView = new ButtonImageControl {
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(imgChangeView, 2);
            Grid.SetRow(imgChangeView, 0);
            imgChangeView.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("updown"));
            imgChangeView.SetBinding(ButtonImageControl.EventCommandProperty, "OrderCategoryCommand");
            headerGrid.Children.Add(imgChangeView);

            var countStack = new StackLayout {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(countStack, 1);
            Grid.SetColumn(countStack, 0);
            Grid.SetColumnSpan(countStack, 3);

            var labelItems = new Label {
                HorizontalTextAlignment = TextAlignment.Center
            };
            labelItems.Text = (string)((IMarkupExtension)new Renmetor.Language.Extension { Text = "Items" }).ProvideValue(null);
            labelItems.SetBinding(Label.FontSizeProperty, "TextSize");
            countStack.Children.Add(labelItems);

            var quantityItem = new Label {
                HorizontalTextAlignment = TextAlignment.Center
            };
            quantityItem.SetBinding(Label.TextProperty, new Binding("quantityItem", stringFormat: ": {0}"));
            quantityItem.SetBinding(Label.FontSizeProperty, "TextSize");
            countStack.Children.Add(quantityItem);

            headerGrid.Children.Add(countStack);
            mainGrid.Children.Add(headerGrid);

            var stackDisconnected = new StackLayout {
                BackgroundColor = Color.Red
            };
            Grid.SetRow(stackDisconnected, 1);
            stackDisconnected.SetBinding(VisualElement.IsVisibleProperty, "IsDisconect");

            var fontFamily = new OnPlatform<string>();
            fontFamily.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "SF-Pro-Display-Bold" });
            fontFamily.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "SF-Pro-Display-Bold.ttf#SF Pro Display Bold" });

            var labelDisconnected = new Label {
                Text = "Sin Conexión",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = (string)fontFamily
            };
            stackDisconnected.Children.Add(labelDisconnected);
            mainGrid.Children.Add(stackDisconnected);

            var itemsList = new ListView {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                StyleId = "viewLargeList"
            };
            itemsList.SetBinding(ListView.SelectedItemProperty, new Binding("OrdenSelected", BindingMode.TwoWay));
            Grid.SetRow(itemsList, 2);
            itemsList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            itemsList.SetBinding(ListView.IsRefreshingProperty, "IsRefresh");
            itemsList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "listCategoryOne");
            itemsList.SetValue(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ListView.IsFastScrollEnabledProperty, true);

            var itemTemplate = new DataTemplate(LoadDataTemplate);
            itemsList.ItemTemplate = itemTemplate;
            mainGrid.Children.Add(itemsList);

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Buscar", searchEntry);
            nameScope.RegisterName("viewLargeList", itemsList);

            Buscar = searchEntry;
            viewLargeList = itemsList;

            Content = mainGrid;
        }
    }
}
