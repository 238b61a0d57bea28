/*
 * Content view whose layout is compiled from XAML at build time, exposing its inner ListView to
 * hosts.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderListView : ContentView
    {
        /// <summary>
        /// Returns the XAML-named list itself, so hosting pages can bind items or handle selection
        /// directly.
        /// </summary>
        public ListView OrderList { get { return listOrders; } }

        public OrderListView()
        {
            InitializeComponent();
        }
    }
}
