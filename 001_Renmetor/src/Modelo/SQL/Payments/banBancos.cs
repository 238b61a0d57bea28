/*
 * Holds one banBancos row as plain properties, keyed by banBancosId within a tenantId, with the
 * Bancos, CodigoAnterior and CuentaContable text columns.
 */
namespace Renmetor.Modelo.SQL.Payments
{
   public class banBancos: BaseModel
    {
        public int tenantId { get; set; }
        public int banBancosId { get; set; }
        public string Bancos { get; set; }
        public string CodigoAnterior { get; set; }
        public string CuentaContable { get; set; }
    }
}
