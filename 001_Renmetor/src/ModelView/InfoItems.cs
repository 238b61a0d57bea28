/*
 * Carries the local catalogue tables, the coupons and the built product list together as one
 * object, so they can be handed on in a single value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Renmetor.Modelo.SQL;

namespace Renmetor.ModelView
{
    /// <summary>
    /// The catalogue read again from the local tables, with the coupons that apply.
    /// </summary>
    public class InfoItems
    {
        /// <summary>
        /// An ObservableCollection, so a list bound to it sees items added or removed, though not
        /// changes inside an item.
        /// </summary>
        public ObservableCollection<Orden> orden { get; set; }
        public List<Cupon> cupones { get; set; }
        public List<vw_Config> ResultConfig { get; set; }
        public List<vw_itemByTenant> ResultItems { get; set; }
        public List<vw_PriceList> ResultPriceList { get; set; }
        public List<vw_itemPromotion> ResultPromotions { get; set; }
        public List<accountExcludeItemXref> ResultExclude { get; set; }
        public List<Modelo.CustomField> ResultCustomFields { get; set; }
        public List<vw_ImagenesProducto> ResultImages { get; set; }
        public List<vw_Catalogo> ResultCatalogo { get; set; }
        public List<itemUM> ResultUM { get; set; }
    }
}
