/*
 * A ScrollView that builds its content from ItemsSource and ItemTemplate, but only when Render is
 * called. Setting the bindable properties rebuilds nothing, so callers must call Render after both
 * are set and again after the source changes. SelectedItem is stored and notified, but Render does
 * not use it.
 */
using System.Collections;
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class CustomScrollView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(CustomScrollView));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set {
                if (Equals(ItemsSource, value))
                {
                    return;
                }
                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(CustomScrollView), null);

        public object SelectedItem
        {
            get
            {
                return GetValue(SelectedItemProperty);
            }
            set
            {
                if (Equals(SelectedItem, value))
                {
                    return;
                }
                SetValue(SelectedItemProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(CustomScrollView));

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set
            {
                if (Equals(ItemTemplate, value))
                {
                    return;
                }
                SetValue(ItemTemplateProperty, value);
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Builds one view per item: it creates template content, requires a ViewCell, binds the
        /// item to the cell's view, and stacks the views along the scroll direction. For a source
        /// of three items, the new content is a StackLayout with three children, in source order.
        /// </summary>
        public void Render()
        {
            // If either is missing, the method returns and any earlier content stays in place.
            if (ItemTemplate == null || ItemsSource == null)
                return;

            StackLayout stackLayout = new StackLayout();
            // Only Vertical is tested, so any other scroll orientation, Both included, gives a
            // horizontal stack.
            stackLayout.Orientation = this.Orientation == ScrollOrientation.Vertical ? StackOrientation.Vertical : StackOrientation.Horizontal;

            foreach (var item in ItemsSource)
            {
                // A template that yields anything but a ViewCell gives null here, and the next
                // line throws a NullReferenceException.
                var cell = ItemTemplate.CreateContent() as ViewCell;
                cell.View.BindingContext = item;
                stackLayout.Children.Add(cell.View);
            }

            // The whole content is replaced on each call; views from an earlier Render are
            // discarded, not reused.
            this.Content = stackLayout;
        }
    }
}
