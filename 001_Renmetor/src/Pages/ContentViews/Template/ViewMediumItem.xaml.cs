/*
 * A content view that exposes its product list and search entry as properties, and holds a
 * bindable ParentContext object. The list's selection is cleared after every pick.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Messier16.Forms.Controls;

namespace Renmetor.Pages.ContentViews.Template
{
    public partial class ViewMediumItem : ContentView
    {
        public static readonly BindableProperty ParentContextProperty =
             BindableProperty.Create<ViewMediumItem, object>(x => x.ParentContext, null, BindingMode.Default, propertyChanged: OnParentContextPropertyChanged);

        public ViewMediumItem()
        {
            InitializeComponent();
            // Resetting SelectedItem to null leaves no row highlighted. The reset raises
            // ItemSelected again, and that second event only sets null once more.
            listProduct.ItemSelected += (sender, e) => { ((ListView)sender).SelectedItem = null; };
        }

        public ListView listProduct
        {
            get { return this.viewMediumList; }
        }

        public Entry BuscarEntry
        {
            get { return this.Buscar; }
        }

        public object ParentContext
        {
            get { return (object)GetValue(ParentContextProperty); }
            set
            {
                // Equal values return early, so SetValue is skipped and no extra PropertyChanged
                // event is raised.
                if (object.Equals(ParentContext, value))
                    return;
                SetValue(ParentContextProperty, value);
                OnPropertyChanged();
            }
        }

        private static void OnParentContextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The new value is already stored when this callback runs, so the assignment below
            // hits the Equals guard and returns.
            if (newValue != oldValue && newValue != null)
            {
                (bindable as ViewMediumItem).ParentContext = newValue;
            }
        }
    }
}
