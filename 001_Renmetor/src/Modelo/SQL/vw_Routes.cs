/*
 * Holds one route row joined with its route type, account and sales representative, with separate
 * active flags for the route, the route type, the account and the representative.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class vw_Routes : BaseModel
    {
        public int accountRouteId { get; set; }
        public int? accountId { get; set; }
        public int accountRouteTypeId { get; set; }
        public string routename { get; set; }
        public string tipo { get; set; }
        public string routedescription { get; set; }
        public string companyName { get; set; }
        public int tenantId { get; set; }
        public bool routeactive { get; set; }
        public bool routetypeactive { get; set; }
        public bool accountactive { get; set; }
        /// <summary>
        /// visitDateTime, paymentDateTime and deliveryDateTime are strings, not DateTime, so
        /// comparing or sorting by them needs parsing first; modifyDateTime and insertDateTime are
        /// real DateTime values.
        /// </summary>
        public string visitDateTime { get; set; }
        public string paymentDateTime { get; set; }
        public string observaciones { get; set; }
        public int? accountRepId { get; set; }
        public int? accountSalesManagerId { get; set; }
        public string deliveryDateTime { get; set; }
        public int? userLoginIdAccountRep { get; set; }
        public int? contactIdAccountRep { get; set; }
        public string accountRep { get; set; }
        /// <summary>
        /// goal is a nullable decimal, while preview and frecuencia are plain ints that read as 0
        /// when unset.
        /// </summary>
        public decimal? goal { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public bool accountRepActive { get; set; }
        public int preview { get; set; }
        public string accountRepName { get; set; }
        public int frecuencia { get; set; }
    }
}
