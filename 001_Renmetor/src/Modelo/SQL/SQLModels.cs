using System;

namespace Renmetor.Modelo.SQL
{
    public class account
    {
        public int accountId { get; set; } // accountId (Primary key)
        public string accountNumber { get; set; } // accountNumber (length: 64)
        public int? accountTypeId { get; set; } // accountTypeId
        public int? accountGroupId { get; set; } // accountGroupId
        public int? accountTerritoryId { get; set; } // accountTerritoryId
        public int? accountFrequencyId { get; set; } // accountFrequencyId
        public int? accountBusinessTypeId { get; set; } // accountBusinessTypeId
        public int? accountStatusId { get; set; } // accountStatusId
        public int? accountSourceId { get; set; } // accountSourceId
        public int? accountPaymentTypeId { get; set; } // accountPaymentTypeId
        public int? accountTermId { get; set; } // accountTermId
        public string refNumber { get; set; } // refNumber (length: 64)
        public string companyName { get; set; } // companyName (length: 128)
        public string companyName2 { get; set; } // companyName2 (length: 128)
        public int? primaryContactId { get; set; } // primaryContactId
        public int? PrimaryCreditCardId { get; set; } // PrimaryCreditCardId
        public int? genCurrencyId { get; set; } // genCurrencyId
        public bool? tax1Exempt { get; set; } // tax1Exempt
        public bool? tax2Exempt { get; set; } // tax2Exempt
        public int? genTaxRateId { get; set; } // genTaxRateId
        public int? genTaxRate2Id { get; set; } // genTaxRate2Id
        public decimal? creditLine { get; set; } // creditLine
        public decimal? balance { get; set; } // balance
        public int? defaultWarehouseId { get; set; } // defaultWarehouseId
        public string notes { get; set; } // notes (length: 4294967295)
        public int? parentId { get; set; } // parentId
        public DateTime? lastVisit { get; set; } // lastVisit
        public DateTime? prevVisit { get; set; } // prevVisit
        public bool? active { get; set; } // active
        public int tenantId { get; set; } // tenantId (Primary key)
        public string image { get; set; } // image (length: 512)
        public int? accountCategoryId { get; set; } // accountCategoryId
        public int? accountBillingTypeId { get; set; } // accountBillingTypeId
        public string misc1 { get; set; } // misc1 (length: 64)
        public string misc2 { get; set; } // misc2 (length: 64)
        public string misc3 { get; set; } // misc3 (length: 64)
        public int? updatedById { get; set; } // updatedById
        public int createdById { get; set; } // createdById
        public DateTime? modifyDateTime { get; set; } // modifyDateTime
        public DateTime insertDateTime { get; set; } // insertDateTime
        public string diavisita { get; set; } // diavisita (length: 2048)
        public string diaentrega { get; set; } // diaentrega (length: 2048)
        public string diapago { get; set; } // diapago (length: 2048)
        public int? preferredpricelistId { get; set; } // preferredpricelistId
        public decimal? montoMinimoEnOrden { get; set; } // montoMinimoEnOrden
        public string external_accountId { get; set; } // external_accountId (length: 128)

        public bool? inShoppingCar { get; set; } //PropiedadTemporal
    }
    /// <summary>
    /// Represents the data structure of the accountExcludeItemXref table.
    /// </summary>
    public class accountExcludeItemXref:BaseModel
    {
        public int accountExcludeItemXrefId { get; set; } // accountExcludeItemXrefId (Primary key)
        public int accountId { get; set; } // accountId
        public int itemId { get; set; } // itemId
        public int tenantId { get; set; } // tenantId (Primary key)
        public int? updatedById { get; set; } // updatedById
        public int createdById { get; set; } // createdById
        public DateTime? modifyDateTime { get; set; } // modifyDateTime
        public DateTime insertDateTime { get; set; } // insertDateTime
    }
    public class accountLog:BaseModel
    {
        public int accountLogId { get; set; } // accountLogId (Primary key)
        public string name { get; set; } // name (length: 32)
        public bool active { get; set; } // active
        public int tenantId { get; set; } // tenantId (Primary key)
        public int? updatedById { get; set; } // updatedById
        public int createdById { get; set; } // createdById
        public DateTime? modifyDateTime { get; set; } // modifyDateTime
        public DateTime insertDateTime { get; set; } // insertDateTime
    }

    /// <summary>
    /// Represents the data structure of the accountLogType table.
    /// </summary>
    public class accountLogType : BaseModel
    {
        public int accountLogTypeId { get; set; } // accountLogTypeId (Primary key)
        public string accountLogType1 { get; set; } // accountLogType (length: 32)
        public bool? active { get; set; } // active
        public int? tenantId { get; set; } // tenantId (Primary key)
        public int? createdById { get; set; } // createdById
        public int? updatedById { get; set; } // updatedById
        public DateTime? modifyDatetime { get; set; } // modifyDatetime
        public DateTime? inserDatetime { get; set; } // inserDatetime
    }
    public class accountLogXref:BaseModel
    {
        public int accountLogXrefId { get; set; } // accountLogXrefId (Primary key)
        public int accountLogSourceId { get; set; } // accountLogSourceId
        public int accountLogId { get; set; } // accountLogId
        public int accountId { get; set; } // accountId
        public int? genGPSDataId { get; set; } // genGPSDataId
        public string note { get; set; } // note (length: 64)
        public bool active { get; set; } // active
        public int tenantId { get; set; } // tenantId (Primary key)
        public int? updatedById { get; set; } // updatedById
        public int createdById { get; set; } // createdById
        public DateTime? modifyDateTime { get; set; } // modifyDateTime
        public DateTime insertDateTime { get; set; } // insertDateTime
        public decimal? amount { get; set; } // amount
        public int? actionLogId { get; set; } // actionLogId
        public int? registerId { get; set; } // registerId
        public DateTime? starSession { get; set; } // starSession
        public DateTime? endSession { get; set; } // endSession
        public string startSessionSocial { get; set; } // startSessionSocial (length: 256)
        public string orderCountry { get; set; } // orderCountry (length: 256)

    }
    /// <summary>
    /// Represents the data structure of the AccountRep table.
    /// </summary>
    public class AccountRep:BaseModel
    {
        public int accountRepId { get; set; } // accountRepId (Primary key)
        public string accountRep1 { get; set; } // accountRep (length: 64)
        public int? contactId { get; set; } // contactId
        public int? userLoginId { get; set; } // userLoginId
        public int? tenantId { get; set; } // tenantId (Primary key)
        public int? accountSalesManagerId { get; set; } // accountSalesManagerId
        public int? updatedById { get; set; } // updatedById
        public int? createdById { get; set; } // createdById
        public DateTime? modifyDateTime { get; set; } // modifyDateTime
        public DateTime? insertDateTime { get; set; } // insertDateTime
        public decimal? goal { get; set; } // goal
        public string external_accountRepId { get; set; } // external_accountRepId (length: 128)
    }
}
