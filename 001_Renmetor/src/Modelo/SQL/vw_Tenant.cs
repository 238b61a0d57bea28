/*
 * Holds two tenant row shapes. vw_TenantInfo carries the tenant's plan, status, source, company
 * name and URL, database name, user allowance, billing reference, active flag and audit fields.
 * vw_Tenant repeats each of those fields and adds address, contact email and name fields, a
 * vwTenantIdSqlite column and a nullable long id; it does not derive from BaseModel.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class vw_TenantInfo : BaseModel
    {
        public int tenantId { get; set; }
        public int tenantSubscriptionPlanId { get; set; }
        public string name { get; set; }
        public int tenantStatusId { get; set; }
        public string tenantStatus { get; set; }
        public int tenantSourceId { get; set; }
        public string tenantSource { get; set; }
        public string companyName { get; set; }
        public string companyURL { get; set; }
        public string database { get; set; }
        /// <summary>
        /// allocatedUsers is a non-nullable int, so an unset value reads as 0 rather than unknown.
        /// </summary>
        public int allocatedUsers { get; set; }
        public string billingRefNumber { get; set; }
        public bool active { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public int? tenentBillingTypeId { get; set; }
    }

    public class vw_Tenant
    {
        /// <summary>
        /// vwTenantIdSqlite carries no SQLite.Net attributes here, unlike the local keys of the
        /// bank classes, and id is a separate nullable long.
        /// </summary>
        public int vwTenantIdSqlite { get; set; }
        public long? id { get; set; }
        public int tenantId { get; set; }
        public int tenantSubscriptionPlanId { get; set; }
        public string name { get; set; }
        public int tenantStatusId { get; set; }
        public string tenantStatus { get; set; }
        public int tenantSourceId { get; set; }
        public string tenantSource { get; set; }
        public string companyName { get; set; }
        public string companyURL { get; set; }
        public string database { get; set; }
        public int allocatedUsers { get; set; }
        public string billingRefNumber { get; set; }
        public bool active { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public int? tenentBillingTypeId { get; set; }
        /// <summary>
        /// Address is its own column beside the separate addressLine, city, state, country and
        /// postalCode parts; nothing in this class keeps them in step.
        /// </summary>
        public string addressLine { get; set; }
        public string addressLine2 { get; set; }
        public string addressLine3 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string countryCode { get; set; }
        public string country { get; set; }
        public string postalCode { get; set; }
        public string number { get; set; }
        public string Address { get; set; }
        public string email { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }

    }
}
