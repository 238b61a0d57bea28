/*
 * Plain record for one detail line carrying a cxcTransaccionesHId, with amount, document and
 * payment fields. Anulado and the creation and modification fields are nullable here, so null
 * means "not recorded", whereas TempTransaccion declares Anulado as a plain bool. banBancosId
 * works the other way round: it is a plain int here but nullable in TempTransaccion.
 */
using System;

namespace Renmetor.Modelo.SQL.Payments
{
   public class cxcTransaccionesD:BaseModel
    {
		public int tenantId { get; set; }
		public int cxcTransaccionesHId { get; set; }
		public int cxcTransaccionesDId { get; set; }
		public int genSucursalId { get; set; }
		public int posCajasId { get; set; }
		public int genTipoDocumentoId { get; set; }
		public int NumeroZeta { get; set; }
		public string NumeroDocumento { get; set; }
		public DateTime FechaDocumento { get; set; }
		public decimal Monto { get; set; }
		public decimal SaldoAnterior { get; set; }
		public int accountId { get; set; }
		public int CobradorId { get; set; }
		public int genFormasDePagoId { get; set; }
		public string NumeroPago { get; set; }
		public byte[] imagen { get; set; }
		public int? genUsuarioIdCreacion { get; set; }
		public DateTime? FechaCreacion { get; set; }
		public int? genUsuarioIdModificacion { get; set; }
		public DateTime? FechaModificacion { get; set; }
		public bool? Anulado { get; set; }
		public int banBancosId { get; set; }
		public int cxcTransaccionesH_sqliteId { get; set; }
		public string forma_pago { get; set; }

    }
}
