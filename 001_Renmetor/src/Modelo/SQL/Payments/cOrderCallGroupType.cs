/*
 * SQLite.Net table row for one named type, with an auto-incremented local key beside
 * cOrderCallGroupTypeId, which the caller sets.
 */
using System;
using SQLite.Net.Attributes;

namespace Renmetor.Modelo.SQL.Payments
{
   public class cOrderCallGroupType
    {
		[PrimaryKey, AutoIncrement]
		public int cOrderCallGroupTypeIdSqlite { get; set; }
		public int cOrderCallGroupTypeId { get; set; }
		public string name { get; set; }
		public int? userId { get; set; }
		public DateTime? modifyDateTime { get; set; }
		public DateTime insertDateTime { get; set; }



	}
}
