using System.Collections.Generic;
using Renmetor.Modelo.SQL;

namespace Renmetor.Modelo.Pagadito
{
    /// <summary>
    /// What the Pagadito payment page receives: the order, the lines to post once paid, the payment
    /// page's URL and the Pagadito connection it was opened with.
    /// </summary>
    public class PaymentOrder
    {
        public orderHeader order { get; set; }
        public List<orderDetail> listDetail { get; set; }
        public string url { get; set; }
        public ResultPagadito connectModel { get; set; }
    }
}
