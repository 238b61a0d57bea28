/*
 * Data model for a contact, linked to an account through the nullable accountId and to its
 * preferred addresses, phone and language through nullable ids. It has no behaviour.
 */
using System;

namespace Renmetor.DataBaseModel
{
    public class Contact
    {
        public int contactId { get; set; }
        public Nullable<int> contactDeptId { get; set; }
        public Nullable<int> contactTitleId { get; set; }
        /// <summary>
        /// contactGenderId is a plain int. Unlike the other reference ids, it cannot be null and
        /// defaults to 0.
        /// </summary>
        public int contactGenderId { get; set; }
        public Nullable<int> accountId { get; set; }
        public Nullable<int> preferredGenLanguageId { get; set; }
        public Nullable<int> preferredShipAddressId { get; set; }
        public Nullable<int> preferredBillAddressId { get; set; }
        public Nullable<int> preferredPhoneId { get; set; }
        public string name { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public string emailAlt { get; set; }
        public string webSite { get; set; }
        public Nullable<System.DateTime> dob { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// active is a plain bool, so a new Contact is inactive until set.
        /// </summary>
        public bool active { get; set; }
        public int tenantId { get; set; }
        public Nullable<int> updatedById { get; set; }
        public int createdById { get; set; }
        public Nullable<System.DateTime> modifyDateTime { get; set; }
        public System.DateTime insertDateTime { get; set; }
        public Nullable<int> refNumberId { get; set; }
    }
}
