/*
 * Plain record holding SaldoInicial and SaldoActual as decimals for one accountId and tenantId.
 */
namespace Renmetor.Modelo.SQL.Payments
{
   public class cxcSaldos:BaseModel
    {
		public int cxcSaldosId { get; set; }
		public int tenantId { get; set; }
		public int accountId { get; set; }
		public decimal SaldoInicial { get; set; }
		public decimal SaldoActual { get; set; }

    }
}
