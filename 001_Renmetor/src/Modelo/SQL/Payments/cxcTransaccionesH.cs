/*
 * Plain record for one transaction header, holding the cxcTransaccionesHId that cxcTransaccionesD
 * rows also carry.
 */
using System;

namespace Renmetor.Modelo.SQL.Payments
{
   public class cxcTransaccionesH:BaseModel
    {
		public int cxcTransaccionesHId { get; set; }
		public int tenantId { get; set; }
		public int genSucursalId { get; set; }
		public int posCajasId { get; set; }
		public int NumeroZeta { get; set; }
		public int genTipoDocumentoId { get; set; }
		public int accountId { get; set; }
		public int? accountRepId { get; set; }
		public DateTime FechaTransaccion { get; set; }
		public string NumeroDocumento { get; set; }
		public decimal SaldoInicial { get; set; }
		public decimal SaldoActual { get; set; }
		public decimal TasaInteres { get; set; }
		public string Concepto { get; set; }
		public string NumeroLiquidacion { get; set; }
		public int genTipoTransaccionIdCancelacion { get; set; }
		public string NumeroDocumentoCancelacion { get; set; }
		/// <summary>
		/// FechaCancelacion, FechaVencimiento and FechaTransaccion are non-nullable, so a header
		/// with no cancellation still carries a date, which is DateTime.MinValue when never
		/// assigned; only the creation and modification fields can be null.
		/// </summary>
		public DateTime FechaCancelacion { get; set; }
		public DateTime FechaVencimiento { get; set; }
		public int DiasCredito { get; set; }
		public int? genUsuarioIdCreacion { get; set; }
		public DateTime? FechaCreacion { get; set; }
		public int? genUsuarioIdModificacion { get; set; }
		public DateTime? FechaModificacion { get; set; }
		public bool Anulado { get; set; }
		public string Clase { get; set; }
		public string CodigoCXC { get; set; }
		public int invoicesHeaderId { get; set; }
		public int iHeader { get; set; }
		/// <summary>
		/// sincronizado starts as false on a new instance, as bools default to false.
		/// </summary>
		public bool sincronizado { get; set; }
		public int genDataGPSId { get; set; }

    }
}
