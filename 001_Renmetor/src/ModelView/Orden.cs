/*
 * One product row, with no behaviour beyond two computed getters. The same object carries
 * catalogue data, price and quantity, promotion and coupon state, wish-list flags and list
 * selection, so one instance can move between the catalogue, wish list and cart views. Several
 * values appear in two forms, text and number (listPrice and precio, promString and prom,
 * totalPromString and totalProm), and they are kept apart, not derived from one another.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Renmetor.Modelo.SQL;
using Xamarin.Forms;

namespace Renmetor.ModelView
{
    /// <summary>
    /// A product as the catalogue, the wish list and the cart show it: the item's data, its price
    /// and promotions, and the quantity chosen with its totals. Its properties notify (Fody), so the
    /// product views follow the changes.
    /// </summary>
    public class Orden : INotifyPropertyChanged
    {
        /// <summary>
        /// Declaring this event is what satisfies INotifyPropertyChanged; nothing in this class
        /// body raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public int itemId { get; set; }
        public int tenantId { get; set; }
        public string code { get; set; }
        public string upcCode { get; set; }
        public string itemExternalId { get; set; }
        public string name { get; set; }
        public string notes { get; set; }
        public string brand { get; set; }
        public string modelo { get; set; }
        public bool active { get; set; }
        public bool allowSale { get; set; }
        /// <summary>
        /// Nullable, so null, a third state beside true and false, stays apart from false.
        /// </summary>
        public bool? allowItemUM { get; set; }
        public int genCatalogoId { get; set; }
        public int DepartamentoId { get; set; }
        public string Departamento { get; set; }
        public bool activeDepartamento { get; set; }
        public string Familia { get; set; }
        public string Linea { get; set; }
        public string SubLinea { get; set; }
        public int priority { get; set; }
        public int sortId { get; set; }
        public int defaultImageId { get; set; }
        public string FotoProducto64 { get; set; }
        public string UrlImage { get; set; }
        /// <summary>
        /// A Xamarin.Forms ImageSource that the product views can bind directly, alongside the
        /// Base64 text and the URL held above.
        /// </summary>
        public ImageSource source { get; set; }
        public ImageSource Icon_promotion { get; set; }
        public int baseItemUMId { get; set; }
        public string baseUmName { get; set; }
        public decimal? baseUmSize { get; set; }
        public string UMcode { get; set; }
        public string TariffCode { get; set; }
        public string TaxesCode { get; set; }
        public decimal? AmountIva { get; set; }
        public decimal monto_iva { get; set; }
        public decimal? minPrice { get; set; }
        /// <summary>
        /// Nullable: null stock is kept apart from a stock of 0.
        /// </summary>
        public decimal? existencias { get; set; }
        /// <summary>
        /// Two separate flags rather than one, so both, either or neither can be true; nothing here
        /// keeps them opposite.
        /// </summary>
        public bool inStocklb { get; set; }
        public bool outStocklb { get; set; }
        public bool exclude { get; set; }
        public bool isShowCode { get; set; }
        public string currency { get; set; }

        // Price and quantity
        public string listPrice { get; set; }
        /// <summary>
        /// Decimal, so money keeps exact base-10 values (0.1 + 0.2 is exactly 0.3) with no binary
        /// rounding.
        /// </summary>
        public decimal precio { get; set; }
        public decimal precioBase { get; set; }
        public decimal precioPromocion { get; set; }
        /// <summary>
        /// Two quantity fields; neither is computed from the other in this class.
        /// </summary>
        public decimal cantidad { get; set; }
        public decimal qty { get; set; }
        public decimal totalAmount { get; set; }
        public decimal lastPrice { get; set; }
        public decimal lastQuantity { get; set; }
        public string minus { get; set; }
        public string plus { get; set; }

        // Promotions and coupons
        public List<vw_itemPromotion> promotions { get; set; }
        public bool bulletPoint { get; set; }
        public bool isPromotion { get; set; }
        public bool isDiscountPromo { get; set; }
        public bool isBonificationPromo { get; set; }
        /// <summary>
        /// Null when no promotion id is set, unlike promType and promValue, which default to 0.
        /// </summary>
        public int? itemPromotionId { get; set; }
        public int promType { get; set; }
        public decimal promValue { get; set; }
        public decimal prom { get; set; }
        public string promString { get; set; }
        public string promDescription { get; set; }
        public decimal totalProm { get; set; }
        public string totalPromString { get; set; }
        public string codePromotion { get; set; }
        public string cupon_code { get; set; }
        /// <summary>
        /// Defaults to false until a coupon is applied.
        /// </summary>
        public bool cupon_active { get; set; }
        public int cantidadMostrarCuponDesc { get; set; }
        public int cantidadMostrarCuponBon { get; set; }

        // Wish list
        public bool isWishList { get; set; }
        public string iconWishList { get; set; }
        /// <summary>
        /// A separate bool from isWishList; this class does not link the two.
        /// </summary>
        public bool catWishLish { get; set; }

        // Selection in the lists
        public bool IsSelected { get; set; }
        /// <summary>
        /// Computed on each read from name and stores nothing, so it always matches the current
        /// name.
        /// </summary>
        public string lbName => name;

        // The product card a row of the medium view shows (ViewMediumEcommerce binds it)
        public View ContentCardEcommerce => new Pages.ContentViews.Template.CardTemplateList().View;
    }
}
