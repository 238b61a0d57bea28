/*
 * Holds one contact row with name, email, address and account links, the owning tenantId, a credit
 * line and optional map coordinates.
 */
using SQLite.Net.Attributes;
using System;

namespace Renmetor.Modelo.SQL
{
    public class vw_Contact : BaseModel
    {
        /// <summary>
        /// accountId is nullable, so a contact row can exist without an account link.
        /// </summary>
        public int? accountId { get; set; }
        public int tenantId { get; set; }
        public int contactId { get; set; }
        public string companyName { get; set; }
        public string name { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public string emailAlt { get; set; }
        public string webSite { get; set; }
        public string addressLine { get; set; }
        public string number { get; set; }
        public string companyName2 { get; set; }
        public string accountNumber { get; set; }
        public string refNumber { get; set; }
        /// <summary>
        /// primaryContactId is a string here, unlike the integer ids around it, so comparing it
        /// with contactId needs a conversion first.
        /// </summary>
        public string primaryContactId { get; set; }
        public string notes { get; set; }
        public int? createdById { get; set; }
        public DateTime? insertDateTime { get; set; }
        public decimal? creditLine { get; set; }
        public int contactGenderId { get; set; }
        public Boolean active { get; set; }
        public double? longitude { get; set; }
        public double? latitude { get; set; }
    }
}
