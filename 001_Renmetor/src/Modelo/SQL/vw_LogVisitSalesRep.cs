/*
 * Holds one visit log row for a sales representative, joining the log entry, the visited account,
 * one GPS reading and the representative, plus an amount.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class vw_LogVisitSalesRep: BaseModel
    {
        public int accountLogXrefId { get; set; }
        public int accountLogSourceId { get; set; }
        public string name { get; set; }
        public int accountLogId { get; set; }
        public string accountLog { get; set; }
        public int accountId { get; set; }
        public string companyName { get; set; }
        public int genGPSDataId { get; set; }
        public int genGPSDataTypeId { get; set; }
        public DateTime? gpsDate { get; set; }
        public DateTime? gpsDateToday { get; set; }
        /// <summary>
        /// longitude and latitude are non-nullable doubles, so if never assigned they stay 0 rather
        /// than null, while accuracy, heading and speed are nullable.
        /// </summary>
        public Double longitude { get; set; }
        public Double latitude { get; set; }
        public int? accuracy { get; set; }
        public int? heading { get; set; }
        public int? speed { get; set; }
        public Boolean active { get; set; }
        public string note { get; set; }
        public int accountRepId { get; set; }
        public string accountRep { get; set; }
        public int? accountSalesManagerId { get; set; }
        public int? contactId { get; set; }
        public int? userLoginId { get; set; }
        public int tenantId { get; set; }
        /// <summary>
        /// amount is a non-nullable decimal and reads as 0 when unset.
        /// </summary>
        public decimal amount { get; set; }
    }
}
