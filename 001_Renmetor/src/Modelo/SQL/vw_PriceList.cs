/*
 * Holds one price list row per item and list, with price, percentage, discount and base price,
 * plus optional account and category scope and a Priority.
 */
using System;

namespace Renmetor.Modelo.SQL
{
   public class vw_PriceList : BaseModel
    {
        public long? rowid { get; set; }
        public int? itemListaPrecioXrefId { get; set; }
        public int? itemId { get; set; }
        public decimal? Precio { get; set; }
        /// <summary>
        /// porcentaje is a double while the money fields are decimal, so combining them needs an
        /// explicit cast, for example Precio * (decimal)porcentaje.
        /// </summary>
        public double? porcentaje { get; set; }
        public decimal? descuento { get; set; }
        public decimal? preciobase { get; set; }
		public int accountListaPrecioId { get; set; }
        public string name { get; set; }
        public string descripcion { get; set; }
        public string codigo { get; set; }
        public Boolean? active { get; set; }
        public int tenantId { get; set; }
        public int? accountId { get; set; }
        public int? Priority { get; set; }
        public int? accountCategoryId { get; set; }
    }
}
