namespace Renmetor.ModelView.Integrations
{
    /// <summary>
    /// A line that was not processed. Its code and quantity let callers match it back to the
    /// detalles sent.
    /// </summary>
    public class Detalle_No_Procesado_Invoice
    {
        /// <summary>
        /// Código de artículo a nivel ERP
        /// </summary>
        public string codigo_articulo { set; get; }

        /// <summary>
        /// Cantidad del artículo
        /// </summary>
        public decimal cantidad { set; get; }
    }
}
