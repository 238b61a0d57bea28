/*
 * Builds the customer's orderable product list from one server refresh. The payload is fetched,
 * each section is cached in the local database, and each entry from GetOrdenProduct is turned into
 * an Orden with price, promotion, wish-list, stock, tax and cart state. Each entry carries the
 * item with its matched account and category prices and promotions, exclusion, wish-list row, last
 * order detail, cart row and sort key. Prices go through a fixed order: price list, optional
 * per-base-unit restatement, IVA, cart total, currency conversion, then offer. The result is
 * sorted by catalog priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Messier16.Forms.Controls;
using Newtonsoft.Json;
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Services;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Plugin.SecureStorage;

namespace Renmetor.Helpers
{
    public partial class FillList
    {
        /// <summary>
        /// Returns entries sorted ascending by catalog priority, and isShowCode is copied onto
        /// every entry. Only items that pass the active, sale and exclusion checks produce an entry
        /// or a local product update.
        /// </summary>
        public async Task<ObservableCollection<Orden>> GetList(clienteModel customer, UserLog userConnected, bool isShowCode)
        {
            ObservableCollection<Orden> ordenList = new ObservableCollection<Orden>();
            vw_PriceList priceDay = new vw_PriceList();
            List<vw_itemPromotion> lsitPromo = new List<vw_itemPromotion>();
          List < ordenModel > productsInOrder = new List<ordenModel>();
            CalculateAmount calculate = new CalculateAmount();

            // isPromotion, isWishList and instock are reassigned for each listed item. excluye is
            // never reassigned, so every entry gets exclude false, because excluded items never
            // become entries.
            bool isPromotion = false;
            bool isWishList = false;
            bool instock = true;
            bool excluye = false;
            // Both currency variables read the same storage key. The idiomaCerrency value set in
            // the initializer is replaced by currency once the prices are converted.
            string currency = CrossSecureStorage.Current.GetValue("currency");
            string isWish = "";
           string idiomaCerrency = CrossSecureStorage.Current.GetValue("currency");

            // A single request carries the tenant and account ids in the query string and
            // authenticates with the connected user's credentials. Every later step reads from
            // this one payload.
            var allData = await RestClient.Get<InfoItems>(
               Constants.GetRefreshInfo + "?tenantId=" + userConnected.tenantId.ToString() + "&accountId=" + customer.accountId.ToString(),
               userConnected.userName, userConnected.password);

            // A null section becomes an empty list so the later Where calls and inserts always
            // have a sequence. Sorting by Priority first means the account and category subsets
            // filtered from it keep that order.
            var listPrice = (allData.ResultPriceList != null)
               ? allData.ResultPriceList
                .OrderBy(a => a.Priority).ToList()
               : new List<vw_PriceList>();

            // Promotions are sorted the same way, by prioridadPromo. The account and category
            // subsets are then re-sorted by the same key.
            var itemPromo = (allData.ResultPromotions != null)
                ? allData.ResultPromotions
                    .OrderBy(a => a.prioridadPromo).ToList()
                    : new List<vw_itemPromotion>();

            // Only exclusions for this account are kept. The Where is deferred and is evaluated
            // when inserted and again wherever GetOrdenProduct enumerates it.
            var excludes = (allData.ResultExclude != null)
                ? allData.ResultExclude.Where(a => a.accountId == customer.accountId)
                : new List<accountExcludeItemXref>();

            // The DataAcces instance is disposed when this block ends, after the attribute and
            // combo inserts that follow the item loop.
            using (DataAcces dataBase = new DataAcces())
            {
                // Each non-null section is cached before any item is processed. listPrice and
                // itemPromo can never be null here, so those two inserts always run, possibly with
                // empty lists.
                if (allData.ResultCustomFields != null) dataBase.InsertListNew(allData.ResultCustomFields);
                if (allData.ResultImages != null) dataBase.InsertListNew(allData.ResultImages);
                if (allData.ResultCatalogo != null) dataBase.InsertListNew(allData.ResultCatalogo);
                if (listPrice != null) dataBase.InsertListNew(listPrice);
                if (itemPromo != null) dataBase.InsertListNew(itemPromo);
                if (excludes != null) dataBase.InsertListNew(excludes.ToList());
                if (allData.ResultUM != null) dataBase.InsertListNew(allData.ResultUM);
                // Only active wish-list rows for this tenant and account are read. lastOrder holds
                // every stored order detail for the account.
                List<WishList> wishList = dataBase.GetList<WishList>(a => a.tenantId == customer.tenantId && a.active == true && a.accountId == customer.accountId);
                List<orderDetail> lastOrder = dataBase.GetList<orderDetail>(a => a.tenantId == customer.tenantId && a.accountId == customer.accountId);
                // Prices are split into account-specific and category-specific candidates. Both
                // keep the ascending Priority order.
                var prceCustomer = listPrice.Where(a => a.accountId == customer.accountId);
                var prceCategory = listPrice.Where(a => a.accountCategoryId == customer.accountCategoryId);
                // Only cart rows with a positive quantity are read, matched on the logged-in
                // user's tenant and the customer's account.
                var shoppingCar = dataBase.GetList<ShoppingCar>(a => a.tenantId == userConnected.tenantId
                && a.accountId == customer.accountId && a.cantidad > 0);
                var promotionPrioridad = itemPromo.Where(a => a.accountId == customer.accountId)
                    .OrderBy(a=> a.prioridadPromo);
                var promotionPrioridadCategory = itemPromo.Where(a => a.accountCategoryId == customer.accountCategoryId)
                    .OrderBy(a=> a.prioridadPromo);

                // When no sort field name is stored, or the payload has no custom fields, an empty
                // list is passed on.
                string nameCustomField = dataBase.GetNameCustomFieldSort();
                var customfields = (!string.IsNullOrEmpty(nameCustomField) && allData.ResultCustomFields != null)
                    ? allData.ResultCustomFields.Where(a=> a.FielName.Equals(nameCustomField)).ToList()
                    : new List<CustomField>();

                if (allData.ResultItems != null)
                {
                    // Attributes and combo values gather across all items and are inserted once
                    // after the loop. An attribute shared by several items is added once per item.
                    var genAttlist = new List<genAttribute>();
                    var comboValues = new List<ComboBoxValues>();
                    foreach (var ord in GetOrdenProduct(allData.ResultItems, prceCustomer, prceCategory, promotionPrioridad, 
                                promotionPrioridadCategory, excludes, wishList, lastOrder, shoppingCar,customfields))
                    {
                        vw_itemByTenant item = null;
                        item = ord.product;
                        priceDay = null;
                        if (item.code.Equals("SB001") || item.code.Equals("SB002") ||
                            item.code.Equals("SB003") || item.code.Equals("SB004"))
                        {
                            if (item.attribute != null)
                            {
                                genAttribute genAtt = new genAttribute();
                            }
                        }
                        // Each attribute is copied field by field into a new genAttribute, updated
                        // in the database right away, and kept for the bulk insert at the end.
                        if (item.attribute != null)
                        {
                            foreach (var atrib in item.attribute)
                            {
                                var attrib = new genAttribute();
                                    attrib.active = atrib.active; 
                                    attrib.activeXref = atrib.activeXref; 
                                    attrib.fieldId = atrib.fieldId; 
                                    attrib.FielName = atrib.FielName; 
                                    attrib.genCusFldId = atrib.genCusFldId; 
                                    attrib.genCusFldTableName = atrib.genCusFldTableName; 
                                    attrib.genCusFldValueTypeId = atrib.genCusFldValueTypeId; 
                                    attrib.keyCodeTableName = atrib.keyCodeTableName; 
                                    attrib.keyCodeType = atrib.keyCodeType; 
                                    attrib.TableName = atrib.TableName; 
                                    attrib.tenantId = atrib.tenantId; 
                                    attrib.TypeName = atrib.TypeName;
                                genAttlist.Add(attrib);
                                if (atrib.valuesCombobox != null)
                                comboValues.AddRange(atrib.valuesCombobox);
                                dataBase.UpdategenAttribute(attrib);
                            }
                        }
                        // The item is listed only when all three flags are true. A null
                        // activeDepartamento compares as not true, so that item is skipped
                        // entirely.
                        if (item.activeDepartamento == true && item.active == true && item.allowSale == true) 
                        {
                            ImageSource icon_promotion = null;
                            // The catalog lookup yields null when the payload has no catalog or no
                            // row matches. The entry then falls back to department 0, an empty
                            // name and priority 10000.
                            vw_Catalogo resultCatalogo = allData.ResultCatalogo?
                                .Where(a => a.genCatalogoId == item.genCatalogoId && a.tenantId == item.tenantId)
                                .FirstOrDefault();
                            
                            
                            // buscar si hay promociones. 
                            var promotions = ord.promotion;
                            // Account promotions take precedence. Category promotions are used
                            // only when the account has none and the customer has a category.
                            if (promotions.Count == 0 && customer.accountCategoryId != null)
                            {
                                promotions = ord.promotionCategory;
                            }
                            isPromotion = (promotions.Count > 0);

                            // The English tag image is used when the stored "Idioma" value is
                            // "Ingles" or "en". Any other value gets the Spanish tag.
                            if (isPromotion)
                                
                                icon_promotion = (CrossSecureStorage.Current.GetValue("Idioma").ToString().Equals("Ingles") 
                                    || CrossSecureStorage.Current.GetValue("Idioma").ToString().Equals("en"))
                                ? "specialtagEN.png" : "especialtagES.png";

                            // A matched wish-list row selects the red heart icon and sets
                            // isWishList. Otherwise the plain heart is used.
                            if (ord.WishList != null)
                            {
                                isWish = "heartRed";
                                isWishList = true;
                            }
                            else
                            {
                                isWish = "heart";
                                isWishList = false;
                            }

                            // The account price wins. The category price is used only when no
                            // account price matched, and with neither the item's own listPrice is
                            // used below.
                            priceDay = ord.customerPrice;

                            if (priceDay == null) priceDay = ord.customerPriceCategory;
                            // Stock needs both values present and a positive difference. For
                            // example, Existencia 5 with Reserva 5 gives 0, which is out of stock.
                            instock = (item.Existencia != null && item.Reserva != null)
                                      && (item.Existencia - item.Reserva) > 0;

                            // An item with a matching exclusion row produces no entry and no local
                            // product update.
                            if (ord.excludeItem == null)
                            {
                                    // Roundings differ by field: precioBase to 4 digits, listPrice
                                    // to 5, precio to 2. The price-list path uses the default
                                    // to-even midpoint rule, while item.listPrice rounds away from
                                    // zero, so 0.125 becomes 0.12 on the first path and 0.13 on
                                    // the second.
                                    var orden = new Orden
                                    {
                                        itemId = item.itemId,
                                        code = item.code,
                                        tenantId = item.tenantId,
                                        name = item.name,
                                        cantidad = 0,
                                        FotoProducto64 = item.FotoProducto,
                                        genCatalogoId = (item.genCatalogoId == null) ? 0 : (int)item.genCatalogoId,
                                        promotions = promotions,
                                        bulletPoint = isPromotion,
                                        UMcode = item.UMcode,
                                        isPromotion = isPromotion,
                                        iconWishList = isWish,
                                        isWishList = isWishList,
                                        DepartamentoId = (resultCatalogo != null) ? resultCatalogo.genDepartamentoId : 0,
                                        Departamento = (resultCatalogo != null) ? resultCatalogo.Departamento : "",
                                        notes = item.notes,
                                        baseUmName = item.baseUmName,
                                        precioBase = (priceDay != null)
                                ? Math.Round(Convert.ToDecimal(priceDay.Precio), 4)
                                : Math.Round(Convert.ToDecimal(item.listPrice), 4),
                                        allowSale = item.allowSale,
                                        Icon_promotion = icon_promotion, 
                                        baseItemUMId = (item.baseItemUMId == null) ? 0 : (int)item.baseItemUMId,
                                        existencias = item.Existencia,
                                        outStocklb = !instock,
                                        inStocklb = instock,
                                        exclude = excluye,
                                        active = item.active,
                                        baseUmSize = item.baseUmSize,
                                        Familia = item.Familia != null ? item.Familia : "",
                                        Linea = item.Linea != null ? item.Linea : "",
                                        SubLinea = item.SubLinea != null ? item.SubLinea : "",
                                        itemExternalId = item.itemExternalId,
                                        minPrice = item.minPrice,
                                        listPrice = (priceDay == null)
                                        ? Math.Round(Convert.ToDecimal(item.listPrice), 5).ToString()
                                        : Math.Round(Convert.ToDecimal(priceDay.Precio), 5).ToString(),
                                        precio = (priceDay != null)
                                        ? Math.Round(Convert.ToDecimal(Convert.ToDouble(priceDay.Precio)), 2)
                                        : Math.Round(item.listPrice, 2, MidpointRounding.AwayFromZero),
                                        lastPrice = (ord.itemOrderDetail != null) ? ord.itemOrderDetail.price : 0,
                                        lastQuantity = (ord.itemOrderDetail != null) ? ord.itemOrderDetail.quantity : 0,
                                        currency = idiomaCerrency,
                                        activeDepartamento = (item.activeDepartamento != null) ? (bool)item.activeDepartamento : false,
                                        priority = (resultCatalogo != null && resultCatalogo.priority != null)? Convert.ToInt32(resultCatalogo.priority) : 10000,
                                        defaultImageId = Convert.ToInt32(item.defaultImageId),
                                        brand = item.Brand,
                                        upcCode = item.upcCode,
                                        modelo = item.modelo,
                                        UrlImage = item.URLImagen,
                                        allowItemUM = item.allowItemUM,
                                        isShowCode = isShowCode,
                                        TariffCode = item.TariffCode,
                                        TaxesCode = item.TaxesCode,
                                        AmountIva = item.AmountIva,
                                        cantidadMostrarCuponBon = 0,
                                        cantidadMostrarCuponDesc = 0,
                                        sortId= ord.ItemSort
                                    };

                                // When the item has a sale-size row, the price is restated per
                                // base unit using the first active unit of size 1 among all stored
                                // units. For example, 12.00 with baseUmSize 12 becomes 1.00000.
                                // The entry's base-unit id, name and size are then replaced. With
                                // no such unit, the price stays unchanged.
                                if (dataBase.Get<TamanoDeVentaPorItem>(a => a.itemId == item.itemId) != null)
                                {
                                    var unidadesDisponibles = dataBase.GetList<itemUM>();

                                    var unidadBase = unidadesDisponibles
                                        .Where(u => u.umsize == 1 && u.active == true)
                                        .FirstOrDefault();

                                    if (unidadBase != null)
                                    {
                                        if (item.baseUmSize > 0)
                                        {
                                            orden.precio = Math.Round(orden.precio / Convert.ToDecimal(item.baseUmSize), 5);
                                            orden.listPrice = Math.Round(orden.precio, 5).ToString();
                                        }
                                        else
                                        {
                                            orden.precio = Math.Round(orden.precio, 5); ;
                                            orden.listPrice = Math.Round(orden.precio, 5).ToString();
                                        }
                                        
                                        orden.baseItemUMId = unidadBase.itemUMId;
                                        orden.baseUmName = unidadBase.name;
                                        orden.baseUmSize = unidadBase.umsize;
                                    }
                                }

                                // An empty or missing image URL is marked with "notImage".
                                orden.source = (string.IsNullOrEmpty(item.URLImagen)) ? "notImage" : item.URLImagen;

                                // IVA is computed on the current price and folded into it. For
                                // example, 100 at 16 gives monto_iva 16 and precio 116. A null,
                                // zero or negative rate leaves precio as it is and sets monto_iva
                                // to 0.
                                if (item.AmountIva != null)
                                {
                                    if (item.AmountIva > 0)
                                    {
                                        orden.monto_iva = Math.Round(orden.precio * (Convert.ToDecimal(item.AmountIva) / 100), 5);
                                        orden.precio = Math.Round(orden.precio + orden.monto_iva, 5);
                                    }
                                    else
                                    {
                                        orden.monto_iva = 0;
                                    }
                                }
                                else
                                {
                                    orden.monto_iva = 0;
                                }

                                // The cart row fills in the quantity and switches the plus and
                                // minus icons from gray. totalAmount uses the tax-included price
                                // before currency conversion.
                                var ItemInCar = ord.item_in_car;

                                orden.cantidad = (ItemInCar != null) ? ItemInCar.cantidad : 0;
                                orden.plus = (ItemInCar != null) ? "plus" : "plusGray";
                                orden.minus = (ItemInCar != null) ? "minus" : "minusGray";

                                orden.totalAmount = (ItemInCar != null) ? (orden.precio * (ItemInCar.cantidad)) : 0;
                                // Conversion runs after the tax and the total, so both are
                                // converted. listPrice is then rebuilt from the converted price,
                                // replacing the string set earlier.
                                orden.precio = calculate.convertCurrency(orden.precio);
                                orden.totalAmount = calculate.convertCurrency(orden.totalAmount);
                                orden.lastPrice = calculate.convertCurrency(orden.lastPrice);
                                orden.listPrice = orden.precio.ToString();
                                orden.currency = currency;

                                // offer receives the fully priced and converted entry before it is
                                // added to the list.
                                calculate.offer(orden);
                                ordenList.Add(orden);
                                // The stored product record takes raw item values such as the
                                // unconverted listPrice. Department, priority, catalog id and
                                // grouping come from the computed entry.
                                dataBase.UpdateItem(new ordenModel
                                {
                                    itemId = item.itemId,
                                    code = item.code,
                                    name = item.name,
                                    listPrice = item.listPrice,
                                    inStock = item.Existencia,
                                    UMcode = item.UMcode,
                                    notes = item.notes,
                                    tenantId = item.tenantId,
                                    active = item.active,
                                    genCatalogoId = orden.genCatalogoId,
                                    imageDefault = item.FotoProducto,
                                    UrlImage = item.URLImagen,
                                    defaultImageId = orden.defaultImageId,
                                    upcCode = item.upcCode,
                                    brand = item.Brand,
                                    modelo = item.modelo,
                                    baseUmName = item.baseUmName,
                                    allowSale = item.allowSale,
                                    baseItemUMId = item.baseItemUMId ?? 0,
                                    Existencia = item.Existencia,
                                    Reserva = item.Reserva,
                                    baseUmSize = item.baseUmSize,
                                    itemExternalId = item.itemExternalId,
                                    minPrice = item.minPrice,
                                    activeDepartamento = orden.activeDepartamento,
                                    DepartamentoId = orden.DepartamentoId,
                                    Departamento = orden.Departamento,
                                    priority = orden.priority,
                                    allowItemUM = item.allowItemUM,
                                    AmountIva = item.AmountIva,
                                    TariffCode = item.TariffCode,
                                    TaxesCode = item.TaxesCode,
                                    Familia = orden.Familia,
                                    Linea = orden.Linea,
                                    SubLinea = orden.SubLinea,
                                    view_items = item.view_items
                                });
                            }
                        }

                    }
                    // The bulk inserts run only when the payload contained items.
                    dataBase.InsertListNew(genAttlist);
                    dataBase.InsertListNew(comboValues);
                }
            }
            // OrderBy is stable, so entries with equal priority keep the order in which
            // GetOrdenProduct produced them.
            return new ObservableCollection<Orden>(ordenList.OrderBy(i => i.priority));
        }
    }
}
