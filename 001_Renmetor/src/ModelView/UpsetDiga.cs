namespace Renmetor.ModelView
{
    /// <summary>
    /// Payment of an ERP pre-sale, posted to the ERP's DetallePagoPreventa/Upsert once the order is
    /// paid by card or by SINPE transfer.
    /// </summary>
    public class UpsetDiga
    {
        /// <summary>
        /// The pre-sale number the ERP gave (Response_Post_Invoice.numero_pedido_generado).
        /// </summary>
        public int cod_factura { get; set; }
        /// <summary>
        /// Reference of the payment.
        /// </summary>
        public string documento_pago { get; set; }
        /// <summary>
        /// 'T' card, 'S' SINPE transfer.
        /// </summary>
        public char tipo_pago { get; set; }
        /// <summary>
        /// Picture of the transfer receipt (SINPE), as bytes.
        /// </summary>
        public byte[] imagen_comprobante { get; set; }
    }
}
