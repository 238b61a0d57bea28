namespace Renmetor.Modelo.SQL
{
    /// <summary>
    /// A coupon of the tenant, as a local table. A row with an accountId and an orderId records a
    /// coupon the customer used in that order.
    /// </summary>
    public class Cupon : BaseModel
    {
        public int cuponId { get; set; }
        public string uniqueCode { get; set; }
        public bool? isPromoCupon { get; set; }
        public bool? active { get; set; }
        public int accountId { get; set; }
        public int orderId { get; set; }
        public int? quantityRepeatByAmount { get; set; }
        public int tenantId { get; set; }
    }
}
