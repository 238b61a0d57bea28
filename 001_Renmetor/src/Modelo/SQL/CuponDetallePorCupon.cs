namespace Renmetor.Modelo.SQL
{
    /// <summary>
    /// An item a coupon applies to, as a local table.
    /// </summary>
    public class CuponDetallePorCupon : BaseModel
    {
        public int cuponId { get; set; }
        public int itemId { get; set; }
        public int tenantId { get; set; }
    }
}
