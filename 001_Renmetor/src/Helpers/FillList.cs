/*
 * Builds the lists of Orden rows that show a customer's catalog by joining local product records
 * with price lists, promotions, the wish list, stock figures, earlier order lines and exclusion
 * lists read through DataAcces. Fill_Orden, FillItemFromRefresh and GetItems each create new rows
 * with the same rules for each product: promotions and prices for the customer's account are used
 * first, and those for the account's category are the fallback. Fill_OrderDetail and
 * GetShoppingCar then overwrite quantity, total and button keys on rows that already exist.
 * GetItems first asks a remote stock service, and if anything in that pass throws, its catch block
 * builds the rows again from locally stored stock. FillItemFromRefresh also turns rows covered by
 * a consumed bonus coupon into bonus rows. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.SecureStorage;
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Xamarin.Forms;

namespace Renmetor.Helpers
{
    public partial class FillList
    {
        /// <summary>
        /// Builds one Orden row for each entry in products, except items that have an
        /// accountExcludeItemXref row for the customer's account under the connected user's tenant.
        /// Prices are rounded to 5 decimals here, while FillItemFromRefresh and GetItems round to
        /// Configuracion.Decimals. Each row starts with quantity and total at 0 and the gray button
        /// keys, and isShowCode is copied onto every row. When products is empty, or every item is
        /// excluded, an empty collection is returned.
        /// </summary>
        public ObservableCollection<Renmetor.ModelView.Orden> Fill_Orden(List<ordenModel> products, clienteModel customer, UserLog userConnected, bool isShowCode)
        {
            ObservableCollection<Renmetor.ModelView.Orden> order = new ObservableCollection<Renmetor.ModelView.Orden>();
            vw_PriceList precio = new vw_PriceList();
            List<vw_itemPromotion> promociones = new List<vw_itemPromotion>();
            CalculateAmount cAmount = new CalculateAmount();
            ValidateList validList = new ValidateList();
            // These flags are declared once and reused for every product. The loop reassigns
            // promotion, isWishList and stocklb on every branch before they are copied into a row,
            // so no value carries over from the previous product. exclude is never reassigned and
            // stays false.
            bool promotion = false, isWishList = false, stocklb = true, exclude = false;
            string icon = string.Empty;

            // The currency comes from secure storage under the key "currency", with null as the
            // default, so rows get null when nothing was stored. FillItemFromRefresh and GetItems
            // take the currency from customer.currency instead.
            string currency = CrossSecureStorage.Current.GetValue("currency", null); //Obtiene la moneda en uso
            // All lookup sets are read once before the loop and then filtered for each product
            // with LINQ. The connection is disposed when this block ends, so every query runs
            // before the method returns.
            using (var db = new DataAcces())
            {
                // Ordering by Priority matters for the FirstOrDefault lookups below, because Where
                // keeps this order and the entry with the lowest Priority value wins. Example: an
                // item with two rows for the account, Priority 1 and Priority 2, gets the Priority
                // 1 price.
                var priceList = db.GetList<vw_PriceList>(a => a.active == true && a.tenantId == customer.tenantId).OrderBy(a => a.Priority).ToList();


                // This reads the active promotions for either the customer's account or its
                // category, excluding the DESCTFAC type code, sorted by prioridadPromo so that the
                // first match has the lowest prioridadPromo.
                var vwPromo = db.GetList<vw_itemPromotion>(a => a.active == true && (a.accountId == customer.accountId || a.accountCategoryId == customer.accountCategoryId) && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                var wishlist = db.GetList<WishList>(a => a.tenantId == customer.tenantId && a.active == true);
                var detail = db.GetList<orderDetail>(a => a.tenantId == customer.tenantId && a.accountId == customer.accountId);
                var excludeProduct = db.GetList<accountExcludeItemXref>(a => a.tenantId == userConnected.tenantId && a.accountId == customer.accountId);
                foreach (var product in products)
                {
                    ImageSource imgPromo = null;
                    // Promotions tied to the customer's own account are tried first. The tenant is
                    // matched against the product's tenantId.
                    promociones = vwPromo.Where(a => 
                                                     a.itemId == product.itemId && 
                                                     a.tenantId == product.tenantId && 
                                                     a.active == true && 
                                                     a.accountId == customer.accountId && 
                                                     a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                    // Category promotions are used only when the item has no account promotion and
                    // the customer has a category. A customer without a category gets an empty
                    // list here.
                    if (promociones.Count == 0 && customer.accountCategoryId != null)
                    {
                         promociones = vwPromo.Where(a => a.tenantId == customer.tenantId
                        && a.itemId == product.itemId && a.accountCategoryId == customer.accountCategoryId
        && a.active == true && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                    }
                    // The promotion flag depends only on whether at least one matched promotion is
                    // current, with startdate and deadline both inclusive. The full promociones
                    // list is still stored on the row below, expired or future entries included.
                    // Example: with one promotion that ended yesterday, bulletPoint and
                    // isPromotion are false but promotions holds that entry.
                    if (promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).ToList().Count > 0)
                    {
                        promotion = true;
                        // The icon comes from the first current promotion, which is the one with
                        // the lowest prioridadPromo because the list is sorted. When that
                        // promotion has no image, imgPromo stays null even if a later current
                        // promotion has one.
                        if (promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).FirstOrDefault().promotionTypeImage != null)
                        {
                            // The stored image is Base64 text. Convert.FromBase64String throws
                            // FormatException on malformed text, and nothing in this method
                            // catches it.
                            byte[] iconBytes = Convert.FromBase64String(promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).FirstOrDefault().promotionTypeImage);
                            // FromStream takes a factory, so every load opens a new MemoryStream
                            // over the same decoded bytes instead of reading one stream that was
                            // already used up.
                            imgPromo = ImageSource.FromStream(() =>
                                         new System.IO.MemoryStream(iconBytes));
                        }
                    }
                    else
                        promotion = false;

                    // The wish list was read for the whole tenant, so the account and item are
                    // matched here. Any active entry makes the row show the "heartRed" key with
                    // isWishList true; otherwise the row shows "heart".
                    if (wishlist.Where(a => a.accountId == customer.accountId && a.active == true && a.itemId == product.itemId).FirstOrDefault() != null)
                    {
                        icon = "heartRed";
                        isWishList = true;
                    }
                    else
                    {
                        icon = "heart";
                        isWishList = false;
                    }
                    // The price for the account is looked up first, then the price for the
                    // customer's category. If neither matches, or the price list is empty, precio
                    // is null and the row falls back to product.listPrice.
                    if (priceList.Count > 0)
                    {
                        precio = priceList.Where(a => a.itemId == product.itemId && a.accountId == customer.accountId).FirstOrDefault();

                        if (precio == null)
                            precio = priceList.Where(a => a.itemId == product.itemId && a.accountCategoryId == customer.accountCategoryId).FirstOrDefault();
                    }
                    else
                        precio = null;

                    // Stock counts as available only when both figures exist and Existencia minus
                    // Reserva is above zero. Example: Existencia 10 and Reserva 10 give 0, so the
                    // item is out of stock; 10 and 3 give 7, so it is in stock. A null in either
                    // field means out of stock.
                    if (product.Existencia == null || product.Reserva == null)
                    {
                        stocklb = false;
                    }
                    else
                        stocklb = ((product.Existencia - product.Reserva) <= 0) ? false : true;

                    // LastOrDefault takes the last matching line in the order GetList returned
                    // them, because no sort is applied. That line fills lastPrice and
                    // lastQuantity, and both are 0 when the customer never ordered the item.
                    var lastDetail = detail.Where(a => a.itemId == product.itemId && a.tenantId == product.tenantId && a.accountId == customer.accountId).LastOrDefault();
                    // A single exclusion row for the item is enough to leave it out. The exclusion
                    // list was already limited to this account and the connected user's tenant.
                    if(excludeProduct.Where(a => a.itemId == product.itemId).FirstOrDefault() == null)
                    {
                        // listPrice (text) and precio (decimal) come from the same source, rounded
                        // to 5 decimals. Example: Precio 12.345678 becomes 12.34568. precioBase
                        // keeps the unrounded product.listPrice even when a price-list entry was
                        // used. outStocklb is always the inverse of inStocklb. Both coupon display
                        // counters start at 0.
                        order.Add(new Orden()
                        {
                            itemId = product.itemId,
                            code = product.code,
                            tenantId = product.tenantId,
                            name = product.name,
                            cantidad = 0,
                            totalAmount = 0,
                            minus = "minusGray",
                            plus = "plusGray",
                            listPrice = precio != null ? Math.Round(Convert.ToDecimal(precio.Precio), 5).ToString() : Math.Round(Convert.ToDecimal(product.listPrice), 5).ToString(),
                            precio = precio != null ? Math.Round(Convert.ToDecimal(precio.Precio), 5) : Math.Round(Convert.ToDecimal(product.listPrice), 5),
                            FotoProducto64 = product.imageDefault,
                            genCatalogoId = product.genCatalogoId,
                            promotions = promociones,
                            bulletPoint = promotion,
                            UMcode = product.UMcode,
                            iconWishList = icon,
                            isWishList = isWishList,
                            DepartamentoId = product.DepartamentoId,
                            Departamento = product.Departamento,
                            notes = product.notes,
                            baseUmName = product.baseUmName,
                            priority = product.priority,
                            precioBase = product.listPrice,
                            allowSale = product.allowSale,
                            Icon_promotion = imgPromo,
                            isPromotion = promotion,
                            defaultImageId = Convert.ToInt32(product.defaultImageId),
                            baseItemUMId = product.baseItemUMId,
                            lastPrice = lastDetail != null ? lastDetail.price : 0,
                            lastQuantity = lastDetail != null ? lastDetail.quantity : 0,
                            brand = product.brand,
                            upcCode = product.upcCode,
                            modelo = product.modelo,
                            currency = currency,
                            activeDepartamento = product.activeDepartamento,
                            existencias = product.inStock,
                            UrlImage = product.UrlImage,
                            inStocklb = stocklb,
                            outStocklb = !stocklb,
                            allowItemUM = product.allowItemUM,
                            exclude = exclude,
                            isShowCode = isShowCode,
                            active = product.active,
                            baseUmSize = product.baseUmSize,
                            AmountIva = product.AmountIva,
                            Familia = product.Familia,
                            Linea = product.Linea,
                            SubLinea = product.SubLinea,
                            itemExternalId = product.itemExternalId,
                            minPrice = product.minPrice,
                            TaxesCode = product.TaxesCode,
                            TariffCode = product.TariffCode,
                            cantidadMostrarCuponBon = 0,
                            cantidadMostrarCuponDesc = 0
                        });
                    }
                }
            }
            // The collection is built here and handed to the caller as it stands.
            return order;
            
        }

        /// <summary>
        /// Updates the rows in allProducts in place and returns that same list instance, so any
        /// view bound to those Orden objects sees the changes. Each row is matched to the first
        /// entry in products with the same itemId and tenantId. Rows without a match are reset to
        /// quantity 0, total 0 and the gray button keys, which clears values set by earlier calls.
        /// </summary>
        public List<Renmetor.ModelView.Orden> Fill_OrderDetail(List<orderDetail> products, List<Orden> allProducts, clienteModel customer, UserLog userConnected, bool isShowCode, DataAcces db)
        {
            ObservableCollection<Renmetor.ModelView.Orden> order = new ObservableCollection<Renmetor.ModelView.Orden>();
            foreach (var product in allProducts)
            {                
                // Only the first detail for an item and tenant counts; later duplicates are
                // ignored.
                var prod = products.Where(a => a.itemId == product.itemId && a.tenantId == product.tenantId).FirstOrDefault();
                product.cantidad = prod != null ? prod.quantity : 0;
                product.totalAmount = prod != null ? prod.totalAmount : 0;
                // The button keys change when a detail row exists, not when its quantity is
                // non-zero. A matched detail with quantity 0 still gets "minus" and "plus".
                product.minus = prod != null ? "minus" : "minusGray";
                product.plus = prod != null ? "plus" : "plusGray";
            }
            return allProducts;
        }

        /// <summary>
        /// Does the same work as Fill_Orden but reads the product list itself: the tenant's active
        /// products, through the caller's DataAcces, which this method does not dispose. Exclusion
        /// is decided by ValidateList.validateExcludeList, prices round to Configuracion.Decimals,
        /// and currency comes from customer.currency. After the rows are built, consumed bonus
        /// coupons are applied to them. The result pairs the rows with a cupones list.
        /// </summary>
        public async Task<InfoItems> FillItemFromRefresh(clienteModel customer, UserLog userConnected, DataAcces db, bool isShowCode)
        {
            ObservableCollection<Renmetor.ModelView.Orden> order = new ObservableCollection<Renmetor.ModelView.Orden>();
            vw_PriceList precio = new vw_PriceList();
            List<vw_itemPromotion> promociones = new List<vw_itemPromotion>();
            CalculateAmount cAmount = new CalculateAmount();
            ValidateList validList = new ValidateList();
            bool promotion = false, isWishList = false, stocklb = true, exclude = false;
            string icon = string.Empty;

            // Only active products of the customer's tenant are loaded here, unlike GetItems,
            // which loads all of the tenant's products.
            var allProducts = db.GetList<ordenModel>(file => file.tenantId == customer.tenantId && file.active == true);
            var priceList = db.GetList<vw_PriceList>(a => a.active == true && a.tenantId == customer.tenantId).OrderBy(a => a.Priority).ToList();
            // This query has the same filter and order as in Fill_Orden: active promotions for the
            // account or its category, DESCTFAC excluded, lowest prioridadPromo first.
            var vwPromo = db.GetList<vw_itemPromotion>(a => a.active == true && (a.accountId == customer.accountId || a.accountCategoryId == customer.accountCategoryId) && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
            var wishlist = db.GetList<WishList>(a => a.tenantId == customer.tenantId && a.active == true);

            foreach (var product in allProducts)
            {
                ImageSource imgPromo = null;
                // The account match comes first here as well, with the tenant taken from the
                // product.
                promociones = vwPromo.Where(a => a.itemId == product.itemId && a.tenantId == product.tenantId
                && a.active == true
                && a.accountId == customer.accountId && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                
                // The category fallback applies only when the account has no promotion for the
                // item and the customer has a category.
                if (promociones.Count == 0 && customer.accountCategoryId != null)
                {
                    promociones = vwPromo.Where(a => a.tenantId == customer.tenantId && a.itemId == product.itemId
                    && a.active == true
                    && a.accountCategoryId == customer.accountCategoryId 
                    && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                }
                // A promotion counts as current when the time now is between startdate and
                // deadline, both inclusive. The row still receives every matched promotion.
                if (promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).ToList().Count > 0)
                {
                    promotion = true;
                    // The icon comes from the current promotion with the lowest prioridadPromo,
                    // and only when it carries image text.
                    if (promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).FirstOrDefault().promotionTypeImage != null)
                    {
                        byte[] iconBytes = Convert.FromBase64String(promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).FirstOrDefault().promotionTypeImage);
                        // A new MemoryStream is created over the decoded bytes each time the image
                        // source opens its stream.
                        imgPromo = ImageSource.FromStream(() =>
                                     new System.IO.MemoryStream(iconBytes));
                    }
                }
                else
                    promotion = false;

                // Any active wish-list entry for this account and item gives the row the
                // "heartRed" key.
                if (wishlist.Where(a => a.accountId == customer.accountId && a.active == true && a.itemId == product.itemId).FirstOrDefault() != null)
                {
                    icon = "heartRed";
                    isWishList = true;
                }
                else
                {
                    icon = "heart";
                    isWishList = false;
                }
                // The price for the account wins over the price for the category, and with no
                // match the row uses product.listPrice.
                if (priceList.Count > 0)
                {
                    precio = priceList.Where(a => a.itemId == product.itemId && a.accountId == customer.accountId).FirstOrDefault();

                    if (precio == null)
                        precio = priceList.Where(a => a.itemId == product.itemId && a.accountCategoryId == customer.accountCategoryId).FirstOrDefault();
                }
                else
                    precio = null;

                // The stock rule is the same as in Fill_Orden: missing figures, or Existencia
                // minus Reserva at or below zero, mean out of stock.
                if (product.Existencia == null || product.Reserva == null)
                {
                    stocklb = false;
                }
                else
                    stocklb = ((product.Existencia - product.Reserva) <= 0) ? false  : true;

                // Items are kept or dropped by ValidateList here, not by querying
                // accountExcludeItemXref directly as Fill_Orden does.
                if (validList.validateExcludeList(product, customer))
                {
                    // The last order line is queried for each kept item through db.Get, instead of
                    // filtering a list loaded in advance.
                    var lastDetail = db.Get<orderDetail>(a => a.itemId == product.itemId && a.tenantId == product.tenantId && a.accountId == customer.accountId);
                    // Prices round to Configuracion.Decimals with Math.Round's default midpoint
                    // rule, which rounds to even. Example: with 2 decimals, 12.345 becomes 12.34
                    // and 12.355 becomes 12.36. existencias takes product.inStock as stored,
                    // without the zeroing that GetItems applies.
                    order.Add(new Orden()
                    {
                        itemId = product.itemId,
                        code = product.code,
                        tenantId = product.tenantId,
                        name = product.name,
                        cantidad = 0,
                        totalAmount = 0,
                        minus = "minusGray",
                        plus = "plusGray",
                        listPrice = precio != null ? Math.Round(Convert.ToDecimal(precio.Precio), Configuracion.Decimals).ToString() : Math.Round(Convert.ToDecimal(product.listPrice), Configuracion.Decimals).ToString(),
                        precio = precio != null ? Math.Round(Convert.ToDecimal(precio.Precio), Configuracion.Decimals) : Math.Round(Convert.ToDecimal(product.listPrice), Configuracion.Decimals),
                        FotoProducto64 = product.imageDefault,
                        genCatalogoId = product.genCatalogoId,
                        promotions = promociones,
                        bulletPoint = promotion,
                        UMcode = product.UMcode,
                        iconWishList = icon,
                        isWishList = isWishList,
                        DepartamentoId = product.DepartamentoId,
                        Departamento = product.Departamento,
                        notes = product.notes,
                        priority = product.priority,
                        baseUmName = product.baseUmName,
                        precioBase = product.listPrice,
                        allowSale = product.allowSale,
                        Icon_promotion = imgPromo,
                        isPromotion = promotion,
                        baseItemUMId = product.baseItemUMId,
                        existencias = product.inStock,
                        defaultImageId = Convert.ToInt32(product.defaultImageId),
                        brand = product.brand,
                        upcCode = product.upcCode,
                        modelo = product.modelo,
                        currency = customer.currency,
                        activeDepartamento = product.activeDepartamento,
                        UrlImage = product.UrlImage,
                        inStocklb = stocklb,
                        outStocklb = !stocklb,
                        allowItemUM = product.allowItemUM,
                        exclude = exclude,
                        lastPrice = lastDetail != null ? lastDetail.price : 0,
                        lastQuantity = lastDetail != null ? lastDetail.quantity : 0,
                        isShowCode = isShowCode,
                        active = product.active,
                        baseUmSize = product.baseUmSize,
                        AmountIva = product.AmountIva,
                        Familia = product.Familia,
                        Linea = product.Linea,
                        SubLinea = product.SubLinea,
                        itemExternalId = product.itemExternalId,
                        minPrice = product.minPrice,
                        TaxesCode = product.TaxesCode,
                        TariffCode = product.TariffCode,
                        cantidadMostrarCuponBon = 0,
                        cantidadMostrarCuponDesc = 0
                    });
                }
            }
            // Nothing is added to cupones before it is returned, so InfoItems.cupones is always
            // empty.
            List<Cupon> cupones = new List<Cupon>();
            // Only active coupons whose isPromoCupon is false are taken into account.
            List<Cupon> modelCupon = db.GetList<Cupon>(a => !(bool)a.isPromoCupon && (bool)a.active);
            if (modelCupon.Any())
            {
                foreach (var cupon in modelCupon)
                {
                    // A coupon affects the rows only when a matching record exists for this
                    // account with the same uniqueCode, active, and with quantityRepeatByAmount
                    // equal to 0. The orderId of that record points to the order in which it was
                    // used.
                    Cupon modelCuponConsume = db.Get<Cupon>(a => a.uniqueCode == cupon.uniqueCode && a.accountId == customer.accountId && (bool)a.active && (int)a.quantityRepeatByAmount == 0);
                    // These are the items the coupon covers, matched by cuponId and the coupon's
                    // tenant.
                    List<CuponDetallePorCupon> modelCuponDetalle = db.GetList<CuponDetallePorCupon>(a => a.cuponId == cupon.cuponId && a.tenantId == cupon.tenantId);
                    if (modelCuponConsume != null)
                    {
                        foreach (var cuponDetalle in modelCuponDetalle)
                        {
                            // This looks for the bonus line that used the coupon: on the coupon's
                            // order, for this item, active, flagged withBonus and carrying the
                            // coupon's uniqueCode.
                            orderDetail orden = db.Get<orderDetail>(a => a.orderHeaderId == modelCuponConsume.orderId && a.itemId == cuponDetalle.itemId && a.active == true && a.uniqueCodeCupon == modelCuponConsume.uniqueCode && a.withBonus == true && a.tenantId == modelCuponConsume.tenantId);
                            if (orden != null)
                            {
                                // The row is matched by itemId alone. Bonus lines for items
                                // without a row, such as excluded items, are skipped.
                                var itemExist = order.FirstOrDefault(x => x.itemId == orden.itemId);
                                if (itemExist != null)
                                {
                                    // The row becomes a bonus display. The bonus quantity moves
                                    // into cantidadMostrarCuponBon, the current price into
                                    // lastPrice, the quantity into lastQuantity, and precio is set
                                    // to 0.0001. Example: a row at 25.00 with cantidad 0 and a
                                    // bonus line of 3 ends with cantidadMostrarCuponBon 3,
                                    // lastPrice 25.00, precio 0.0001, lastQuantity 0 and cantidad
                                    // 0, so the last-order values set earlier are replaced.
                                    itemExist.cantidadMostrarCuponBon = (int)orden.quantity;
                                    itemExist.lastPrice = itemExist.precio;
                                    itemExist.precio = (decimal)0.0001;
                                    itemExist.lastQuantity = itemExist.cantidad;
                                    itemExist.cantidad = 0;
                                    itemExist.totalAmount = 0;
                                }  
                            }
                        }
                    }
                }
            }
            // The rows, including the coupon changes, are returned together with the cupones list.
            InfoItems infoItem = new InfoItems
            {
                orden = order,
                cupones = cupones
            };
            return infoItem;
        }

        /// <summary>
        /// Copies quantities from the saved shopping cart into rows that already exist, matched by
        /// the customer's account and the item. totalAmount is recomputed from the row's current
        /// precio, not from a price stored with the cart. Example: 3 units at 12.50 give 37.50.
        /// Rows without a cart entry are left as they are, not reset.
        /// </summary>
        public void GetShoppingCar(ObservableCollection<Orden> products, DataAcces db, Cliente customer)
        {
            foreach (var item in products)
            {
                // The cart is queried once for each row, so the number of database calls grows
                // with the number of rows.
                var itemExit = db.Get<ShoppingCar>(a => a.accountId == customer.accountId && a.itemId == item.itemId);
                if (itemExit != null)
                {
                    item.cantidad = itemExit.cantidad;
                    item.plus = "plus";
                    item.minus = "minus";
                    // Because the row's current price is used, a row that FillItemFromRefresh set
                    // to 0.0001 yields a total of 0.0001 per unit here.
                    item.totalAmount = itemExit.cantidad * item.precio;
                }
            }
        }

        /// <summary>
        /// Builds the full catalog for the customer's tenant. A remote call first supplies current
        /// stock, and each product that the response lists is written back through db.Update and
        /// db.StockItem. If anything inside the outer try throws, the catch block builds the rows
        /// again from local stock alone. Prices round to Configuracion.Decimals, and currency comes
        /// from customer.currency.
        /// </summary>
        public async Task<ObservableCollection<Orden>> GetItems(clienteModel customer, UserLog userConnected, bool isShowCode, decimal iva)
        {
            ObservableCollection<Renmetor.ModelView.Orden> order = new ObservableCollection<Renmetor.ModelView.Orden>();
            vw_PriceList precio = new vw_PriceList();
            List<vw_itemPromotion> promociones = new List<vw_itemPromotion>();
            CalculateAmount cAmount = new CalculateAmount();
            ValidateList validList = new ValidateList();
            bool promotion = false, isWishList = false, stocklb = true, exclude = false;
            string icon = string.Empty;
            try
            {
                // The stock request goes to the ecommerce base URL with the connected user's
                // tenantId and pitemId=0.
                var uri = $"{Services.AllUrls.GetUrlEcommerce()}/api/Itemstrackings/ExistenceItemRenmetor?pTenantId={userConnected.tenantId}&pitemId=0";
                HttpResponseMessage response;
                string content;
                // The client is disposed as soon as the body has been read into content, so
                // nothing from the response is read after this block.
                using (HttpClient client = new HttpClient())
                {
                    // A request slower than 30 seconds makes HttpClient throw
                    // TaskCanceledException, which sends control to the outer catch and its
                    // local-stock path.
                    client.Timeout = TimeSpan.FromSeconds(30);
                    var uriEx = new Uri(uri);
                    response = await client.GetAsync(uriEx);
                    content = response.Content.ReadAsStringAsync().Result;
                }

                List<ItemExistence> items = null;
                // With a non-success status, items stays null. The stock lookup further down then
                // throws inside its own try, so every row is marked out of stock instead of using
                // the catch path.
                if (response.IsSuccessStatusCode)
                {
                    items = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ItemExistence>>(content);
                }
                using (var db = new DataAcces())
                {
                    var priceList = db.GetList<vw_PriceList>(a => a.active == true && a.tenantId == customer.tenantId).OrderBy(a => a.Priority).ToList();
                    // Unlike the other methods, this query does not filter on active. The per-item
                    // filters below add the active condition.
                    var vwPromo = db.GetList<vw_itemPromotion>(a => (a.accountId == customer.accountId || a.accountCategoryId == customer.accountCategoryId) && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                    var wishlist = db.GetList<WishList>(a => a.tenantId == customer.tenantId && a.active == true);
                    // Earlier order lines are read for the account in every tenant; the tenant is
                    // matched for each row below.
                    var detail = db.GetList<orderDetail>(a => a.accountId == customer.accountId);
                    var existencias = items;
                    // All of the tenant's products are loaded, inactive ones included, and every
                    // one of them gets a row because no exclusion check is applied in this method.
                    var stockSAP = db.GetList<ordenModel>(a => a.tenantId == customer.tenantId);
                    
                    foreach (var product in stockSAP)
                    {
                        ImageSource imgPromo = null;
                        // Account promotions are matched against the connected user's tenant here,
                        // not the product's tenant.
                        promociones = vwPromo.Where(a => a.itemId == product.itemId && a.tenantId == userConnected.tenantId
                        && a.accountId == customer.accountId 
                        && a.active == true && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                        if (promociones.Count == 0 && customer.accountCategoryId != null)
                        {
                            // The category fallback here matches only item, category, active and
                            // type code, with no tenant condition.
                            promociones = vwPromo.Where(a => a.itemId == product.itemId
                            && a.accountCategoryId == customer.accountCategoryId && 
                               a.active == true && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                        }
                        // The promotion flag is set only when a matched promotion is current now,
                        // bounds inclusive.
                        if (promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).ToList().Count > 0)
                        {
                            promotion = true;
                            // The icon comes from the current promotion with the lowest
                            // prioridadPromo, if it has image text.
                            if (promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).FirstOrDefault().promotionTypeImage != null)
                            {
                                byte[] iconBytes = Convert.FromBase64String(promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).FirstOrDefault().promotionTypeImage);
                                imgPromo = ImageSource.FromStream(() =>
                                             new System.IO.MemoryStream(iconBytes));
                            }
                        }
                        else
                            promotion = false;

                        // Any active wish-list entry for this account and item marks the row as a
                        // wish-list item.
                        if (wishlist.Where(a => a.accountId == customer.accountId && a.active == true && a.itemId == product.itemId).FirstOrDefault() != null)
                        {
                            icon = "heartRed";
                            isWishList = true;
                        }
                        else
                        {
                            icon = "heart";
                            isWishList = false;
                        }
                        // The price for the account wins over the price for the category; with no
                        // match, product.listPrice is used.
                        if (priceList.Count > 0)
                        {
                            precio = priceList.Where(a => a.itemId == product.itemId && a.accountId == customer.accountId).FirstOrDefault();

                            if (precio == null)
                            {
                                precio = priceList.Where(a => a.itemId == product.itemId && a.accountCategoryId == customer.accountCategoryId).FirstOrDefault();
                            }
                        }
                        else
                           precio = null;

                        try
                        {
                            // When the remote data lists the item, the product is written back
                            // with db.Update, then StockItem receives the remote inStock value,
                            // and availability follows that remote value. Example: inStock 0 means
                            // out of stock and 5 means in stock. An item missing from the response
                            // is out of stock.
                            var stock = existencias.Where(a => a.ItemId == product.itemId).FirstOrDefault();
                            if (stock != null)
                            {
                                db.Update(product);
                                db.StockItem(product.itemId, stock.inStock);
                                stocklb = (stock.inStock <= 0) ? false : true;
                            }
                            else
                              stocklb = false;
                        }
                        catch (Exception ex)
                        {
                            // A failure in the lookup or in either write marks only this row as
                            // out of stock, and the loop goes on with the next product.
                            stocklb = false;
                        }
                        // The last order line is taken in the order GetList returned them, after
                        // filtering for tenant, account and item.
                        var lastDetail = detail.Where(a => a.itemId == product.itemId && a.tenantId == product.tenantId && a.accountId == customer.accountId).LastOrDefault();
                        // existencias comes from the local product's inStock and is forced to 0
                        // when stocklb is false. Prices round to Configuracion.Decimals, and rows
                        // start with quantity 0 and the gray keys.
                        order.Add(new Orden()
                        {
                            itemId = product.itemId,
                            code = product.code,
                            tenantId = product.tenantId,
                            name = product.name,
                            cantidad = 0,
                            totalAmount = 0,
                            minus = "minusGray",
                            plus = "plusGray",
                            listPrice = precio != null ? Math.Round(Convert.ToDecimal(precio.Precio), Configuracion.Decimals).ToString() : Math.Round(Convert.ToDecimal(product.listPrice), Configuracion.Decimals).ToString(),
                            precio = precio != null ? Math.Round(Convert.ToDecimal(precio.Precio), Configuracion.Decimals) : Math.Round(Convert.ToDecimal(product.listPrice), Configuracion.Decimals),
                            FotoProducto64 = product.imageDefault,
                            genCatalogoId = product.genCatalogoId,
                            promotions = promociones,
                            bulletPoint = promotion,
                            UMcode = product.UMcode,
                            iconWishList = icon,
                            isWishList = isWishList,
                            DepartamentoId = product.DepartamentoId,
                            Departamento = product.Departamento,
                            notes = product.notes,
                            priority = product.priority,
                            baseUmName = product.baseUmName,
                            precioBase = product.listPrice,
                            allowSale = product.allowSale,
                            Icon_promotion = imgPromo,
                            isPromotion = promotion,
                            defaultImageId = Convert.ToInt32(product.defaultImageId),
                            baseItemUMId = product.baseItemUMId,
                            brand = product.brand,
                            upcCode = product.upcCode,
                            modelo = product.modelo,
                            currency = customer.currency,
                            activeDepartamento = product.activeDepartamento,
                            existencias = stocklb ? product.inStock : 0,
                            UrlImage = product.UrlImage,
                            inStocklb = stocklb,
                            outStocklb = !stocklb,
                            allowItemUM = product.allowItemUM,
                            exclude = exclude,
                            lastPrice = lastDetail != null ? lastDetail.price : 0,
                            lastQuantity = lastDetail != null ? lastDetail.quantity : 0,
                            isShowCode = isShowCode,
                            active = product.active,
                            baseUmSize = product.baseUmSize,
                            AmountIva = product.AmountIva,
                            Familia = product.Familia,
                            Linea = product.Linea,
                            SubLinea = product.SubLinea,
                            itemExternalId = product.itemExternalId,
                            minPrice = product.minPrice,
                            TaxesCode = product.TaxesCode,
                            TariffCode = product.TariffCode,
                            cantidadMostrarCuponBon = 0,
                            cantidadMostrarCuponDesc = 0
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // This path opens a new connection and applies the same promotion, wish-list and
                // price rules, but stock comes only from local records and nothing is written
                // back.
                using (var db = new DataAcces())
                {
                    var priceList = db.GetList<vw_PriceList>(a => a.active == true && a.tenantId == customer.tenantId).OrderBy(a => a.Priority).ToList();
                    // As in the remote path, this promotion query does not filter on active; the
                    // per-item filters add it.
                    var vwPromo = db.GetList<vw_itemPromotion>(a => (a.accountId == customer.accountId || a.accountCategoryId == customer.accountCategoryId) && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                    var wishlist = db.GetList<WishList>(a => a.tenantId == customer.tenantId && a.active == true);
                    var detail = db.GetList<orderDetail>(a => a.accountId == customer.accountId);
                    var stockSAP = db.GetList<ordenModel>(a => a.tenantId == customer.tenantId);

                    foreach (var product in stockSAP)
                    {
                        ImageSource imgPromo = null;
                        // The account promotions use the connected user's tenant, the same as the
                        // remote path.
                        promociones = vwPromo.Where(a => a.itemId == product.itemId && a.tenantId == userConnected.tenantId
                        && a.accountId == customer.accountId 
                        && a.active == true && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                        if (promociones.Count == 0 && customer.accountCategoryId != null)
                        {
                            // The category fallback again has no tenant condition.
                            promociones = vwPromo.Where(a => a.itemId == product.itemId
                            && a.accountCategoryId == customer.accountCategoryId && 
                               a.active == true && a.promotionTypeUniqueCode != "DESCTFAC").OrderBy(a => a.prioridadPromo).ToList();
                        }
                        // A promotion must be current for the flag and the icon, with both bounds
                        // inclusive.
                        if (promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).ToList().Count > 0)
                        {
                            promotion = true;
                            if (promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).FirstOrDefault().promotionTypeImage != null)
                            {
                                byte[] iconBytes = Convert.FromBase64String(promociones.Where(a => DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).FirstOrDefault().promotionTypeImage);
                                imgPromo = ImageSource.FromStream(() =>
                                             new System.IO.MemoryStream(iconBytes));
                            }
                        }
                        else
                            promotion = false;

                        // The wish-list check is the same as in the other methods.
                        if (wishlist.Where(a => a.accountId == customer.accountId && a.active == true && a.itemId == product.itemId).FirstOrDefault() != null)
                        {
                            icon = "heartRed";
                            isWishList = true;
                        }
                        else
                        {
                            icon = "heart";
                            isWishList = false;
                        }
                        // The price for the account comes first, then the price for the category,
                        // then product.listPrice.
                        if (priceList.Count > 0)
                        {
                            precio = priceList.Where(a => a.itemId == product.itemId && a.accountId == customer.accountId).FirstOrDefault();

                            if (precio == null)
                            {
                                precio = priceList.Where(a => a.itemId == product.itemId && a.accountCategoryId == customer.accountCategoryId).FirstOrDefault();
                            }
                        }
                        else
                            precio = null;

                        // Availability here comes from the stored inStock converted with
                        // Convert.ToInt32. A null value converts to 0 and counts as out of stock,
                        // and any value at or below 0 is out of stock.
                        stocklb = Convert.ToInt32(product.inStock) <= 0 ? false : true ;

                        // The last order line for the item fills lastPrice and lastQuantity, with
                        // 0 when there is none.
                        var lastDetail = detail.Where(a => a.itemId == product.itemId && a.tenantId == product.tenantId && a.accountId == customer.accountId).LastOrDefault();
                        // Unlike the remote path, existencias keeps product.inStock even when the
                        // row is out of stock.
                        order.Add(new Orden()
                        {
                            itemId = product.itemId,
                            code = product.code,
                            tenantId = product.tenantId,
                            name = product.name,
                            cantidad = 0,
                            totalAmount = 0,
                            minus = "minusGray",
                            plus = "plusGray",
                            listPrice = precio != null ? Math.Round(Convert.ToDecimal(precio.Precio), Configuracion.Decimals).ToString() : Math.Round(Convert.ToDecimal(product.listPrice), Configuracion.Decimals).ToString(),
                            precio = precio != null ? Math.Round(Convert.ToDecimal(precio.Precio), Configuracion.Decimals) : Math.Round(Convert.ToDecimal(product.listPrice), Configuracion.Decimals),
                            FotoProducto64 = product.imageDefault,
                            genCatalogoId = product.genCatalogoId,
                            promotions = promociones,
                            bulletPoint = promotion,
                            UMcode = product.UMcode,
                            iconWishList = icon,
                            isWishList = isWishList,
                            DepartamentoId = product.DepartamentoId,
                            Departamento = product.Departamento,
                            notes = product.notes,
                            priority = product.priority,
                            baseUmName = product.baseUmName,
                            precioBase = product.listPrice,
                            allowSale = product.allowSale,
                            Icon_promotion = imgPromo,
                            isPromotion = promotion,
                            defaultImageId = Convert.ToInt32(product.defaultImageId),
                            baseItemUMId = product.baseItemUMId,
                            brand = product.brand,
                            upcCode = product.upcCode,
                            modelo = product.modelo,
                            currency = customer.currency,
                            activeDepartamento = product.activeDepartamento,
                            existencias = product.inStock,
                            UrlImage = product.UrlImage,
                            inStocklb = stocklb,
                            outStocklb = !stocklb,
                            allowItemUM = product.allowItemUM,
                            exclude = exclude,
                            lastPrice = lastDetail != null ? lastDetail.price : 0,
                            lastQuantity = lastDetail != null ? lastDetail.quantity : 0,
                            isShowCode = isShowCode,
                            active = product.active,
                            baseUmSize = product.baseUmSize,
                            AmountIva = product.AmountIva,
                            Familia = product.Familia,
                            Linea = product.Linea,
                            SubLinea = product.SubLinea,
                            itemExternalId = product.itemExternalId,
                            minPrice = product.minPrice,
                            TaxesCode = product.TaxesCode,
                            TariffCode = product.TariffCode,
                            cantidadMostrarCuponBon = 0,
                            cantidadMostrarCuponDesc = 0
                        });
                    }
                }
            }
            // The rows come back from whichever path completed, with every quantity at 0 until
            // Fill_OrderDetail or GetShoppingCar fills them in.
            return order;
        }

    }
}
