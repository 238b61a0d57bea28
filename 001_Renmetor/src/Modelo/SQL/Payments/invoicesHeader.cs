/*
 * Plain record for one invoice header with account, address, amount and status fields, adding no
 * behaviour to BaseModel. Several values appear twice in different forms: insertDateTime is a
 * DateTime while FechaCreacion is a string, orderDate and dateOrden are both DateTime, and sincro
 * is a bool beside the string sincroString. Code that sets one field of such a pair does not
 * update the other.
 */
using System;
using SQLite.Net.Attributes;

namespace Renmetor.Modelo.SQL.Payments
{
   public class invoicesHeader:BaseModel
    {
		public int invoicesHeaderId { get; set; }
		public string invoicesNumber { get; set; }
		public int orderTypeId { get; set; }
		public int orderSourceId { get; set; }
		public int orderStatusId { get; set; }
		public int orderProcessId { get; set; }
		/// <summary>
		/// Nullable ids such as warehouseId and impOrderId stay null until set, whereas plain ints
		/// like accountId default to 0.
		/// </summary>
		public int? warehouseId { get; set; }
		public int? impOrderId { get; set; }
		public int? qouteId { get; set; }
		public int accountId { get; set; }
		public int contactId { get; set; }
		public int accountRepId { get; set; }
		public int? accountTermId { get; set; }
		public DateTime orderDate { get; set; }
		public DateTime? shipDate { get; set; }
		public string refNumber { get; set; }
		public string accountName { get; set; }
		public string accountRepName { get; set; }
		public string contactName { get; set; }
		public string customerPO { get; set; }
		public string addressLine { get; set; }
		public string addressLine2 { get; set; }
		public string addressLine3 { get; set; }
		public string city { get; set; }
		public string state { get; set; }
		public string country { get; set; }
		public string postalCode { get; set; }
		public double? longitude { get; set; }
		public double? latitude { get; set; }
		/// <summary>
		/// All amount fields are decimal?, so each can be null. In C#, arithmetic with a null
		/// decimal? yields null, so a sum over these fields is null if any one of them is null.
		/// </summary>
		public decimal? freightAmount { get; set; }
		public decimal? shippingAmount { get; set; }
		public decimal? taxAmount1 { get; set; }
		public decimal? taxAmount2 { get; set; }
		public decimal? miscAmount1 { get; set; }
		public decimal? miscAmount2 { get; set; }
		public decimal? discountAmount { get; set; }
		public decimal? totalAmount { get; set; }
		public decimal? totalGrossWeight { get; set; }
		public string memo { get; set; }
		public string emailTo { get; set; }
		public string faxTo { get; set; }
		public bool toPrint { get; set; }
		public bool toFax { get; set; }
		public bool toEmail { get; set; }
		/// <summary>
		/// The @ prefix lets the keyword be used as the property name void.
		/// </summary>
		public bool @void { get; set; }
		public int tenantId { get; set; }
		public int? updatedById { get; set; }
		public int createdById { get; set; }
		public DateTime? modifyDateTime { get; set; }
		public DateTime insertDateTime { get; set; }
		public string FechaCreacion { get; set; }
		public string orderNumber { get; set; }
		public DateTime dateOrden { get; set; }
		public bool credito { get; set; }
		public string formaDePago { get; set; }
		public int genTipoDocumentoId { get; set; }
		public decimal? pendingAmount { get; set; }
		public bool sincro { get; set; }
		public string sincroString { get; set; }
		public int genDataGPSId { get; set; }
    }
}
