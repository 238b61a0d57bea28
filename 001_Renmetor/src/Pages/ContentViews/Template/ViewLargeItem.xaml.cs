/*
 * A content view that exposes its XAML list and search entry through properties and carries a
 * two-way bindable ParentContext object.
 */
using Xamarin.Forms;

namespace Renmetor.Pages.ContentViews.Template
{
    public partial class ViewLargeItem : ContentView
    {
        public static readonly BindableProperty ParentContextProperty =
            BindableProperty.Create(nameof(ParentContext), typeof(object), typeof(ViewLargeItem), null,
                propertyChanged: OnParentContextPropertyChanged, defaultBindingMode: BindingMode.TwoWay);

        public ViewLargeItem()
        {
            InitializeComponent();
            // Clearing the selection on each pick leaves no row highlighted; the resulting null
            // selection re-enters this handler, which just sets null again.
            listProduct.ItemSelected += (sender, e) => ((ListView) sender).SelectedItem = null;
        }

        public ListView listProduct => viewLargeList;

        public Entry BuscarEntry => Buscar;

        public object ParentContext
        {
            get => GetValue(ParentContextProperty);
            set
            {
                if (Equals(ParentContext, value)) return;
                SetValue(ParentContextProperty, value);
                OnPropertyChanged();
            }
        }

        private static void OnParentContextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Writing the new value back through the setter does not loop, because the setter's
            // Equals check then returns early; null values are skipped.
            if (newValue != oldValue && newValue != null)
                ((ViewLargeItem) bindable).ParentContext = newValue;
        }
    }
}
