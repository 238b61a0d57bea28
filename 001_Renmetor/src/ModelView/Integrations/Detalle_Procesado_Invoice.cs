namespace Renmetor.ModelView.Integrations
{
    /// <summary>
    /// A line the accounting system accepted. cantidad is the quantity actually processed, which
    /// may differ from the quantity requested.
    /// </summary>
    public class Detalle_Procesado_Invoice
    {
        /// <summary>
        /// Código de artículo a nivel ERP
        /// </summary>
        public string codigo_articulo { set; get; }

        /// <summary>
        /// Cantidad con la que fue procesado el artículo
        /// </summary>
        public decimal cantidad { set; get; }

        /// <summary>
        /// Porcentaje de impuesto
        /// </summary>
        public decimal porc_impuesto { set; get; }
    }
}
