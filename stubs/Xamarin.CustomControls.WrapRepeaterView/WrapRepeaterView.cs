// Stand-in for the Xamarin.CustomControls.WrapRepeaterView package (not served here):
// WrapRepeaterView, a Grid of tiles made from ItemTemplate for each item of ItemsSource (a template
// may make a View or a ViewCell, whose View is taken), MaxColumns to a row, each row TileHeight
// high (ColumnSpacing and RowSpacing are the Grid's). The tiles are rebuilt when the source or its
// collection changes; each tile's BindingContext is its item, and a tap on a tile (its tap gesture,
// nothing is drawn here) runs SelectedItemCommand with the item.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CustomControls
{
    public class WrapRepeaterView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(WrapRepeaterView),
                propertyChanged: (b, o, n) => ((WrapRepeaterView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(WrapRepeaterView),
                propertyChanged: (b, o, n) => ((WrapRepeaterView)b).Rebuild());

        public static readonly BindableProperty MaxColumnsProperty =
            BindableProperty.Create(nameof(MaxColumns), typeof(int), typeof(WrapRepeaterView), 1,
                propertyChanged: (b, o, n) => ((WrapRepeaterView)b).Rebuild());

        public static readonly BindableProperty TileHeightProperty =
            BindableProperty.Create(nameof(TileHeight), typeof(float), typeof(WrapRepeaterView), 0f,
                propertyChanged: (b, o, n) => ((WrapRepeaterView)b).Rebuild());

        public static readonly BindableProperty SelectedItemCommandProperty =
            BindableProperty.Create(nameof(SelectedItemCommand), typeof(ICommand), typeof(WrapRepeaterView));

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

        public int MaxColumns
        {
            get => (int)GetValue(MaxColumnsProperty);
            set => SetValue(MaxColumnsProperty, value);
        }

        public float TileHeight
        {
            get => (float)GetValue(TileHeightProperty);
            set => SetValue(TileHeightProperty, value);
        }

        public ICommand SelectedItemCommand
        {
            get => (ICommand)GetValue(SelectedItemCommandProperty);
            set => SetValue(SelectedItemCommandProperty, value);
        }

        void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnCollectionChanged;
            if (newSource is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnCollectionChanged;
            Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        void Rebuild()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            var columns = MaxColumns < 1 ? 1 : MaxColumns;
            for (var c = 0; c < columns; c++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var index = 0;
            foreach (var item in ItemsSource)
            {
                int row = index / columns, column = index % columns;
                if (column == 0)
                    RowDefinitions.Add(new RowDefinition { Height = TileHeight > 0 ? new GridLength(TileHeight) : GridLength.Auto });
                Children.Add(CreateTile(item), column, row);
                index++;
            }
        }

        View CreateTile(object item)
        {
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template.CreateContent();
            var tile = content is ViewCell cell ? cell.View : (View)content;
            tile.BindingContext = item;
            tile.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    if (SelectedItemCommand?.CanExecute(item) == true)
                        SelectedItemCommand.Execute(item);
                })
            });
            return tile;
        }
    }
}
