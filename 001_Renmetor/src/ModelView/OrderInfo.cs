using System.Collections.Generic;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;

namespace Renmetor.ModelView
{
    /// <summary>
    /// An order as it is sent to the server: header, lines, customer and how it is paid.
    /// </summary>
    public class OrderInfo
    {
        public orderHeader Header { get; set; }
        public List<orderDetail> ListDetail { get; set; }
        public clienteModel CustomerInfo { get; set; }
        public string paymentType { get; set; }
        public string payment_reference_number { get; set; }
    }
}
