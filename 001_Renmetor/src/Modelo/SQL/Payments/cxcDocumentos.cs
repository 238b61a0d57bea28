/*
 * SQLite.Net table row for one document; its three dates are non-nullable, so any left unset hold
 * DateTime.MinValue.
 */
using System;
using SQLite.Net.Attributes;

namespace Renmetor.Modelo.SQL.Payments
{
   public class cxcDocumentos
    {
		[AutoIncrement, PrimaryKey]
		public int cxcDocumentosIdSqlite { get; set; }
		public int cxcDocumentosId { get; set; }
		public int tenantId { get; set; }
		public int accountId { get; set; }
		public int genTipoDocumentoId { get; set; }
		public string NumeroDocumento { get; set; }
		public DateTime FechaDocumento { get; set; }
		public DateTime FechaUltimoAbono { get; set; }
		public DateTime FechaProximoAbono { get; set; }

    }
}
