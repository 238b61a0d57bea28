/*
 * Holds one bank account row for local SQLite storage, with a locally generated key plus the ids
 * that link it to a bank, an account type and a voucher type.
 */
using SQLite.Net.Attributes;

namespace Renmetor.Modelo.SQL.Payments
{
   public class banCuentaBancaria
    {
        /// <summary>
        /// SQLite.Net fills this key on insert; it is separate from banCuentaBancariaId, which the
        /// table does not generate.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int banCuentaBancariaIdSqlite { get; set; }
        public int tenantId { get; set; }
        public int banBancosId { get; set; }
        public int banCuentaBancariaId { get; set; }
        public int banTipoCuentaBancariaId { get; set; }
        public int banTipoVoucherId { get; set; }
        public string NumeroDeCuenta { get; set; }
        public string CuentaBancaria { get; set; }
        public string CuentaContable { get; set; }
        public string UltimoChequeAsignado { get; set; }
        public string UltimoChequeEmitido { get; set; }
    }
}
