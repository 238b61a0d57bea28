/*
 * Holds one promotion row per item, joining the promotion, its type and the item link, with
 * quantity bounds, a value, coupon and code text, dates, and optional account or category scope.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class vw_itemPromotion: BaseModel
    {
        public long? rowid { get; set; }
        public int itemPromotionId { get; set; }
        public int itemPromotionTypeId { get; set; }
        public DateTime insertDateTime { get; set; }
        public string itemPromotionType { get; set; }
        public string promotionTypeUniqueCode { get; set; }
        public int? itemPromotionXrefId { get; set; }
        public int? itemId { get; set; }
        public int? hierarchy { get; set; }
        /// <summary>
        /// startQuantity and endQuantity are nullable decimals, so an absent bound is null rather
        /// than 0.
        /// </summary>
        public decimal? startQuantity { get; set; }
        public decimal? endQuantity { get; set; }
        public decimal? value { get; set; }
        public string itemPromotion { get; set; }
        public string Codigo { get; set; }
        public string CuponCode { get; set; }
        public string descripcion { get; set; }
        public DateTime? releaseDate { get; set; }
        public int? prioridadPromo { get; set; }
        public decimal? montoFacMinimo { get; set; }
        /// <summary>
        /// descuentoMontoTotal is a double while montoFacMinimo and value are decimal, so
        /// arithmetic mixing them needs an explicit cast in C#.
        /// </summary>
        public double? descuentoMontoTotal { get; set; }
        public bool? active { get; set; }
        public int? tenantId { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime? startdate { get; set; }
        public DateTime? deadline { get; set; }
        public int? itemPromotionCategoryId { get; set; }
        public int? accountCategoryId { get; set; }
        public int? accountId { get; set; }
        public string promotionTypeImage { get; set; }
    }
}
