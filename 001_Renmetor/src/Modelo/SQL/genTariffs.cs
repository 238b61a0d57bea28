/*
 * Holds one tariff with a name, a charge and optional location keys: zip code text and nullable
 * region, country, state and city ids, plus tenant and audit fields.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class genTariffs : BaseModel
    {

        //Propiedad de llave primaria
        public int genTariffsId { get; set; }


        // Aqui se colocan las propiedades
        public int? genTariffTypeId { get; set; }
        public string TariffName { get; set; }
        public string zipCode { get; set; }
        public int? genRegionId { get; set; }
        public int? genCountryId { get; set; }
        public int? genStateId { get; set; }
        public int? genCityId { get; set; }
        /// <summary>
        /// TariffCharge is a nullable decimal, so a tariff with no charge reads as null, not 0.
        /// genTariffsId here shares its name with contactAddress.genTariffsId and
        /// customPrices.genTariffsId.
        /// </summary>
        public decimal? TariffCharge { get; set; }
        public bool? active { get; set; }
        public int? tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }

    }
}
