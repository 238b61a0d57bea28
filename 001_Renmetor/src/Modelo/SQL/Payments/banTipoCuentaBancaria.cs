/*
 * Holds one bank account type row for local SQLite storage, with its type name, old code, tenantId
 * and its own non-local id.
 */
using SQLite.Net.Attributes;

namespace Renmetor.Modelo.SQL.Payments
{
   public class banTipoCuentaBancaria
    {
        [PrimaryKey, AutoIncrement]
        public int banTipoCuentaBancariaIdSqlite { get; set; }
        public int tenantId { get; set; }
        public int banTipoCuentaBancariaId { get; set; }
        public string TipoCuentaBancaria { get; set; }
        public string CodigoAnterior { get; set; }
    }
}
