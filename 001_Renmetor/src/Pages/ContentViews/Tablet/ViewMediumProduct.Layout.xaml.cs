/*
 * Builds a tablet product view in code: a 40-unit header shows a results count and the selected
 * category with a tappable down icon bound to OrderListCommand, over a three-column FlowListView
 * bound to the binding context's list, refresh and selection properties.
 */
using System;
using DLToolkit.Forms.Controls;
using FFImageLoading.Svg.Forms;
using Renmetor.Language;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MultiBinding = Renmetor.Converters.MultiBinding;

namespace Renmetor.Pages.ContentViews.Tablet
{
    public partial class ViewMediumProduct : ContentView
    {
        private ViewMediumProduct MainTablet;
        private SvgCachedImage down;
        private FlowListView viewMediumList;


        private void InitializeComponent()
        {
            MainTablet = this;

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.80, GridUnitType.Star) });

            var header = new StackLayout
            {
                BackgroundColor = Color.FromRgb(248, 248, 255),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(header, 0);

            var resultsLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["AppColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 0, 0, 0),
                FontFamily = BoldFontFamily()
            };
            var resultsBinding = new MultiBinding { StringFormat = "{0}({1})" };
            var allResultsText = ((IMarkupExtension)new Extension { Text = "TODOS_RESULTADOS" }).ProvideValue(null);
            resultsBinding.Bindings.Add(new Binding(".", source: allResultsText));
            resultsBinding.Bindings.Add(new Binding("quantityItem"));
            var resultsTextBinding = ((IMarkupExtension<Binding>)resultsBinding).ProvideValue(new ValueTargetProvider(resultsLabel, Label.TextProperty));
            resultsLabel.SetBinding(Label.TextProperty, resultsTextBinding);
            header.Children.Add(resultsLabel);

            var categoryPanel = new StackLayout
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
                FontFamily = BoldFontFamily()
            };
            categoryLabel.SetBinding(Label.TextProperty, "CategorySelected");
            categoryPanel.Children.Add(categoryLabel);

            down = new SvgCachedImage
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("downIcoMovil.svg")
            };
            var orderTap = new TapGestureRecognizer();
            orderTap.SetBinding(TapGestureRecognizer.CommandProperty, "OrderListCommand");
            down.GestureRecognizers.Add(orderTap);
            categoryPanel.Children.Add(down);

            header.Children.Add(categoryPanel);
            mainGrid.Children.Add(header);

            var listGrid = new Grid();
            Grid.SetRow(listGrid, 1);
            listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            viewMediumList = new FlowListView
            {
                FlowColumnCount = 3,
                SeparatorVisibility = SeparatorVisibility.None,
                FlowUseAbsoluteLayoutInternally = true,
                HasUnevenRows = false,
                RowHeight = 400,
                IsPullToRefreshEnabled = true
            };
            Grid.SetColumn(viewMediumList, 0);
            Grid.SetColumnSpan(viewMediumList, 3);
            viewMediumList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            viewMediumList.SetBinding(ListView.IsRefreshingProperty, "IsRefresh");
            viewMediumList.SetBinding(ListView.SelectedItemProperty, new Binding("BindingContext.OrdenSelected", source: MainTablet));
            viewMediumList.SetBinding(FlowListView.FlowItemsSourceProperty, "listCategoryOne");
            viewMediumList.FlowColumnTemplate = new DataTemplate(new ProductTemplateLoader { root = this }.LoadDataTemplate);
            viewMediumList.Footer = new Label { Padding = new Thickness(40) };
            listGrid.Children.Add(viewMediumList);

            mainGrid.Children.Add(listGrid);

            Content = mainGrid;
        }

        private sealed class ProductTemplateLoader
        {
            internal ViewMediumProduct root;

            /// <summary>
            /// Runs for each flow cell, handing the owning view to ProductTile.Create.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return ProductTile.Create(root);
            }
        }

        /// <summary>
        /// Other platforms get null, leaving the default font.
        /// </summary>
        private static string BoldFontFamily()
        {
            if (Device.RuntimePlatform == Device.iOS)
                return "SF-Pro-Display-Bold";
            if (Device.RuntimePlatform == Device.Android)
                return "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";
            return null;
        }

        private class ValueTargetProvider : IServiceProvider, IProvideValueTarget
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
                // Only IProvideValueTarget is answered, giving the MultiBinding's ProvideValue the
                // label and its Text property as target.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
