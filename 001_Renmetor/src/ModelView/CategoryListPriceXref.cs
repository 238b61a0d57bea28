/*
 * Holds one price row that links an account category, an item and a tenant to a decimal price and
 * a list-price id, with an active flag; it carries only data.
 */
using SQLite.Net.Attributes;

namespace Renmetor.ModelView
{
    public class CategoryListPriceXref
    {
        public int accountCategoryId
        {
            get;
            set;
        }
        public int itemId
        {
            get;
            set;
        }
        public int tenantId
        {
            get;
            set;
        }
        public decimal price
        {
            get;
            set;
        }
        public int listPriceId
        {
            get;
            set;
        }
        /// <summary>
        /// Nullable, so a row can hold no active value at all as well as true or false.
        /// </summary>
        public bool? active
        {
            get;
            set;
        }
    }
}
