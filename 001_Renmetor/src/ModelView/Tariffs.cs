/*
 * Holds one tariff record as a flat set of settable properties with no behavior of its own. The
 * code that fills or reads it decides how the fields relate.
 */
using System;
using System.Collections.Generic;
using Renmetor.Modelo.SQL;
namespace Renmetor.ModelView
{
    public class Tariffs
    {
        public int genTariffsId { get; set; }
        public Nullable<int> genTariffTypeId { get; set; }
        public string TariffName { get; set; }
        public string zipCode { get; set; }
        /// <summary>
        /// Nullable, so an absent charge stays distinct from a charge of zero.
        /// </summary>
        public Nullable<decimal> TariffCharge { get; set; }
        /// <summary>
        /// A plain int, so it reads 0 when never set, unlike the nullable region, state and city
        /// ids.
        /// </summary>
        public int genCountryId { get; set; }
        public string country { get; set; }
        public Nullable<int> genRegionId { get; set; }
        public string name { get; set; }
        public Nullable<int> genStateId { get; set; }
        public string State { get; set; }
        public Nullable<int> genCityId { get; set; }
        public string City { get; set; }
        public string bounds { get; set; }
        public Nullable<bool> active { get; set; }
        public Nullable<int> tenantId { get; set; }
        public Nullable<int> updatedById { get; set; }
        public string area { get; set; }
        public int createdById { get; set; }
        public Nullable<System.DateTime> modifyDateTime { get; set; }
        /// <summary>
        /// Non-nullable, so it defaults to DateTime.MinValue if never assigned, while
        /// modifyDateTime may stay null.
        /// </summary>
        public System.DateTime insertDateTime { get; set; }
        public Nullable<int> priority { get; set; }
        /// <summary>
        /// Starts as null, so readers must check before iterating.
        /// </summary>
        public List<customPrices> customPrices { get; set; }
    }
}
