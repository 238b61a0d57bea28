/*
 * Holds one flat row that combines a login user, its contact, its tenant and its account, so a
 * single read gives the login data, status flags, tenant data and account terms together. Fields
 * run in that order: login fields first, then contact name and email, then tenant fields, then
 * account and address fields, then external and social login ids and the account type.
 */
using System;

namespace Renmetor.Modelo.SQL
{
   public class vw_EcommerceUsers : BaseModel
    {
        public int userLoginId { get; set; }
        public int userLoginTypeId { get; set; }
        public int? contactId { get; set; }
        public string userName { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string password2 { get; set; }
        public int? iterations { get; set; }
        public string confirmKey { get; set; }
        public string secretQuestion { get; set; }
        public string secretAnswer { get; set; }
        public int? offset { get; set; }
        public DateTime? lastLoginDateTime { get; set; }
        public DateTime? lastPasswordReset { get; set; }
        /// <summary>
        /// isLocked and active are separate non-nullable flags, so either one left unassigned reads
        /// as false.
        /// </summary>
        public bool isLocked { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public string name { get; set; }
        public string lastName { get; set; }
        public string contactEmail { get; set; }
        /// <summary>
        /// activeContact, activeTenant and accountActive describe the linked contact, tenant and
        /// account; only accountActive is nullable, so a null there is neither true nor false.
        /// </summary>
        public bool activeContact { get; set; }
        public string companyName { get; set; }
        public string companyURL { get; set; }
        public string database { get; set; }
        public int allocatedUsers { get; set; }
        public string billingRefNumber { get; set; }
        public bool activeTenant { get; set; }
        public int accountId { get; set; }
        public string accountNumber { get; set; }
        public int? accountTermId { get; set; }
        public int? accountPaymentTypeId { get; set; }
        public string accountCompanyName { get; set; }
        public string companyName2 { get; set; }
        public int? primaryContactId { get; set; }
        public int? PrimaryCreditCardId { get; set; }
        /// <summary>
        /// creditLine and balance are nullable decimals, so arithmetic on them yields null when
        /// either is null; for example creditLine 500 with a null balance gives null for creditLine
        /// - balance, not 500.
        /// </summary>
        public decimal? creditLine { get; set; }
        public decimal? balance { get; set; }
        public bool? accountActive { get; set; }
        public string image { get; set; }
        public string addressLine { get; set; }
        public string addressLine2 { get; set; }
        public string addressLine3 { get; set; }
        public int? accountCategoryId { get; set; }
        public decimal? montoMinimoEnOrden { get; set; }
        public string external_accountId { get; set; }
        public string external_userId { get; set; }
        public bool? isGuest { get; set; }
        public DateTime? datebirthday { get; set; }
        public string number { get; set; }
        public string facebookClientId { get; set; }
        public string facebookMail { get; set; }
        public string googleClientId { get; set; }
        public string googleMail { get; set; }
        public int? accountTypeId { get; set; }

    }
}
