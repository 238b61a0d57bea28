/*
 * Holds one price tier for a tariff: a price with a starting and a final amount, plus an active
 * flag and audit fields. All three amounts are nullable decimals, and nothing here orders starting
 * against final.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class customPrices : BaseModel
    {

        // aqui se define la clave primaria
        public int customPricesId { get; set; }
        public int genTariffsId { get; set; }
        public decimal? price { get; set; }
        public decimal? startingAmount { get; set; }
        public decimal? finalAmount { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }

    }
}
