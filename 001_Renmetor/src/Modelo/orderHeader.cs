/*
 * A plain data holder for one customer order: identifiers, customer and address, amounts,
 * payment-transaction results and sync flags, all as auto-properties with no logic of their own.
 * Nullable members can hold no value at all, which is distinct from zero; the non-nullable ones
 * default to 0, false or DateTime.MinValue when nothing sets them.
 */
using System;

namespace Renmetor.Modelo
{
    /// <summary>
    /// An order of the customer, as the server keeps it and the local table stores it.
    /// </summary>
    public class orderHeader : BaseModel
    {
        public int orderHeaderId { get; set; }
        public string orderNumber { get; set; }
        public int accountId { get; set; }
        public int tenantId { get; set; }
        public int orderStatusId { get; set; }
        public int orderTypeId { get; set; }
        /// <summary>
        /// Nullable, so an order can carry no warehouse at all.
        /// </summary>
        public int? warehouseId { get; set; }
        public string id_customer { get; set; }
        public string contactName { get; set; }
        public string addressLine { get; set; }
        public string memo { get; set; }
        public string refNumber { get; set; }
        public string customerPO { get; set; }
        public string CardType { get; set; }
        public string correo { get; set; }
        public int? itemPromotionId { get; set; }
        public string itemPromotionTypecode { get; set; }
        /// <summary>
        /// Null here means no amount was set, which a reader can tell apart from a discount or
        /// shipping of 0.
        /// </summary>
        public decimal? discountAmount { get; set; }
        public decimal? shippingAmount { get; set; }
        /// <summary>
        /// insertDateTime and FechaCreacion are set independently; nothing in this type keeps the
        /// date and its text form in step.
        /// </summary>
        public DateTime insertDateTime { get; set; }
        public string FechaCreacion { get; set; }
        /// <summary>
        /// sincro and sincroString are separate members with no link between them here.
        /// </summary>
        public bool sincro { get; set; }
        // Added with the types their uses imply (checkout, payments, order download, ERP).
        public int orderSourceId { get; set; }
        public int orderProcessId { get; set; }
        public int? impOrderId { get; set; }
        public int? qouteId { get; set; }
        public int contactId { get; set; }
        public int accountRepId { get; set; }
        public int? accountTermId { get; set; }
        public DateTime orderDate { get; set; }
        public DateTime? shipDate { get; set; }
        public string accountNumber { get; set; }
        public int accountSqliteId { get; set; }
        public string accountName { get; set; }
        public string accountRepName { get; set; }
        public string addressLine2 { get; set; }
        public string addressLine3 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
        public string postalCode { get; set; }
        /// <summary>
        /// latitude and longitude may be null, while latitude2 and longitude2 below always hold a
        /// number, 0 when never set.
        /// </summary>
        public double? latitude { get; set; }
        public double? longitude { get; set; }
        public double latitude2 { get; set; }
        public double longitude2 { get; set; }
        public string NombreSucursal { get; set; }
        public string ShippingMethod { get; set; }
        public decimal? freightAmount { get; set; }
        public decimal? taxAmount1 { get; set; }
        public decimal? taxAmount2 { get; set; }
        public decimal? miscAmount1 { get; set; }
        public decimal? miscAmount2 { get; set; }
        /// <summary>
        /// totalAmount and totalAmountString are not derived from each other, so each must be set
        /// on its own.
        /// </summary>
        public decimal? totalAmount { get; set; }
        public string totalAmountString { get; set; }
        public decimal? totalGrossWeight { get; set; }
        public string emailTo { get; set; }
        public string faxTo { get; set; }
        public bool toFax { get; set; }
        public bool toPrint { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public string sincroString { get; set; }
        /// <summary>
        /// Kept as raw bytes.
        /// </summary>
        public byte[] sign { get; set; }
        public int employeeId { get; set; }
        public string externalOrderId { get; set; }
        public string cardNumber { get; set; }
        public string TransactionReferenceNumber { get; set; }
        public string TransactionResponseMessage { get; set; }
        public bool IsSelected { get; set; }
    }
}
