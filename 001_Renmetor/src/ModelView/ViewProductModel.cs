/*
 * Pairs a customer with an ObservableCollection of orders, which raises change notifications when
 * items are added or removed.
 */
using System.Collections.ObjectModel;
using FFImageLoading.Forms;
namespace Renmetor.ModelView
{
    public class ViewProductModel
    {
        public ObservableCollection<Orden> ProductList { get; set; }
        public Cliente Customer { get; set; }
    }
}
