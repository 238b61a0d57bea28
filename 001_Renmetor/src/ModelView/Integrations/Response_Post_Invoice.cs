namespace Renmetor.ModelView.Integrations
{
    /// <summary>
    /// Check exito before trusting the number. numero_pedido_generado is 0 when the reply omits it.
    /// </summary>
    public class Response_Post_Invoice
    {
        /// <summary>
        /// Indica si el pedido se generó correctamente
        /// </summary>
        public bool exito { get; set; }

        /// <summary>
        /// numero del pedido generado
        /// </summary>
        public int numero_pedido_generado { get; set; }

        /// <summary>
        /// Mensajes devueltos por el procesamiento.
        /// </summary>
        public string mensajes { get; set; }
    }
}
