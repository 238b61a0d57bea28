// Stand-in for the HorizontalList package's assembly (not served here): HorizontalListView, a list
// laid out in one row (ListOrientation="Horizontal") or one column. It is a ContentView holding a
// StackLayout whose children are made from ItemTemplate for each item of ItemsSource (through
// Xamarin.Forms' BindableLayout, so collection changes and bindings inside the items work).
using System.Collections;
using Xamarin.Forms;

namespace HorizontalList
{
    public class HorizontalListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HorizontalListView),
                propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(((HorizontalListView)b).Items, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(HorizontalListView),
                propertyChanged: (b, o, n) => BindableLayout.SetItemTemplate(((HorizontalListView)b).Items, (DataTemplate)n));

        public static readonly BindableProperty ListOrientationProperty =
            BindableProperty.Create(nameof(ListOrientation), typeof(StackOrientation), typeof(HorizontalListView), StackOrientation.Horizontal,
                propertyChanged: (b, o, n) => ((HorizontalListView)b).Items.Orientation = (StackOrientation)n);

        // The items (the Content): one child per item, made from ItemTemplate.
        readonly StackLayout Items = new StackLayout { Orientation = StackOrientation.Horizontal };

        public HorizontalListView()
        {
            Content = Items;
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

        public StackOrientation ListOrientation
        {
            get => (StackOrientation)GetValue(ListOrientationProperty);
            set => SetValue(ListOrientationProperty, value);
        }
    }
}
