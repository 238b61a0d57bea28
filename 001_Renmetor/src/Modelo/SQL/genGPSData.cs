/*
 * Holds one GPS fix with its type and optional date, accuracy, heading and speed. It also carries
 * a sync flag that defaults to false, and ids for an action and an account log entry.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class genGPSData : BaseModel
    {
        public int genGPSDataId { get; set; }
        public int? impGPSDataId { get; set; }
        public int genGPSDataTypeId { get; set; }
        public DateTime? gpsDate { get; set; }
        /// <summary>
        /// longitude and latitude are non-nullable doubles, so an unset point reads as 0, 0 rather
        /// than as missing. gpsDate can still be null.
        /// </summary>
        public double longitude { get; set; }
        public double latitude { get; set; }
        public int? accuracy { get; set; }
        public int? heading { get; set; }
        public int? speed { get; set; }

        public bool active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public bool sync { get; set; }

        public int actionId { get; set; }
        public int accountLogXrefId { get; set; }
    }
}
