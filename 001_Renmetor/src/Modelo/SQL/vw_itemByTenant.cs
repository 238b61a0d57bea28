/*
 * Holds one item row as seen by a tenant, together with the custom field definitions attached to
 * it. vw_itemByTenant flattens the item with its category chain, units of measure, stock and
 * reserve, image, tax codes and a list of Attribute objects; each Attribute describes one custom
 * field and can carry a list of ComboBoxValues, whose genCusFldId matches the Attribute's
 * genCusFldId.
 */
using System;
using System.Collections.Generic;

namespace Renmetor.Modelo.SQL
{

    /// <summary>
    /// Unlike ComboBoxValues, vw_itemByTenant and Attribute do not derive from BaseModel.
    /// </summary>
    public class vw_itemByTenant
    {
        public int itemId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public decimal listPrice { get; set; }
        public string Brand { get; set; }
        public String FotoProducto { get; set; }
        public string Familia { get; set; }
        public int? genFamiliaId { get; set; }
        public string Departamento { get; set; }
        public int? genDepartamentoId { get; set; }
        public string Linea { get; set; }
        public int? genLineaId { get; set; }
        public string SubLinea { get; set; }
        public int? genSubLineaId { get; set; }
        public string notes { get; set; }
        public int tenantId { get; set; }
        public bool active { get; set; }
        public string UMcode { get; set; }
        public int? genCatalogoId { get; set; }
        public DateTime insertDateTime { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public string upcCode { get; set; }
        /// <summary>
        /// Three unit of measure slots, base, sell and buy, each have an optional id, a name and a
        /// nullable size.
        /// </summary>
        public int? baseItemUMId { get; set; }
        public int? defaultSellItemUMId { get; set; }
        public int? defaultBuyItemUMId { get; set; }
        public string baseUmName { get; set; }
        public string sellUmName { get; set; }
        public string buyUMName { get; set; }
        public string modelo { get; set; }
        public int? defaultImageId { get; set; }
        public string URLImagen { get; set; }
        public bool allowSale { get; set; }
        public bool allowCredit { get; set; }
        public bool? allowItemUM { get; set; }
        /// <summary>
        /// Existencia and Reserva are nullable decimals, so subtracting them gives null when either
        /// is null; for example 10 and null yield null, not 10.
        /// </summary>
        public decimal? Existencia { get; set; }
        public decimal? Reserva { get; set; }
        public string itemExternalId { get; set; }
        public decimal? minPrice { get; set; }
        public decimal? baseUmSize { get; set; }
        public decimal? sellUmSize { get; set; }
        public decimal? buyUMSize { get; set; }
        public bool? activeDepartamento { get; set; }
        public string imagenDepartamento { get; set; }
        public bool? activefamilia { get; set; }
        public bool? activeLinea { get; set; }
        public bool? activeSubLinea { get; set; }
        public decimal? AmountIva { get; set; }
        public string TariffCode { get; set; }
        public string TaxesCode { get; set; }
        /// <summary>
        /// Inside this namespace Attribute resolves to the class below, not System.Attribute,
        /// because types in the enclosing namespace take precedence over those imported by using
        /// System; the list stays null until assigned.
        /// </summary>
        public  List<Attribute> attribute { get; set; }
        public string view_items { get; set; }
    }
    public class Attribute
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
        public bool? activeXref { get; set; }
        public int tenantId { get; set; }
        public      int?  fieldId { get; set; }

        /// <summary>
        /// Stays null unless filled, so code iterating it needs a null check.
        /// </summary>
        public List<ComboBoxValues> valuesCombobox { get; set; }

    }
    public class ComboBoxValues : BaseModel
    {

        public int genCusComboboxValueId { get; set; }
        public int genCusFldId { get; set; }
        public string genCusComboboxKey { get; set; }
        public string genCusComboboxvalue { get; set; }
        public int tenantId { get; set; }
    }
}
