/*
 * Shapes for customer records, the mobile app's startup configuration bundle, custom field
 * definitions and values, and an invoice-code request. clienteModel flattens account, contact,
 * address, phone and credit data into one object. ConfigMobile gathers the lookup lists the shell
 * needs into one result. Only a few properties have initializers, and every other property starts
 * at its CLR default.
 */
using Newtonsoft.Json;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using System;
using System.Collections.Generic;

namespace Renmetor.Modelo
{

    #region Model Clientes
    /// <summary>
    /// On a new instance, accountNumber, refNumber, notes and webSite start as empty strings, while
    /// every other string starts as null, so null checks differ between these fields.
    /// </summary>
    public class clienteModel : BaseModel
    {
        public string accountNumber { get; set; } = "";
        public string companyName { get; set; }
        public string companyName2 { get; set; }
        public int primaryContactId { get; set; }
        public string refNumber { get; set; } = "";
        public string notes { get; set; } = "";
        /// <summary>
        /// A new customer belongs to tenant 1 unless the caller sets tenantId.
        /// </summary>
        public int tenantId { get; set; } = 1;
        public int createdById { get; set; }
        public DateTime insertDateTime { get; set; }
        public string webSite { get; set; } = "";
        public decimal creditLine { get; set; }
        /// <summary>
        /// The class does not tie available credit to creditLine; whoever fills the object sets
        /// both values.
        /// </summary>
        public decimal creditoDisponible { get; set; }
        public bool active { get; set; } = true;
        public string name { get; set; }
        public string email { get; set; }
        public string emailAlt { get; set; }
        public int contactGenderId { get; set; }
        public string lastName { get; set; }
        public bool makeOrder { get; set; }
        public string number { get; set; }
        public string number2 { get; set; }
        public string addressLine { get; set; }
        /// <summary>
        /// Nullable coordinates, so a missing location reads as null rather than 0,0.
        /// </summary>
        public double? longitude { get; set; }
        public double? latitude { get; set; }
        public int accountId { get; set; }
        public bool sincronizado { get; set; }
        public decimal amountLastOrder { get; set; }
        public string signature { get; set; }
        /// <summary>
        /// Raw bytes kept apart from the signature string; nothing here converts one into the
        /// other.
        /// </summary>
        public byte[] Firm { get; set; }
        public int accountRepId { get; set; }
        public string accountRep { get; set; }
        public int contactId { get; set; }
        public string accountRepName { get; set; }
        public int? userLoginId { get; set; }
        public string userName { get; set; }
        public string addressLine2 { get; set; }
        public string addressLine3 { get; set; }
        /// <summary>
        /// city and state are nullable, but country is a plain int and reads 0 when unset.
        /// </summary>
        public int? city { get; set; }
        public int? state { get; set; }
        public string countryCode { get; set; }
        public int country { get; set; }
        public string postalCode { get; set; }
        public decimal? balance { get; set; }
        public int? updatedById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public int? contactDeptId { get; set; }
        public int? contactTitleId { get; set; }
        public int? preferredGenLanguageId { get; set; }
        public int? preferredShipAddressId { get; set; }
        public int? preferredBillAddressId { get; set; }
        public int? preferredPhoneId { get; set; }
        public int? preferredpricelistId { get; set; }
        public decimal? montoMinimoEnOrden { get; set; }
        public string external_accountId { get; set; }
        /// <summary>
        /// Not nullable, so an unset birthday reads as DateTime.MinValue, unlike the nullable
        /// modifyDateTime.
        /// </summary>
        public DateTime datebirthday { get; set; }
        public int? refNumberId { get; set; }
        public int contactPhoneTypeId { get; set; }
        public int contactPhoneId { get; set; }
        public int contactAddressId { get; set; }
        public int contactAddressTypeId { get; set; }
        public int? accountCategoryId { get; set; }
        public int marked { get; set; }
        public bool visited { get; set; }
        public string stringVisited { get; set; }
        public int? accountSalesManagerId { get; set; }
        public string image { get; set; }
        /// <summary>
        /// Three states: null means unknown, which is distinct from false.
        /// </summary>
        public bool? inShoppingCar { get; set; }
        public string ExternalIdGuest { get; set; }
        // The currency symbol the customer buys in.
        public string currency { get; set; }
        public int accountTypeId { get; set; }
    }
    #endregion

    #region Config Mobile AppShell
    /// <summary>
    /// Holds the results of a single configuration load. The employee and the e-commerce user are
    /// single objects, and every other result is a list that stays null until assigned.
    /// </summary>
    public class ConfigMobile
    {

        public List<vw_Config> ResultConfig { get; set; }
        public List<genCountry> ResultCountry { get; set; }
        public vw_employees ResultEmployee { get; set; }
        public List<contactGender> ResultGender { get; set; }
        public vw_EcommerceUsers ResultEcommerceUser { get; set; }
        public List<accountBusiness> ResultBusiness { get; set; }
        public List<vw_itemPromotionBusiness> BusinessPromotionResult { get; set; }
        public List<accountCategory> ResultCategories { get; set; }
        public string externalGuestId { get; set; }

    }
    #endregion

    #region genAttribute y ComboboxCustomField model
    public class CustomFielCombobox
    {
        /// <summary>
        /// The list of combo box options is exposed under the name attribute.
        /// </summary>
        public List<ComboBoxValues> attribute { get; set; }
    }
    #endregion

    #region genAttribute model
    /// <summary>
    /// Describes a custom field: its value type, the table it belongs to, its field name, and a
    /// stored value for one record.
    /// </summary>
    public class genAttribute : BaseModel
    {
        public int genCusFldId { get; set; }
        public int genCusFldValueTypeId { get; set; }
        public string TypeName { get; set; }
        public string keyCodeType { get; set; }
        public int genCusFldTableName { get; set; }
        public string TableName { get; set; }
        public string keyCodeTableName { get; set; }
        public string FielName { get; set; }
        public bool active { get; set; }
        /// <summary>
        /// Nullable, unlike active, so a missing cross-reference state reads as null.
        /// </summary>
        public bool? activeXref { get; set; }
        public int tenantId { get; set; }
        public int? fieldId { get; set; }
        public int valueId { get; set; }
        public string stringValue { get; set; }
    }
    #endregion

    #region request DENEGAR FACTURA
    /// <summary>
    /// Has no access modifier, so it is internal and visible only inside this assembly.
    /// </summary>
    class DenegarFactura
    {
        public string cod_factura { get; set; }
    }
    #endregion
}
