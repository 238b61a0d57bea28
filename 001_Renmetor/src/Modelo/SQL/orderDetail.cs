/*
 * Holds one order line: order and item ids, codes, lot and serial text, quantity, price, discount,
 * totals, weights, tax, promotion and coupon fields. Every value is a plain auto-property, so
 * totalAmount and the tax amounts are stored as given rather than computed from quantity and price
 * here.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class orderDetail : BaseModel
    {
        public int orderDetailId { get; set; }
        public int orderHeaderId { get; set; }
       
        public int? itemStatusId { get; set; }
        public int? impOrderDetailId { get; set; }
        public int itemId { get; set; }
        public int? itemUMId { get; set; }
        public int? warehouseLocationId { get; set; }
        public string itemCode { get; set; }
        public string upcCode { get; set; }
        public string lotNo { get; set; }
        public string serialNo { get; set; }
        public int lineNumber { get; set; }
        public string itemName { get; set; }
        /// <summary>
        /// quantity, price and totalAmount are non-nullable decimals that read 0 until set.
        /// qtySent, discount and miscAmount are nullable and read null.
        /// </summary>
        public decimal quantity { get; set; }
        public decimal? qtySent { get; set; }
        public decimal price { get; set; }
        public decimal? discount { get; set; }
        public decimal? miscAmount { get; set; }
        public decimal totalAmount { get; set; }
        public int? packSize { get; set; }
        public string itemUMCode { get; set; }
        public decimal? unitWeight { get; set; }
        public decimal? grossWeight { get; set; }
        public string memo { get; set; }
        public bool isCredit { get; set; }
        /// <summary>
        /// The @ prefix lets the keyword void serve as a property name. Reflection sees the name as
        /// void.
        /// </summary>
        public bool @void { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public int? itemPromotionId { get; set; }
        public string itemPromotionTypecode { get; set; }
        public string attributes { get; set; }
        /// <summary>
        /// monto_iva is a non-nullable decimal and AmountIva is a nullable one. Both exist side by
        /// side, and this class derives neither from the other.
        /// </summary>
        public decimal monto_iva { get; set; }
        public int headerId { get; set; }
        public int accountId { get; set; }
        public string external_itemId { get; set; }
        public decimal? AmountIva { get; set; }
        // The coupon that the line took, and whether it was a bonus (gift) line.
        public bool? active { get; set; }
        public string uniqueCodeCupon { get; set; }
        public bool? withBonus { get; set; }
        public string TariffCode { get; set; }
        public string TaxesCode { get; set; }
        public decimal decuentosUnitario { get; set; }

    }
}
