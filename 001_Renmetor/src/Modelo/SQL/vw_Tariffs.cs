/*
 * Holds one tariff row: a named charge tied to a zip code and a country, with optional region,
 * state and city, plus bounds and area text, an active flag and a priority.
 */
using SQLite.Net.Attributes;
using System;

namespace Renmetor.Modelo.SQL
{
    public class vw_Tariffs : BaseModel
    {
        public int genTariffsId { get; set; }
        public int? genTariffTypeId { get; set; }
        public string TariffName { get; set; }
        public string zipCode { get; set; }
        /// <summary>
        /// TariffCharge, active, tenantId and priority are nullable, so a null charge is distinct
        /// from a charge of 0.
        /// </summary>
        public decimal? TariffCharge { get; set; }
        public int genCountryId { get; set; }
        public string country { get; set; }
        public int? genRegionId { get; set; }
        public string name { get; set; }
        public int? genStateId { get; set; }
        public string State { get; set; }
        public int? genCityId { get; set; }
        public string City { get; set; }
        public string bounds { get; set; }
        public bool? active { get; set; }
        public int? tenantId { get; set; }
        public int? updatedById { get; set; }
        public string area { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public int? priority { get; set; }
    }
}
