using System;

namespace Renmetor.Modelo
{
    /// <summary>
    /// An invoice of the customer with the amount still to pay.
    /// </summary>
    public class FacturasPendientes
    {
        public int invoicesId { get; set; }
        public string invoicesNumber { get; set; }
        public string orderNumber { get; set; }
        public DateTime orderDate { get; set; }
        public DateTime invoicesDate { get; set; }
        public DateTime invoicesDueDate { get; set; }
        public int nDays { get; set; }
        public decimal pendingAmount { get; set; }
    }
}
