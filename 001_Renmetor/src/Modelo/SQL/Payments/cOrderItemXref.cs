/*
 * SQLite.Net table row for one order line, keyed by a local auto-incremented id and tied to its
 * order through cOrderId.
 */
using System;
using SQLite.Net.Attributes;

namespace Renmetor.Modelo.SQL.Payments
{
   public class cOrderItemXref
    {
		[PrimaryKey,AutoIncrement]
		public int cOrderItemXrefIdSqlite { get; set; }
		public int cOrderItemXrefId { get; set; }
		public int? cOrderItemStatusId { get; set; }
		public int cOrderId { get; set; }
		public int cItemId { get; set; }
		public int? cImpOrderItemXrefId { get; set; }
		public string itemCode { get; set; }
		public string upcCode { get; set; }
		public int itemLineNumber { get; set; }
		public string itemName { get; set; }
		/// <summary>
		/// quantity always has a value, while qtySent, discount and the other nullable fields stay
		/// null until set, which keeps "not given" apart from zero.
		/// </summary>
		public decimal quantity { get; set; }
		public decimal? qtySent { get; set; }
		public decimal unitPrice { get; set; }
		public decimal? miscAmount { get; set; }
		public decimal? discount { get; set; }
		public int? packSize { get; set; }
		public string unitTypeCode { get; set; }
		public decimal? unitWeight { get; set; }
		public string measurementCode { get; set; }
		public int? cWarehouseLocationId { get; set; }
		/// <summary>
		/// The @ prefix lets the keyword void serve as a property name, and the name SQLite.Net
		/// maps to a column is void.
		/// </summary>
		public bool @void { get; set; }
		public string memo { get; set; }
		public int? miscId { get; set; }
		public int? userId { get; set; }
		public DateTime? modifyDateTime { get; set; }
		public DateTime insertDateTime { get; set; }








	}
}
