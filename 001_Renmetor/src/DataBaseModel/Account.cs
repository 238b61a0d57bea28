/*
 * Plain data model for an account record, with properties only and no behaviour. Most fields are
 * Nullable<T> and may be null. The ids accountId, tenantId and createdById are plain ints, and
 * insertDateTime is a plain DateTime, so they always hold a value. Unset, they default to 0 or
 * DateTime.MinValue.
 */
using System;

namespace Renmetor.DataBaseModel
{
    public class Account
    {
        public int accountId { get; set; }
        public string accountNumber { get; set; }
        public Nullable<int> accountTypeId { get; set; }
        public Nullable<int> accountGroupId { get; set; }
        public Nullable<int> accountTerritoryId { get; set; }
        public Nullable<int> accountFrequencyId { get; set; }
        public Nullable<int> accountBusinessTypeId { get; set; }
        public Nullable<int> accountStatusId { get; set; }
        public Nullable<int> accountSourceId { get; set; }
        public Nullable<int> accountPaymentTypeId { get; set; }
        public Nullable<int> accountTermId { get; set; }
        public string refNumber { get; set; }
        public string companyName { get; set; }
        public string companyName2 { get; set; }
        /// <summary>
        /// primaryContactId is a string here, while Contact.contactId and
        /// vw_AccountsByTenant.primaryContactId are ints, so matching them needs a conversion.
        /// </summary>
        public string primaryContactId { get; set; }
        public Nullable<int> genCurrencyId { get; set; }
        public Nullable<bool> tax1Exempt { get; set; }
        public Nullable<bool> tax2Exempt { get; set; }
        public Nullable<int> genTaxRateId { get; set; }
        public Nullable<int> genTaxRate2Id { get; set; }
        /// <summary>
        /// creditLine and balance are decimal?, so a missing amount is null rather than zero.
        /// Arithmetic on them yields null unless the values are checked first.
        /// </summary>
        public Nullable<decimal> creditLine { get; set; }
        public Nullable<decimal> balance { get; set; }
        public Nullable<int> defaultWarehouseId { get; set; }
        public string notes { get; set; }
        public Nullable<int> parentId { get; set; }
        public Nullable<System.DateTime> lastVisit { get; set; }
        public Nullable<System.DateTime> prevVisit { get; set; }
        /// <summary>
        /// active is bool? here, unlike the plain bool active on Contact, so it has a third, null
        /// state.
        /// </summary>
        public Nullable<bool> active { get; set; }
        public int tenantId { get; set; }
        public Nullable<int> updatedById { get; set; }
        public int createdById { get; set; }
        public Nullable<System.DateTime> modifyDateTime { get; set; }
        public System.DateTime insertDateTime { get; set; }
    }
}
