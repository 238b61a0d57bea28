/*
 * A Xamarin.Forms view that hands its product list and search entry to outside code and offers a
 * bindable ParentContext, letting a page pass its own context in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Template
{
    [XamlFilePath("Pages/ContentViews/Template/ViewDetailItem.xaml")]
    public partial class ViewDetailItem : ContentView
    {
        public static readonly BindableProperty ParentContextProperty =
            BindableProperty.Create(
                nameof(ParentContext),
                typeof(object),
                typeof(ViewDetailItem),
                propertyChanged: OnParentContextPropertyChanged);

        public ViewDetailItem()
        {
            InitializeComponent();

            // Setting SelectedItem back to null right after a pick keeps rows from staying
            // highlighted, so the same row can be chosen again.
            listProduct.ItemSelected += (sender, e) => ((Xamarin.Forms.ListView) sender).SelectedItem = null;

        }

        public ListView listProduct => listViewProducts;

        public Entry BuscarEntry => Buscar;

        public object ParentContext
        {
            get { return GetValue(ParentContextProperty); }
            set
            {
                // Equal values return early, so a repeated assignment, such as the one from the
                // change callback, does not store or notify twice.
                if (Equals(ParentContext, value)) return;
                SetValue(ParentContextProperty, value);
                OnPropertyChanged(nameof(ParentContext));
            }
        }

        static void OnParentContextPropertyChanged(
            BindableObject bindable,
            object oldValue,
            object newValue)
        {
            if (newValue == oldValue || newValue == null) return;
            var control = bindable as ViewDetailItem;
            control.ParentContext = (object)newValue;
        }

    }
}
