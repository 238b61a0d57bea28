/*
 * A flat BaseModel row that joins an item's catalogue fields with the fields of a pending order
 * line. One object therefore carries the product data together with the line's quantity, amounts,
 * message and sync flags. It has only properties and no methods.
 */
using SQLite;
using System;

namespace Renmetor.Modelo
{
    public class tempOrderD : BaseModel
    {
        #region atributos
        public int IdItem { get; set; }
        public string codeItem { get; set; }
        public string nameItem { get; set; }
        /// <summary>
        /// Most numeric fields from here on start at 0, and that includes the nullable ones in the
        /// next block, which begin as 0 rather than null.
        /// </summary>
        public decimal listPrice { get; set; } = 0;
        public int idOrder { get; set; } = 0;
        public string UMcode { get; set; }
        #region tblAlmacen
        public int itemTypeId { get; set; } = 0;
        public int? itemCategoryId { get; set; } = 0;
        public int? itemGroupId { get; set; } = 0;
        public int? itemBrandId { get; set; } = 0;
        public int? baseItemUMId { get; set; } = 0;
        public int? defaultSellItemUMId { get; set; } = 0;
        public int? defaultBuyItemUMId { get; set; } = 0;
        public string code { get; set; }
        public string upcCode { get; set; }
        public string upcCode2 { get; set; }
        public decimal? avgCost { get; set; } = 0;
        public decimal? minPrice { get; set; } = 0;
        public decimal? miscAmount { get; set; } = 0;
        public decimal? msrp { get; set; } = 0;
        public decimal? unitWeight { get; set; } = 0;
        public decimal? grossWeight { get; set; } = 0;
        public decimal? inStock { get; set; } = 0;
        public decimal? inOrder { get; set; } = 0;
        public decimal? reOrderAmount { get; set; } = 0;
        /// <summary>
        /// From this line on, the nullable fields have no initialiser, so they start as null. This
        /// differs from the nullable fields above, which start at 0.
        /// </summary>
        public bool? keepInventory { get; set; }
        public int? defaultWarehouseId { get; set; }
        public int? defaultWarehouseLocationId { get; set; }
        public string notes { get; set; }
        public bool? hasLot { get; set; }
        public bool? hasSerial { get; set; }
        public bool? tax1Exempt { get; set; }
        public bool? tax2Exempt { get; set; }
        public int? genTaxRateId { get; set; }
        public int? genTaxRate2Id { get; set; }
        public int? parentId { get; set; }
        /// <summary>
        /// The non-nullable flags and ids below have no initialiser, so they start as false or 0.
        /// </summary>
        public bool allowSale { get; set; }
        public bool allowCredit { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        #endregion

        #region tempOrderD

        public int lineNumber { get; set; } = 0;
        public int tempOrderId { get; set; } = 0;
        public decimal quantity { get; set; } = 0;
        public int clienteId { get; set; } = 0;
        public decimal totalAmount { get; set; } = 0;
        /// <summary>
        /// montoTotal and preciolista are strings with no default, so they start as null. By
        /// contrast, totalAmount and listPrice are decimals that start at 0.
        /// </summary>
        public string montoTotal { get; set; }
        public string preciolista { get; set; }
        /// <summary>
        /// A new line starts with Mensaje set to "Pendiente" and with both Estado and sincro set to
        /// false.
        /// </summary>
        public string Mensaje { get; set; } = "Pendiente";
        public bool Estado { get; set; } = false;
        public bool sincro { get; set; } = false;
        /// <summary>
        /// insertDateTime is nullable with no default, so it stays null until a caller sets it.
        /// </summary>
        public DateTime? insertDateTime { get; set; }


        #endregion

        #endregion
    }
}
