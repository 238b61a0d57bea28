/*
 * Holds one device record as plain auto-properties on top of BaseModel: tenant and user ids,
 * hardware and OS text, a push install id, a demo flag, and audit ids and timestamps. No logic
 * runs here, so every value is exactly what callers assign.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class AppDevice : BaseModel
    {
        public int appDeviceId { get; set; }
        public int tenantId { get; set; }
        public int userLoginId { get; set; }
        public string imei { get; set; }
        public string serialNumber { get; set; }
        public string deviceName { get; set; }
        public string model { get; set; }
        public string brand { get; set; }
        public string os { get; set; }
        public string typeDevice { get; set; }
        public bool active { get; set; }
        /// <summary>
        /// updatedById and modifyDateTime are nullable, but createdById and insertDateTime are not,
        /// so an unset creator reads as 0 and an unset insert time reads as DateTime.MinValue.
        /// </summary>
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public string pushInstallId { get; set; }
        public bool isDemo { get; set; }

    }
}
