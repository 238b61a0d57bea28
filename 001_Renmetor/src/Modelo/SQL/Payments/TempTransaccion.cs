/*
 * Plain record that flattens one payment transaction into a single shape. It repeats many field
 * names from cxcTransaccionesH and cxcTransaccionesD, such as NumeroDocumento, Monto,
 * SaldoAnterior and CobradorId, alongside account and invoice details.
 */
using System;
using SQLite.Net.Attributes;

namespace Renmetor.Modelo.SQL.Payments
{
    public class TempTransaccion:BaseModel
    {
		public int tenantId { get; set; }
		public int accountId { get; set; }
		/// <summary>
		/// The DateTime fields are not nullable, so any left unset hold DateTime.MinValue instead
		/// of null; Fecha is a separate string and nothing here derives it from them.
		/// </summary>
		public DateTime FechaTransaccion { get; set; }
		public DateTime FechaVencimiento { get; set; }
		public int DiasCredito { get; set; }
		public int genUsuarioIdCreacion { get; set; }
		public DateTime FechaCreacion { get; set; }
		public bool Anulado { get; set; }
		public int invoicesHeaderId { get; set; }
		public int genSucursalId { get; set; }
		public int posCajasId { get; set; }
		public int genTipoDocumentoId { get; set; }
		public string NumeroDocumento { get; set; }
		public int NumeroZeta { get; set; }
		public DateTime FechaDocumento { get; set; }
		public decimal Monto { get; set; }
		public decimal SaldoAnterior { get; set; }
		public int CobradorId { get; set; }
		public int genFormasDePagoId { get; set; }
		public string formaDePago { get; set; }
		public string NumeroPago { get; set; }
		/// <summary>
		/// imagen may be null, and banBancosId is nullable here, although cxcTransaccionesD
		/// declares it as a plain int.
		/// </summary>
		public byte[] imagen { get; set; }
		public int? banBancosId { get; set; }
		public bool sincronizado { get; set; }
		public string numeroFactura { get; set; }
		public string Fecha { get; set; }
		public decimal SaldoPendiente { get; set; }
		public string accountName { get; set; }
		public int accountRepId { get; set; }
		public string invoiceNumber { get; set; }
		public int genDataGPSId { get; set; }
		public int invoicesId { get; set; }
		public int cxcTransaccionesH_sqliteId { get; set; }
		public string estado { get; set; }
		public string currency { get; set; }

    }
}
