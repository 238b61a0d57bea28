/*
 * SQLite.Net table row for one payment, keyed by a local auto-incremented id.
 */
using System;

using SQLite.Net.Attributes;

namespace Renmetor.Modelo.SQL.Payments
{
    public class cImPayment
    {
		/// <summary>
		/// SQLite.Net fills this key on insert, apart from cImpPaymentId, which the caller sets.
		/// </summary>
		[AutoIncrement, PrimaryKey]
		public int cImPaymentIdSqlite { get; set; }
		public int cImpPaymentId { get; set; }
		public int cPaymentStatusId { get; set; }
		public int cPaymentTypeId { get; set; }
		public int cPaymentSourceId { get; set; }
		public int cAccountId { get; set; }
		public DateTime paymentDate { get; set; }
		public decimal amount { get; set; }
		public string refNumber { get; set; }
		public string memo { get; set; }
		public int mPaymentId { get; set; }
		public string misc { get; set; }
		public int? userId { get; set; }
		/// <summary>
		/// userId and modifyDateTime may be null, but insertDateTime holds DateTime.MinValue if it
		/// is never set.
		/// </summary>
		public DateTime? modifyDateTime { get; set; }
		public DateTime insertDateTime { get; set; }





	}
}
