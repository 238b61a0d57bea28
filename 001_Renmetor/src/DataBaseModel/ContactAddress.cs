/*
 * Data model for one address of a contact. It is tied to the contact by contactId and typed by
 * contactAddressTypeId, with text address parts and optional coordinates.
 */
using System;

namespace Renmetor.DataBaseModel
{
    public class ContactAddress
    {
        public int contactAddressId { get; set; }
        public int contactAddressTypeId { get; set; }
        public int contactId { get; set; }
        public string name { get; set; }
        public string addressLine { get; set; }
        public string addressLine2 { get; set; }
        public string addressLine3 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string countryCode { get; set; }
        public string country { get; set; }
        public string postalCode { get; set; }
        /// <summary>
        /// longitude and latitude are nullable doubles. An address without coordinates stores null
        /// rather than 0, which would be a real map position.
        /// </summary>
        public Nullable<double> longitude { get; set; }
        public Nullable<double> latitude { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public Nullable<int> updatedById { get; set; }
        public int createdById { get; set; }
        public Nullable<System.DateTime> modifyDateTime { get; set; }
        public System.DateTime insertDateTime { get; set; }
    }
}
