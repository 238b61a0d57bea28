/*
 * Combines each product with its matching customer price, category price, promotions, category
 * promotions, exclusion, wish-list entry, order detail, cart entry and sort field into one
 * ItemList row per product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmetor.Modelo;
namespace Renmetor.Helpers
{
    public partial class FillList
    {
        /// <summary>
        /// Every input is matched to a product by itemId, except custom fields, which match on
        /// regId. Results come out in the same order as products.
        /// </summary>
        public List<ItemList> GetOrdenProduct(List<Modelo.SQL.vw_itemByTenant> products,
                                              IEnumerable<Modelo.SQL.vw_PriceList> listPrice_customer,
                                              IEnumerable<Modelo.SQL.vw_PriceList> listPriceAcountCategory_customer,
                                              IEnumerable<Modelo.SQL.vw_itemPromotion> listpromtion,
                                              IEnumerable<Modelo.SQL.vw_itemPromotion> listPromotionCategory,
                                              IEnumerable<Modelo.SQL.accountExcludeItemXref> excludeItem,
                                              List<WishList> wishLists,
                                              List<Modelo.SQL.orderDetail> detailOrdenlist,
                                              List<ShoppingCar> shoppingCarsList,
                                              List<CustomField> listcustomfield) { 
        
        // Each join ... into is a group join, which acts as a left outer join. Every product
        // yields exactly one row, even when it has no match or several matches. With no match the
        // group is empty, so FirstOrDefault gives null. With several matches only the first in
        // source order is kept.
        var sort = from item in products
        join customerPrice in listPrice_customer on item.itemId equals customerPrice.itemId into cus_p
        let csp = cus_p.FirstOrDefault()
            join customerPriceCategory in listPriceAcountCategory_customer on item.itemId equals customerPriceCategory.itemId into cusCate_p
        let cspCate = cusCate_p.FirstOrDefault()
        join prom in listpromtion on item.itemId equals prom.itemId into prom_p
        let pr = prom_p.FirstOrDefault()
            join prom in listPromotionCategory on item.itemId equals prom.itemId into promCat_p
        let prCat = promCat_p.FirstOrDefault()
            join exclude_item in excludeItem on item.itemId equals exclude_item.itemId into exclude_p
        let excl = exclude_p.FirstOrDefault()
            join wishItem in wishLists on item.itemId equals wishItem.itemId into wish_p
        let wishI = wish_p.FirstOrDefault()
            join detailOrden in detailOrdenlist on item.itemId equals detailOrden.itemId into detailOrden_p
        let dorden = detailOrden_p.FirstOrDefault()
            join shoppingItem in shoppingCarsList on item.itemId equals shoppingItem.itemId into shoppingItem_p
        let sItem = shoppingItem_p.FirstOrDefault()
            join itemCustomfield in listcustomfield
        on item.itemId equals itemCustomfield.regId into sort_p
        let sortField = sort_p.FirstOrDefault()
            select new ItemList
            {
                // Both promotion groups keep all their matches as lists, so a product with two
                // promotions carries both. The single-value fields keep only the first match.
                // ItemSort takes the custom field's value as an int; a product with no custom
                // field gets 100000.
                product = item,
                customerPrice = cus_p != null ? cus_p.FirstOrDefault() : null,
                customerPriceCategory = cusCate_p != null ? cusCate_p.FirstOrDefault() : null,
                promotion = prom_p != null ? prom_p.ToList() : null,
                promotionCategory = promCat_p != null ? promCat_p.ToList() : null,
                excludeItem = excl,
                WishList = wish_p != null ? wish_p.FirstOrDefault() : null,
                itemOrderDetail = detailOrden_p != null ? detailOrden_p.FirstOrDefault() : null,
                item_in_car = shoppingItem_p != null ? shoppingItem_p.FirstOrDefault() : null,
                ItemSort = sortField != null ? Convert.ToInt32(sortField.value) : 100000
            };

            // The query is deferred, so ToList is where all the joins actually run.
            return sort.ToList();
                
         }

    }
}
