/*
 * Data model for a catalogue item: codes, pricing, weights, stock figures, tax settings and flags,
 * with no logic. listPrice is the only non-nullable decimal, so it defaults to 0; every other
 * amount may be null.
 */
using System;

namespace Renmetor.DataBaseModel
{
    public class Item
    {
        public int itemId { get; set; }
        public int itemTypeId { get; set; }
        public Nullable<int> itemCategoryId { get; set; }
        public Nullable<int> itemGroupId { get; set; }
        public Nullable<int> itemBrandId { get; set; }
        public Nullable<int> baseItemUMId { get; set; }
        public Nullable<int> defaultSellItemUMId { get; set; }
        public Nullable<int> defaultBuyItemUMId { get; set; }
        /// <summary>
        /// code, upcCode and upcCode2 are separate strings, and this class does not check them for
        /// uniqueness or format.
        /// </summary>
        public string code { get; set; }
        public string upcCode { get; set; }
        public string upcCode2 { get; set; }
        public string name { get; set; }
        public decimal listPrice { get; set; }
        public Nullable<decimal> avgCost { get; set; }
        public Nullable<decimal> minPrice { get; set; }
        public Nullable<decimal> miscAmount { get; set; }
        public Nullable<decimal> msrp { get; set; }
        public Nullable<decimal> unitWeight { get; set; }
        public Nullable<decimal> grossWeight { get; set; }
        /// <summary>
        /// inStock, inOrder and reOrderAmount are decimal?. They allow fractional quantities, and
        /// null when no figure is stored.
        /// </summary>
        public Nullable<decimal> inStock { get; set; }
        public Nullable<decimal> inOrder { get; set; }
        public Nullable<decimal> reOrderAmount { get; set; }
        /// <summary>
        /// keepInventory, hasLot and hasSerial are bool?, so null is a third state separate from
        /// false. Test them with == true or GetValueOrDefault.
        /// </summary>
        public Nullable<bool> keepInventory { get; set; }
        public Nullable<int> defaultWarehouseId { get; set; }
        public Nullable<int> defaultWarehouseLocationId { get; set; }
        public string notes { get; set; }
        public Nullable<bool> hasLot { get; set; }
        public Nullable<bool> hasSerial { get; set; }
        public Nullable<bool> tax1Exempt { get; set; }
        public Nullable<bool> tax2Exempt { get; set; }
        public Nullable<int> genTaxRateId { get; set; }
        public Nullable<int> genTaxRate2Id { get; set; }
        public Nullable<int> parentId { get; set; }
        /// <summary>
        /// allowSale, allowCredit and active are plain bool and default to false on a new instance.
        /// </summary>
        public bool allowSale { get; set; }
        public bool allowCredit { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public Nullable<int> updatedById { get; set; }
        public int createdById { get; set; }
        public Nullable<System.DateTime> modifyDateTime { get; set; }
        public System.DateTime insertDateTime { get; set; }
    }
}
