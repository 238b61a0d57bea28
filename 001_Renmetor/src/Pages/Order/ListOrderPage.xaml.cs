/*
 * Builds the order list page's visual tree in code: a three-row grid with a title row of add and
 * sync buttons, a search view over a swipe list of orders, and a bottom bar. Two overlays sit on
 * top: sync progress and a loading spinner. Most elements bind visibility to IsVisible, IsBusy or
 * IsLoading on the BindingContext, so that context decides which layer shows. Both buttons invoke
 * the same OrderListCommand and differ only in their parameter string.
 */
using Acr.UserDialogs;
using Plugin.Geolocator;
using Renmetor.Helpers;
using Xamarin.Forms;
using Renmetor.Language;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Renmetor.Controls;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using Renmetor.Pages.ContentViews;

namespace Renmetor.Pages.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListOrderPage : ContentPage
    {
        private ListOrderPage ListOrder;
        private ButtonImageControl btnAdd;
        private ButtonImageControl btnSync;
        private Image ImageLoad;
        private ProgressBar progressBar;
        private Label TextProgress;
        private Label TextProgress2;
        private Label TextProgress3;
        private Label TextProgress4;
        private Label TextProgress5;
        private Label TextProgress6;
        private Label TextProgress7;
        private Label TextProgress8;
        private Label TextProgress9;
        private Label TextProgress10;
        private Label TextProgress11;
        private Label TextProgress12;
        private SwipeListOrderView viewListOrders;
        private AbsoluteLayout Indicator;

        public ListOrderPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Children added later to mainGrid draw above earlier ones in the same cells. The sync
        /// layer covers rows 0–1, and Indicator covers all three rows.
        /// </summary>
        private void InitializeComponent()
        {
            ListOrder = this;

            if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(0, 25, 0, 0);
            }

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.8, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });

            var titleLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = Translate("OrdersTitle"),
                TextColor = Color.FromHex("#DC043C")
            };
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetBinding(Label.FontSizeProperty, "TitleSize");
            titleLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            mainGrid.Children.Add(titleLabel);

            btnAdd = new ButtonImageControl
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 44,
                Margin = new Thickness(10, 0, 10, 0)
            };
            btnAdd.SetValue(CachedImage.SourceProperty, ImageSource.FromFile("add"));
            btnAdd.SetBinding(ButtonImageControl.EventCommandProperty, "OrderListCommand");
            btnAdd.SetValue(ButtonImageControl.EventCommandParameterProperty, "crear");
            Grid.SetRow(btnAdd, 0);
            btnAdd.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            mainGrid.Children.Add(btnAdd);

            btnSync = new ButtonImageControl
            {
                HeightRequest = 44,
                Margin = new Thickness(10, 10, 10, 10),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(btnSync, 0);
            btnSync.SetValue(CachedImage.SourceProperty, ImageSource.FromFile("sync"));
            btnSync.SetBinding(ButtonImageControl.EventCommandProperty, "OrderListCommand");
            btnSync.SetValue(ButtonImageControl.EventCommandParameterProperty, "sincronizar");
            btnSync.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            mainGrid.Children.Add(btnSync);

            var syncLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            syncLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            Grid.SetRow(syncLayout, 0);
            Grid.SetRowSpan(syncLayout, 2);

            ImageLoad = new Image
            {
                HeightRequest = 150,
                WidthRequest = 150,
                Source = ImageSource.FromFile("LogoSplash"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsOpaque = true
            };
            AbsoluteLayout.SetLayoutFlags(ImageLoad, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(ImageLoad, new Rectangle(0.5, 0.1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            ImageLoad.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            syncLayout.Children.Add(ImageLoad);

            progressBar = new ProgressBar
            {
                HeightRequest = 100,
                WidthRequest = 300,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutFlags(progressBar, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(progressBar, new Rectangle(0.5, 0.3, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            progressBar.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            syncLayout.Children.Add(progressBar);

            var waitSyncLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Text = Translate("WaitSyncLabel"),
                FontFamily = BoldFontFamily()
            };
            AbsoluteLayout.SetLayoutFlags(waitSyncLabel, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(waitSyncLabel, new Rectangle(0.5, 0.38, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            waitSyncLabel.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            syncLayout.Children.Add(waitSyncLabel);

            TextProgress = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = BoldFontFamily()
            };
            AbsoluteLayout.SetLayoutFlags(TextProgress, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(TextProgress, new Rectangle(0.5, 0.42, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            TextProgress.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            syncLayout.Children.Add(TextProgress);

            TextProgress2 = CreateProgressLabel(0.5);
            syncLayout.Children.Add(TextProgress2);
            TextProgress3 = CreateProgressLabel(0.53);
            syncLayout.Children.Add(TextProgress3);
            TextProgress4 = CreateProgressLabel(0.56);
            syncLayout.Children.Add(TextProgress4);
            TextProgress5 = CreateProgressLabel(0.59);
            syncLayout.Children.Add(TextProgress5);
            TextProgress6 = CreateProgressLabel(0.62);
            syncLayout.Children.Add(TextProgress6);
            TextProgress7 = CreateProgressLabel(0.65);
            syncLayout.Children.Add(TextProgress7);
            TextProgress8 = CreateProgressLabel(0.68);
            syncLayout.Children.Add(TextProgress8);
            TextProgress9 = CreateProgressLabel(0.71);
            syncLayout.Children.Add(TextProgress9);
            TextProgress10 = CreateProgressLabel(0.74);
            syncLayout.Children.Add(TextProgress10);
            TextProgress11 = CreateProgressLabel(0.77);
            syncLayout.Children.Add(TextProgress11);
            TextProgress12 = CreateProgressLabel(0.8);
            syncLayout.Children.Add(TextProgress12);

            mainGrid.Children.Add(syncLayout);

            var listGrid = new Grid
            {
                Padding = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(listGrid, 1);
            listGrid.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.20, GridUnitType.Star) });
            listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.80, GridUnitType.Star) });

            var searchView = new SearchView();
            Grid.SetRow(searchView, 0);
            listGrid.Children.Add(searchView);

            viewListOrders = new SwipeListOrderView
            {
                AutomationId = "list_Orders_HistoryOrdersPage",
                HasUnevenRows = true
            };
            Grid.SetRow(viewListOrders, 1);
            viewListOrders.SetBinding(ListView.SelectedItemProperty, "OrderSelected");

            var orderTemplateLoader = new OrderTemplateLoader { root = this };
            var orderTemplate = new DataTemplate(orderTemplateLoader.LoadDataTemplate);
            orderTemplateLoader.parentValues = new object[] { orderTemplate, viewListOrders, listGrid, mainGrid, this };
            viewListOrders.ItemTemplate = orderTemplate;
            listGrid.Children.Add(viewListOrders);

            mainGrid.Children.Add(listGrid);

            Indicator = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(Indicator, 0);
            Grid.SetRowSpan(Indicator, 3);
            Indicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

            var loadingIndicator = new ActivityIndicator
            {
                HeightRequest = 50,
                WidthRequest = 50,
                IsVisible = true,
                Color = Color.FromHex("#651214"),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            Indicator.Children.Add(loadingIndicator);

            var waitInfoLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Text = Translate("WaitInfo"),
                FontFamily = BoldFontFamily()
            };
            AbsoluteLayout.SetLayoutFlags(waitInfoLabel, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(waitInfoLabel, new Rectangle(0.5, 0.6, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            Indicator.Children.Add(waitInfoLabel);

            mainGrid.Children.Add(Indicator);

            var mainBar = new MainBarView();
            Grid.SetRow(mainBar, 2);
            mainBar.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            mainGrid.Children.Add(mainBar);

            Content = mainGrid;
        }

        /// <summary>
        /// Builds one stacked progress line anchored at the left edge and proportional height y.
        /// Callers step y by 0.03, from 0.5 up to 0.8.
        /// </summary>
        private Label CreateProgressLabel(double y)
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = new Thickness(20, 0, 0, 0),
                FontFamily = BoldFontFamily()
            };
            AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(label, new Rectangle(0, y, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            label.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            return label;
        }

        /// <summary>
        /// Null on other platforms leaves labels in the default font.
        /// </summary>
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

        /// <summary>
        /// Resolves a localized string through the Extension markup extension with no service
        /// provider.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new Extension { Text = key }).ProvideValue(null);
        }
    }
    
}
