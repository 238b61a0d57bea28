// Stand-in for the CarouselView.FormsPlugin NuGet package (not served here): CarouselViewControl,
// the paged carousel of the app's XAML and code. It is a ContentView holding a horizontal
// StackLayout whose children are made from ItemTemplate for each item of ItemsSource (through
// Xamarin.Forms' BindableLayout, so collection changes and bindings inside the items work);
// Position is the index of the page shown. Nothing is drawn here.
using System.Collections;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl),
                propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(((CarouselViewControl)b).Pages, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl),
                propertyChanged: (b, o, n) => BindableLayout.SetItemTemplate(((CarouselViewControl)b).Pages, (DataTemplate)n));

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay);

        public static readonly BindableProperty ShowIndicatorsProperty =
            BindableProperty.Create(nameof(ShowIndicators), typeof(bool), typeof(CarouselViewControl), false);

        public static readonly BindableProperty IndicatorsTintColorProperty =
            BindableProperty.Create(nameof(IndicatorsTintColor), typeof(Color), typeof(CarouselViewControl), Color.Default);

        // The pages (the Content): one child per item, made from ItemTemplate.
        readonly StackLayout Pages = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };

        public CarouselViewControl()
        {
            Content = Pages;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }

        public Color IndicatorsTintColor
        {
            get => (Color)GetValue(IndicatorsTintColorProperty);
            set => SetValue(IndicatorsTintColorProperty, value);
        }
    }
}
