/*
 * Holds one tenant configuration setting: a named parameter placed in a group and an optional
 * subgroup, with a value type, a code, a defaultValue and the tenant's company name.
 */
using SQLite.Net.Attributes;
using System;

namespace Renmetor.Modelo.SQL
{
   public class vw_Config : BaseModel
    {
        public int genConfigNameId { get; set; }
        public int genConfigNameGroupId { get; set; }
        public String ConfigNameGroup { get; set; }
        public bool active { get; set; }
        public int? genConfigNameSubGroupId { get; set; }
        public String ConfigNameSubGroup { get; set; }
        public int genConfigNameValueTypeId { get; set; }
        public String ConfigNameValueType { get; set; }
        public string ConfigName { get; set; }
        /// <summary>
        /// parameter and defaultValue are strings for every value type, so typed reads need a
        /// conversion chosen by genConfigNameValueTypeId.
        /// </summary>
        public string parameter { get; set; }
        public int tenantId { get; set; }
        public string companyName { get; set; }
        public string code { get; set; }
        public string defaultValue { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }

    }
}
