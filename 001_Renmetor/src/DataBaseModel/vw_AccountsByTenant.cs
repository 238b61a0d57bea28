/*
 * Flattens account, login, contact, billing address, shipping address, phone, card, payment-type
 * and price-list fields into one object with no logic. Property names keep their mixed casing,
 * such as BIllpostalcode and BIlLongitude. The same data appears under other names than in the
 * separate models, for example contactname here versus Contact.name.
 */
using System;

namespace Renmetor.DataBaseModel
{
    public class vw_AccountsByTenant
    {
        /// <summary>
        /// accountRepId and userLoginId are nullable, so a row can lack a linked login while
        /// accountId is always set.
        /// </summary>
        public Nullable<int> accountRepId { get; set; }
        public Nullable<int> userLoginId { get; set; }
        public string userName { get; set; }
        public int accountId { get; set; }
        public string companyName { get; set; }
        public string companyName2 { get; set; }
        public string contactname { get; set; }
        public string contactlastname { get; set; }
        public string contactemail { get; set; }
        public string contactemailalt { get; set; }
        public string contactwebsite { get; set; }
        public Nullable<System.DateTime> dob { get; set; }
        public string notes { get; set; }
        public Nullable<bool> active { get; set; }
        public string contactBillAddress { get; set; }
        public string BillingAddressLine1 { get; set; }
        public string BillingAddressLine2 { get; set; }
        public string BillingAddressLine3 { get; set; }
        /// <summary>
        /// The billing city, state, country and region ids are plain ints, so an absent value reads
        /// as 0. Each id has a matching Name string beside it.
        /// </summary>
        public int Billcity { get; set; }
        public string BillCityName { get; set; }
        public int Billstate { get; set; }
        public string BillStateName { get; set; }
        public string Billcountrycode { get; set; }
        public int Billcountry { get; set; }
        public string BillCountryName { get; set; }
        public int BillRegion { get; set; }
        public string BillRegionName { get; set; }
        public string BIllpostalcode { get; set; }
        public Nullable<double> BIlLongitude { get; set; }
        public Nullable<double> BillLatitude { get; set; }
    
        /// <summary>
        /// The shipping block differs from billing. Its city, state and country ids are nullable,
        /// it has no Name strings, and ShipRegion is still a plain int.
        /// </summary>
        public string contactShipAddress { get; set; }
        public string ShipAddressLine1 { get; set; }
        public string ShipAddressLine2 { get; set; }
        public string ShipAddressLine3 { get; set; }
        public Nullable<int> Shipcity { get; set; }
        public Nullable<int> Shipstate { get; set; }
        public string Shipcountrycode { get; set; }
        public Nullable<int> Shipcountry { get; set; }
        public int ShipRegion { get; set; }
        public string Shippostalcode { get; set; }
        public Nullable<double> Shiplongitude { get; set; }
        public Nullable<double> Shiplatitude { get; set; }
        public string number { get; set; }
        public Nullable<decimal> creditLine { get; set; }
        public Nullable<decimal> balance { get; set; }
        public string accountNumber { get; set; }
        public string refNumber { get; set; }
        /// <summary>
        /// primaryContactId is int? here but a string on Account, so comparing the two needs a
        /// conversion.
        /// </summary>
        public Nullable<int> primaryContactId { get; set; }
        public int tenantId { get; set; }
        public Nullable<int> updatedById { get; set; }
        public int createdById { get; set; }
        public Nullable<System.DateTime> modifyDateTime { get; set; }
        public System.DateTime insertDateTime { get; set; }
        public Nullable<int> contactDeptId { get; set; }
        public Nullable<int> contactTitleId { get; set; }
        /// <summary>
        /// contactGenderId and contactId are non-nullable, as in Contact, so they default to 0
        /// rather than null.
        /// </summary>
        public int contactGenderId { get; set; }
        public Nullable<int> preferredGenLanguageId { get; set; }
        public Nullable<int> preferredShipAddressId { get; set; }
        public Nullable<int> preferredBillAddressId { get; set; }
        public Nullable<int> preferredPhoneId { get; set; }
        public Nullable<int> refNumberId { get; set; }
        public Nullable<int> contactPhoneTypeId { get; set; }
        public Nullable<int> contactPhoneId { get; set; }
        /// <summary>
        /// Separate nullable Bill and Ship address ids and type ids let either address be absent on
        /// its own.
        /// </summary>
        public Nullable<int> BillcontactAddressId { get; set; }
        public Nullable<int> BillcontactAddressTypeId { get; set; }
        public Nullable<int> ShipcontactAddressId { get; set; }
        public Nullable<int> ShipcontactAddressTypeId { get; set; }
        public int contactId { get; set; }
        public Nullable<int> accountCategoryId { get; set; }
        public Nullable<int> accountSalesManagerId { get; set; }
        public string nit { get; set; }
        public string misc2 { get; set; }
        public string misc3 { get; set; }
        public string titularnombre { get; set; }
        public string titularapellido { get; set; }
        /// <summary>
        /// The card fields come in two parallel sets (cardNumber, verificationCode, expirationDate
        /// and billingZipCode, each with a 2 variant). All of them are strings, including the
        /// expiration dates, so nothing is parsed or validated on this object.
        /// </summary>
        public string cardNumber { get; set; }
        public string cardNumber2 { get; set; }
        public string verificationCode { get; set; }
        public string verificationCode2 { get; set; }
        public string expirationDate { get; set; }
        public string expirationDate2 { get; set; }
        public string billingZipCode2 { get; set; }
        public string billingZipCode { get; set; }
        public Nullable<int> accountCreditCardId { get; set; }
        /// <summary>
        /// lastdigits is stored on its own and is not computed from cardNumber by this class.
        /// </summary>
        public string lastdigits { get; set; }
        public Nullable<int> genTipoPagoId { get; set; }
        public string TipoPago { get; set; }
        /// <summary>
        /// preferredpricelistId is nullable, and its code and name strings are held beside it
        /// rather than looked up.
        /// </summary>
        public Nullable<int> preferredpricelistId { get; set; }
        public string codigolistaprecio { get; set; }
        public string nombrelistaprecio { get; set; }
        /// <summary>
        /// montoMinimoEnOrden is decimal?, so a row with no value gives null rather than 0.
        /// </summary>
        public Nullable<decimal> montoMinimoEnOrden { get; set; }
        /// <summary>
        /// external_accountId is a string, unlike the int accountId, so it can hold an identifier
        /// in any format.
        /// </summary>
        public string external_accountId { get; set; }
    }
}
