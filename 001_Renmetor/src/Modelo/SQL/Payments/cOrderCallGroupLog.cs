/*
 * SQLite.Net table row for one log entry, keyed by a local auto-incremented id.
 */
using System;
using SQLite.Net.Attributes;

namespace Renmetor.Modelo.SQL.Payments
{
   public class cOrderCallGroupLog
	{
		[AutoIncrement,PrimaryKey]
		public int cOrderCallGroupLogIdSqlite { get; set; }
		public int cOrderCallGroupLogId { get; set; }
		/// <summary>
		/// cOrderCallGroupAccountXrefId, cAccountId, cOrderId and cNoteId are nullable so an entry
		/// can leave any of them out, while cOrderCallGroupTypeId is 0 when unset.
		/// </summary>
		public int? cOrderCallGroupAccountXrefId { get; set; }
		public int cOrderCallGroupTypeId { get; set; }
		public string cOrderCallGroupStatus { get; set; }
		public int? cAccountId { get; set; }
		public int? cOrderId { get; set; }
		public int? cNoteId { get; set; }
		public DateTime LogDate { get; set; }
		public int? userId { get; set; }
		public DateTime? modifyDateTime { get; set; }
		public DateTime insertDateTime { get; set; }








	}
}
