// Stand-in for the DLToolkit.Forms.Controls.FlowListView NuGet package (not served here):
// FlowListView, a ListView that shows FlowItemsSource in rows of FlowColumnCount items. It is a
// plain Xamarin.Forms ListView: its ItemsSource is the list of rows (each a list of items, rebuilt
// when the source or its collection changes) and each row's cell is a Grid with one view per item,
// made from FlowColumnTemplate with the item as its BindingContext. Nothing is drawn here.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView),
                propertyChanged: (b, o, n) => ((FlowListView)b).OnFlowItemsSourceChanged((IList)o, (IList)n));

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
                propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView));

        public static readonly BindableProperty FlowUseAbsoluteLayoutInternallyProperty =
            BindableProperty.Create(nameof(FlowUseAbsoluteLayoutInternally), typeof(bool), typeof(FlowListView), false);

        /// <summary>What the package's Init does on a platform; nothing is needed here.</summary>
        public static void Init()
        {
        }

        public FlowListView() : this(ListViewCachingStrategy.RetainElement)
        {
        }

        public FlowListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        public bool FlowUseAbsoluteLayoutInternally
        {
            get => (bool)GetValue(FlowUseAbsoluteLayoutInternallyProperty);
            set => SetValue(FlowUseAbsoluteLayoutInternallyProperty, value);
        }

        void OnFlowItemsSourceChanged(IList oldSource, IList newSource)
        {
            if (oldSource is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnFlowCollectionChanged;
            if (newSource is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnFlowCollectionChanged;
            BuildRows();
        }

        void OnFlowCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildRows();

        void BuildRows()
        {
            if (FlowItemsSource == null)
            {
                ItemsSource = null;
                return;
            }
            var columns = FlowColumnCount < 1 ? 1 : FlowColumnCount;
            var items = FlowItemsSource.Cast<object>().ToList();
            var rows = new List<IList<object>>();
            for (var i = 0; i < items.Count; i += columns)
                rows.Add(items.Skip(i).Take(columns).ToList());
            ItemsSource = rows;
        }

        // One row: a Grid of FlowColumnCount columns, one view per item of the row.
        class FlowRowCell : ViewCell
        {
            readonly FlowListView _list;

            public FlowRowCell(FlowListView list)
            {
                _list = list;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var grid = new Grid { ColumnSpacing = 0 };
                var columns = _list.FlowColumnCount < 1 ? 1 : _list.FlowColumnCount;
                for (var c = 0; c < columns; c++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                if (BindingContext is IList<object> row && _list.FlowColumnTemplate != null)
                {
                    for (var c = 0; c < row.Count; c++)
                    {
                        var template = _list.FlowColumnTemplate is DataTemplateSelector selector
                            ? selector.SelectTemplate(row[c], _list)
                            : _list.FlowColumnTemplate;
                        var content = template.CreateContent();
                        var view = content is ViewCell cell ? cell.View : (View)content;
                        view.BindingContext = row[c];
                        grid.Children.Add(view, c, 0);
                    }
                }
                View = grid;
            }
        }
    }
}
