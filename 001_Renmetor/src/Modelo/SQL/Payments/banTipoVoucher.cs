/*
 * SQLite.Net table row type with a locally assigned key.
 */
using SQLite.Net.Attributes;

namespace Renmetor.Modelo.SQL.Payments
{
   public class banTipoVoucher
    {
		

		/// <summary>
		/// SQLite assigns this value on insert; banTipoVoucherId is a separate column that the
		/// caller sets.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int banTipoVoucherIdSqlite { get; set; }
		public int tenantId { get; set; }
		public int banTipoVoucherId { get; set; }
		public string TipoVoucher { get; set; }
		public string CodigoAnterior { get; set; }


	}
}
