/*
 * Declares the app's data shapes as plain auto-property classes, most deriving from BaseModel:
 * routes, sales reps, cart entries, invoice lines, notifications, orders, user logins, wish-list
 * items, cards and promotions. None of these classes reads or writes storage itself. The
 * SQLite.Net attributes on TempOrder and TicketInvoices tell that library how to map those two
 * classes. A few members compute their value on every read instead of storing it:
 * TempOrder.StateDisplay turns a flag into a label, and vw_itemPromotionBusiness derives remaining
 * days and remaining coupons. ItemList and RouteMapManagerModel group several of these records
 * into one object.
 */
using System;
using System.Collections.Generic;
using Renmetor.Modelo.SQL;
using SQLite.Net.Attributes;

namespace Renmetor.Modelo
{
    /// <summary>
    /// Represents the data structure of the visits table.
    /// </summary>
    public class Route : BaseModel
    {
        /// <summary>
        /// The id fields are plain ints with no key attributes in this class, so any key or
        /// uniqueness rule for route rows lives outside it. An unset id reads as 0.
        /// </summary>
        public int routeId { get; set; }
        public int accountId { get; set; }
        public int userLoginId { get; set; }
        public int RouteTypeId { get; set; }
        public string routename { get; set; }
        public string tipo { get; set; }
        public string companyName { get; set; }
        public int tenantId { get; set; }
        public bool routeactive { get; set; }
        public bool routetypeactive { get; set; }
        public bool useractive { get; set; }
        public bool accountactive { get; set; }
        public DateTime insertDateTime { get; set; }
        /// <summary>
        /// Unlike insertDateTime, the visit and payment times are nullable, so a route can carry no
        /// visit or payment time at all. Readers must check HasValue before using Value, or an
        /// InvalidOperationException is thrown.
        /// </summary>
        public DateTime? visitDateTime { get; set; }
        public DateTime? paymentDateTime { get; set; }
        public String Observaciones { get; set; }
        public int quantityClient { get; set; }

    }

    public class RouteMapManagerModel
    {
        /// <summary>
        /// ObservableCollection raises change notifications as sales reps are added or removed, so
        /// bound views can follow the list. ListLog is a plain List and raises none, so changes to
        /// it need a separate refresh of anything bound to it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SalesRep> salesRep { get; set; }
        public List<Renmetor.Modelo.SQL.vw_LogVisitSalesRep> ListLog { get; set; }
    }

    public class SalesRep : BaseModel
    {
        public string name { get; set; }
        public int contactId { get; set; }
        public int userLoginId { get; set; }
        public int accountRepId { get; set; }
        public string accountRep { get; set; }
        public int tenantId { get; set; }
        public string phoneNumber { get; set; }
        public string email { get; set; }
        public int indicator { get; set; }
        /// <summary>
        /// Latitude and Longitude are non-nullable doubles. A rep whose position was never set
        /// therefore reads as 0, 0, which is a real point on a map rather than a missing value.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string currency { get; set; }
    }
    /// <summary>
    /// Represents the data structure of the shopping car table.
    /// </summary>
    public class ShoppingCar : BaseModel
    {
        public int itemId { get; set; }
        /// <summary>
        /// cantidad is a decimal, so fractional quantities can be stored. The entry is tied to a
        /// product only through itemId and to a customer only through accountId.
        /// </summary>
        public decimal cantidad { get; set; }
        public int accountId { get; set; }
        public int tenantId { get; set; }

    }

    /// <summary>
    /// Represents the data structure of the invoicesDetail table.
    /// </summary>
    public class invoicesDetail : BaseModel
    {
        public int invoicesDetailId { get; set; }
        public int invoicesHeaderId { get; set; }
        public int itemStatusId { get; set; }
        /// <summary>
        /// The nullable fields on this line may be absent: the order detail link, unit, location,
        /// qtySent, discount, miscAmount and the weights. quantity, price and totalAmount always
        /// hold a value and default to 0 when not set.
        /// </summary>
        public int? impOrderDetailId { get; set; }
        public int itemId { get; set; }
        public int? itemUMId { get; set; }
        public int? warehouseLocationId { get; set; }
        public string itemCode { get; set; }
        public string upcCode { get; set; }
        public string lotNo { get; set; }
        public string serialNo { get; set; }
        public int lineNumber { get; set; }
        public string itemName { get; set; }
        public decimal quantity { get; set; }
        public decimal? qtySent { get; set; }
        public decimal price { get; set; }
        public decimal? discount { get; set; }
        public decimal? miscAmount { get; set; }
        public decimal totalAmount { get; set; }
        public int? packSize { get; set; }
        public string itemUMCode { get; set; }
        public decimal? unitWeight { get; set; }
        public decimal? grossWeight { get; set; }
        public string memo { get; set; }
        public bool isCredit { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword void serve as a property name. Reflection and
        /// name-based mappers see the property as "void".
        /// </summary>
        public bool @void { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public string invoicesNumber { get; set; }
        public int promType { get; set; }
        public int headerId { get; set; }
    }
    /// <summary>
    /// Unlike most neighbouring classes, PaymentDetail does not derive from BaseModel, so it gets
    /// none of that base's members. All three amounts are decimals that default to 0.
    /// </summary>
    public class PaymentDetail
    {
        public string PaymentType { get; set; }
        public decimal pendingAmount { get; set; }
        public decimal mount { get; set; }
    }

    public class PushNotifications : BaseModel
    {
        public string Title { get; set; }
        public string Mesaje { get; set; }
        public string Type { get; set; }
        public string stringType { get; set; }
        public string Notification_Id { get; set; }
        public string itemPromotionId { get; set; }
        public int tenantId { get; set; }
        public int userLoginId { get; set; }
        public bool status { get; set; }
        public string Background { get; set; }
        public string Icon { get; set; }
    }

    public class TamanoDeVentaPorItem : BaseModel
    {
        public int itemId { get; set; }
        public int original_UM_Id { get; set; }
    }

    /// <summary>
    /// Each member is a separate record about the same product gathered into one object. Nothing
    /// here fills or checks them, so every reference starts as null, including the two promotion
    /// lists, until the caller assigns it.
    /// </summary>
    public class ItemList
    {
        public vw_itemByTenant product { get; set; }
        public vw_PriceList customerPrice { get; set; }
        public vw_PriceList customerPriceCategory { get; set; }
        public accountExcludeItemXref excludeItem { get; set; }
        public List<vw_itemPromotion> promotion { get; set; }
        public List<vw_itemPromotion> promotionCategory { get; set; }
        public WishList WishList { get; set; }
        public orderDetail itemOrderDetail { get; set; }
        public ShoppingCar item_in_car { get; set; }
        public int ItemSort { get; set; }
    }

    public class TempOrder : BaseModel
    {
        public bool state { get; set; }
        public string fecha { get; set; }
        public DateTime insertDateTime { get; set; }
        public int createdById { get; set; }
        public decimal totalAmount { get; set; }
        public decimal AmountTotal { get; set; }
        public bool print { get; set; }
        public int clientId { get; set; }
        public bool createInvoice { get; set; }
        public int tenantId { get; set; }
        public int accountRepId { get; set; }
        public int employeeId { get; set; }
        public string accountNumber { get; set; }

        /// <summary>
        /// The Ignore attribute tells SQLite.Net not to map this property to a column. Its value is
        /// recomputed from state on every read and is never stored.
        /// </summary>
        [IgnoreAttribute]
        public string StateDisplay
        {
            get
            {
                // A false state yields "Pendiente" and a true state yields "Enviado". A freshly
                // created TempOrder, with state defaulting to false, therefore shows "Pendiente".
                if (!state)
                    return "Pendiente";

                return "Enviado";
            }
        }
        public int genDataGPSId { get; set; }
    }
    public class userLogin : BaseModel
    {
        /// <summary>
        /// The trailing comments record column names, keys and lengths. The setters do not enforce
        /// those lengths, so a longer string is accepted by this class as is.
        /// </summary>
        public int userLoginId { get; set; } // userLoginId (Primary key)
        public int userLoginTypeId { get; set; } // userLoginTypeId
        public int contactId { get; set; } // contactId
        public string userName { get; set; } // userName (length: 64)
        public string email { get; set; } // email (length: 256)
        public string password { get; set; } // password (length: 40)
        public string password2 { get; set; } // password2 (length: 40)
        public int? iterations { get; set; } // iterations
        public string confirmKey { get; set; } // confirmKey (length: 128)
        public string secretQuestion { get; set; } // secretQuestion (length: 256)
        public string secretAnswer { get; set; } // secretAnswer (length: 256)
        public int? offset { get; set; } // offset
        public DateTime? lastLoginDateTime { get; set; } // lastLoginDateTime
        public DateTime? lastPasswordReset { get; set; } // lastPasswordReset
        public bool isLocked { get; set; } // isLocked
        public bool planactive { get; set; } // planactive
        public bool useractive { get; set; } // useractive
        public int tenantId { get; set; } // tenantId (Primary key)
        public int? updatedById { get; set; } // updatedById
        public int createdById { get; set; } // createdById
        public DateTime? modifyDateTime { get; set; } // modifyDateTime
        public DateTime insertDateTime { get; set; } // insertDatetime
        public int userLoginRoleId { get; set; } // userLoginRoleId
        public string userLoginRole { get; set; } // userLoginRole (length: 256)
        public int accountRepId { get; set; } // accountRepId
        public int? employeeId { get; set; } // employeeId
        public string employeeNumber { get; set; } // employeeNumber (length: 64)
        public int? appDeviceId { get; set; } // appDeviceId
        public string serialNumber { get; set; } // serialNumber (length: 64)
        public string deviceName { get; set; } // deviceName (length: 32)
        public string model { get; set; } // model (length: 32)
        public string brand { get; set; } // brand (length: 32)
        public string os { get; set; } // os
        public string typeDevice { get; set; } // typeDevice (length: 32)
        public string codeRol { get; set; } // codeRol
        public bool? activeDevice { get; set; } // activeDevice
        public string external_userId { get; set; } // external_userId (length: 128)
        public string external_accountRepId { get; set; } // external_accountRepId (length: 128)
        public bool? isGuest { get; set; } // isGuest
        public bool? modifyListPrice { get; set; } // modifyListPrice
        public string registrationForm { get; set; }
        public string usu { get; set; } // usuario
        public string pass { get; set; } // pass
        public bool active { get; set; }
        public DateTime? createdPortalBillingLink { get; set; }
        public string portalBillingLink { get; set; }
        public bool? tourIsEnded { get; set; } // tourIsEnded

        public string facebookClientId { get; set; }
        public string facebookMail { get; set; }
        public string googleClientId { get; set; }
        public string googleMail { get; set; }

    }
    /// <summary>
    /// TicketInvoices is internal, so it is visible only inside this assembly. Instead of
    /// inheriting from BaseModel, it declares its own key through attributes.
    /// </summary>
    internal class TicketInvoices{
        /// <summary>
        /// With PrimaryKey and AutoIncrement, SQLite.Net lets the database assign TicketInvoicesId
        /// on insert. A value set before inserting is not what the row ends up with.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int TicketInvoicesId { get; set; }
        public DateTime insertDateTime { get; set; }
        public decimal totalAmount { get; set; }
        public string CompanyName { get; set; }
    }

    /// <summary>
    /// UserLog mirrors part of userLogin but makes employeeId, isGuest and modifyListPrice
    /// non-nullable. A missing value from the source cannot be held here and reads as 0 or false.
    /// </summary>
    public class UserLog : BaseModel
    {
        public int userLoginId { get; set; }
        public int userLoginTypeId { get; set; }
        public int contactId { get; set; }
        public string userName { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public DateTime? lastLoginDateTime { get; set; }
        public DateTime? lastPasswordReset { get; set; }
        public bool isLocked { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public int userLoginRoleId { get; set; }
        public string userLoginRole { get; set; }
        public int accountRepId { get; set; }
        public int employeeId { get; set; }
        public string employeeNumber { get; set; }
        public string external_userId { get; set; }
        public string external_accountRepId { get; set; }
        public bool isGuest { get; set; }
        public bool modifyListPrice { get; set; }
        public bool IsB2B { get; set; }
        public string ExternalIdGuest { get; set; }
    }

    public class userRquestDemo
    {
        public int userRequestDemoId { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string company { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public int employees { get; set; }
        public int updatedById { get; set; }
        public int? createdById { get; set; }
        /// <summary>
        /// Here modifyDateTime is non-nullable while insertDateTime is nullable, the reverse of the
        /// other classes in this file. A new instance therefore reads modifyDateTime as
        /// DateTime.MinValue until it is set.
        /// </summary>
        public DateTime modifyDateTime { get; set; }
        public DateTime? insertDateTime { get; set; }
        public string observaciones { get; set; }
    }

    /// <summary>
    /// Represents the data structure of the wishList table.
    /// </summary>
    public class WishList : BaseModel
    {
        public int itemId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public decimal listPrice { get; set; }
        public string listPriceString { get; set; }
        public string UMcode { get; set; }
        public string notes { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int genCatalogoId { get; set; }
        public string imageDefault { get; set; }
        public string upcCode { get; set; }
        public int accountId { get; set; }
        public bool allowSale { get; set; }
        public int baseItemUMId { get; set; }
        /// <summary>
        /// Existencias and Reserva are nullable amounts stored alongside the separate inStock and
        /// outStocklb flags. Nothing in this class derives the flags from the amounts or the other
        /// way round.
        /// </summary>
        public decimal? Existencias { get; set; }
        public decimal? Reserva { get; set; }
        public bool outStocklb { get; set; }
        public bool inStock { get; set; }
        public bool exclude { get; set; }
        public int? umsize { get; set; }
        public string itemExternalId { get; set; }
        public string Departamento { get; set; }
        public string Familia { get; set; }
        public string Linea { get; set; }
        public string SubLinea { get; set; }
        public decimal minPrice { get; set; }
    }

    /// <summary>
    /// Represents the data structure of the creditCard table.
    /// </summary>
    public class CreditCard : BaseModel
    {
        public string cardNumber { get; set; }
        public string expiredDate { get; set; }
        public string cvv { get; set; }

    }

    #region Promotions
    /// <summary>
    /// Represents the data structure of the itemPromotionBusiness.
    /// </summary>
    public class vw_itemPromotionBusiness : BaseModel
    {
        public long? rowid { get; set; }
        public int itemPromotionId { get; set; }
        public int itemPromotionTypeId { get; set; }
        public DateTime insertDateTime { get; set; }
        public string itemPromotionType { get; set; }
        public string promotionTypeUniqueCode { get; set; }
        public int? itemPromotionXrefId { get; set; }
        public int? itemId { get; set; }
        public int? hierarchy { get; set; }
        public decimal? startQuantity { get; set; }
        public decimal? endQuantity { get; set; }
        public decimal? value { get; set; }
        public string itemPromotion { get; set; }
        public string Codigo { get; set; }
        public string CuponCode { get; set; }
        public string descripcion { get; set; }
        public DateTime? releaseDate { get; set; }
        public int? prioridadPromo { get; set; }
        public decimal? montoFacMinimo { get; set; }
        public double? descuentoMontoTotal { get; set; }
        public bool? active { get; set; }
        public int? tenantId { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime? startdate { get; set; }
        public DateTime? deadline { get; set; }
        public int? itemPromotionCategoryId { get; set; }
        public int? accountCategoryId { get; set; }
        public int? accountId { get; set; }
        public string promotionTypeImage { get; set; }
        public string urlImagen { get; set; }
        public string terms { get; set; }
        public int reedemedCupon { get; set; }
        public int quantityRedeemable { get; set; }

        /// <summary>
        /// TimeSpan.Days truncates toward zero. A deadline 2.9 days ahead gives 2, one 0.5 days
        /// ahead gives 0, and one passed 1.5 days ago gives -1, so expired promotions go negative.
        /// A missing deadline also gives 0. The value uses DateTime.Now, so it changes between
        /// reads.
        /// </summary>
        public int lbRemainingDays
        {
            get
            {
                if (deadline.HasValue)
                {
                    return (deadline.Value - DateTime.Now).Days;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns the coupons still available, never below zero. For example, 10 redeemable with 3
        /// redeemed gives 7, while 5 redeemable with 5 or 8 redeemed gives 0.
        /// </summary>
        public int lbEnableCupon
        {
            get
            {
                if (quantityRedeemable > reedemedCupon)
                {
                    return quantityRedeemable - reedemedCupon;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
    #endregion
}
