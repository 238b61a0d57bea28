/*
 * Builds the product list for a customer's item search, and decides yes/no promotion flags for
 * single order lines. getSearchListItem reads price lists, promotions and account and category
 * exclusion rows through DataAcces, and turns the current promotions that survive the filters into
 * Orden rows marked as promotions. It then appends each catalogue item whose UPC was not already
 * offered, sorts everything by priority, and packs it with FillListFilter lists into an InfoItems.
 * The other five methods filter active, dated, non-DESCTFAC promotions for the customer. They then
 * decide from requiredOptionalatAccountLevel, using getPrices rows when a catalogue row is passed
 * and the category promotions for the line's product otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;

namespace Renmetor.Helpers
{
    /// <summary>
    /// Only static methods and no fields, so every call works from the DataAcces, customer and user
    /// objects passed in.
    /// </summary>
    public class FillList
    {
        /// <summary>
        /// isShowCode is not read here; it is copied unchanged into the returned InfoItems.
        /// </summary>
        public static async Task<InfoItems> getSearchListItem(DataAcces db, clienteModel customer,
            UserLog userConnected, bool isShowCode)
        {
            // Collects promotion rows first and catalogue rows second; it is re-sorted by priority
            // before being returned.
            var listitems = new ObservableCollection<Orden>();
            // One CalculateAmount instance is shared by every SetPrecio call below, for promotion
            // and catalogue rows alike.
            var itemsByUm = new CalculateAmount();

            //cargar listado de lista de precios
            var allPriceList = db.ObtenerListPriceList().OrderBy(po => po.Priority).Where(po =>
                po.active == true && po.tenantId == customer.tenantId);

            //Promocion por productos
            var itemsPromotions = db.ObtenerItemPromocionesTemp().Where(po =>
                po.active == true &&
                (po.accountId == customer.accountId || po.accountCategoryId == customer.accountCategoryId)).ToList();
            // Category exclusion rows for the whole tenant, for every category; later filters
            // narrow them to the customer's accountCategoryId.
            var itemsAccountCategory =
                db.ObtenerExcludeItemsAccountCategory().Where(eia => eia.tenantId == userConnected.tenantId);
            // lista de articulo de exclusion de cuenta
            var itemsExcludeByAccount = db.ObtenerExcludeItemsAccount()
                .Where(xr => xr.tenantId == userConnected.tenantId && xr.accountId == customer.accountId);
            //productos ligados a la lista de precio del client o a la categoria de la cuenta
            var itemForprice =
                allPriceList.Where(apl => apl.accountId == customer.accountId)
                    .Union(allPriceList.Where(apl =>
                        apl.accountCategoryId == customer.accountCategoryId && apl.accountCategoryId != null));
            //promociones ligadas a la cuenta o a la categoria de cuenta del cliente
            var promotionItemByCustomer = itemsPromotions.Where(po =>
                po.tenantId == userConnected.tenantId && po.active == true &&
                po.accountId == customer.accountId &&
                po.promotionTypeUniqueCode != "DESCTFAC" && DateTime.Now >= po.startdate &&
                DateTime.Now <= po.deadline).OrderBy(po => po.prioridadPromo);

            // Holds promotions for the customer's category, within the customer's tenant, current
            // by date and not DESCTFAC, ordered by prioridadPromo. A row whose startdate or
            // deadline fails the comparison is left out.
            var promotionItemByCustomerCat = itemsPromotions.Where(po =>
                po.tenantId == customer.tenantId && po.accountCategoryId != null &&
                (po.accountCategoryId == customer.accountCategoryId) && po.active == true &&
                DateTime.Now >= po.startdate &&
                DateTime.Now <= po.deadline && po.promotionTypeUniqueCode != "DESCTFAC")
                .OrderBy(po => po.prioridadPromo);

            // Each query is turned into an array once, or reused when it already is one. The many
            // Any and Where passes below then walk a fixed snapshot instead of running the
            // deferred query again.
            var itemsAccountCategoryd = itemsAccountCategory as AccountExcludeItemAccountCategoryXref[] ??
                                        itemsAccountCategory.ToArray();
            var promotionItemByCustomerd = promotionItemByCustomer as vw_itemPromotion[] ?? promotionItemByCustomer.ToArray();
            var promotionItemByCustomerCatd = promotionItemByCustomerCat as vw_itemPromotion[] ?? promotionItemByCustomerCat.ToArray();
            var itemsExcludeByAccountd = itemsExcludeByAccount as accountExcludeItemXref[] ?? itemsExcludeByAccount.ToArray();
            var itemForpriced = itemForprice as vw_PriceList[] ?? itemForprice.ToArray();

            //promocion exclusion por articulos y segun categoria
            var promItemExceptCat =
                promotionItemByCustomerd.Where(pr => pr.promotionTypeUniqueCode == "PROMART" && itemsAccountCategoryd.Any(ias =>
                                                          ias.genCatalogoId == pr.genCatalogoId &&
                                                          ias.accountCategoryId == customer.accountCategoryId)).
                Union(promotionItemByCustomerCatd.Where(pr1 => pr1.promotionTypeUniqueCode == "PROMART" && itemsAccountCategoryd.Any(ias =>
                                                                    ias.genCatalogoId == pr1.genCatalogoId &&
                                                                    ias.accountCategoryId == customer.accountCategoryId))).ToList();

            // UPCs of every product added as a promotion; the catalogue loop skips these so that
            // no product appears twice.
            var productosOfertados = new List<string>();

            //Debemos elimnar los item asociados a exclusion por cuenta
            // poner en lista los productos que se encuentran ofertados
            List<vw_itemPromotion> negative = promotionItemByCustomerCatd.ToList();
            // negative starts as the union of category and account promotions, in that order, and
            // may hold the same product from both sources.
            negative.AddRange(promotionItemByCustomerd);

            // Walks each account exclusion row. When a promotion for the same product is found,
            // only the first match in negative is considered.
            for (int a = 0; a < itemsExcludeByAccountd.Count(); a++)
            {
                var a1 = a;
                var item = negative.Where(n => n.genCatalogoId == itemsExcludeByAccountd[a1].genCatalogoId)
                    .ToList();
                // The first matching promotion is removed when its prioridadPromo is less than or
                // equal to the ePriority of the first exclusion row for that product. Example:
                // promotion priority 3 against ePriority 5 is removed, while priority 7 is kept.
                // Only one promotion is removed per exclusion row, so a second promotion for the
                // same product can remain.
                if (item.Count > 0 && item[0].prioridadPromo <=
                    itemsExcludeByAccountd.Where(xr => xr.genCatalogoId == item[0].genCatalogoId)
                        .ToList()[0].ePriority)
                    negative.Remove(item[0]);
            }

            //ordenar los producto en promocion por prioridad
            var itemPromotion = negative.ToList()
                .Union(promItemExceptCat);
            // Union can bring back a PROMART promotion removed by the loop above when the
            // customer's category has an exclusion row for that product. This filter then drops
            // any promotion whose product has an active category exclusion row, and orders the
            // rest by prioridadPromo.
            itemPromotion = itemPromotion.Where(ip =>
                    !itemsAccountCategory.Any(ia =>
                        ia.genCatalogoId == ip.genCatalogoId && ia.active == true &&
                        ia.accountCategoryId == customer.accountCategoryId))
                .OrderBy(ip => ip.prioridadPromo);

            //cargar los item que no se encuentran ligado a una promcion y reciben precio sugerido
            var itemListView =
                db.vw_itemByTenant(priceListId: customer.accountCategory.suggPriceListId).ToList()
                    .OrderBy(e => e.name);

            //cargar el articulo que se puede vender en fracción
            var itemUM = db.GetAllItemUMinDB().Where(u => u.umsize == 1 && u.active == true).ToList();
            // Keeps only promotions of the connected user's tenant; the category promotions were
            // filtered by the customer's tenant instead.
            itemPromotion =
                ((itemPromotion as vw_itemPromotion[]) ?? itemPromotion.ToArray()).Where(p => p.tenantId == userConnected.tenantId);
            // Each surviving promotion becomes one Orden flagged IsPomotion, with its promotion
            // priority kept as the sort key.
            foreach (var itemPromotionn in itemPromotion)
            {
                // Missing nullable values get defaults: 0 for the catalogue ids, false for active
                // and delete, 1 for decimaldigits and 0 for qty_requerida. isFractionated is true
                // when an active size-1 unit row exists for the product.
                var itemadd = new Orden
                {
                    idItem = itemPromotionn.genCatalogoId,
                    catUnidadNegocioId = itemPromotionn.catUnidadNegocioId ?? 0,
                    catMarcaId = itemPromotionn.catMarcaId ?? 0,
                    catCategoriaId = itemPromotionn.catCategoriaId ?? 0,
                    active = itemPromotionn.active ?? false,
                    upc = itemPromotionn.upc,
                    delete = itemPromotionn.delete ?? false,
                    decimaldigits = itemPromotionn.decimaldigits ?? 1,
                    itemNumber = itemPromotionn.itemNumberCat,
                    name = itemPromotionn.name,
                    priority = itemPromotionn.prioridadPromo,
                    IsPomotion = true,
                    isFractionated = itemUM.Any(fr => fr.itemId == itemPromotionn.genCatalogoId),
                    normalStockCount = AllExtensions.GetQTYPesableException(db, (int) itemPromotionn.genCatalogoId),
                    promotionInQty = itemPromotionn.QtyPN,
                    qty_requerida = itemPromotionn.QtyRec == null ? 0 : (int) itemPromotionn.QtyRec
                };
                // The suggested price is read from the database per product, so a list of n
                // promotions makes n separate lookups here.
                var priceSugg = db.ObtenerPrecioItem(itemPromotionn.genCatalogoId, customer);
                itemadd.umName = itemPromotionn.UM;
                itemadd.UM = itemPromotionn.UM;

                // The base price is set first with SetPrecio and awaited, and only then is
                // SetPromoPrecio applied to the same Orden.
                itemadd.pricesug = priceSugg;
                await AllExtensions.SetPrecio(itemadd, customer, itemsByUm, userConnected);
                AllExtensions.SetPromoPrecio(itemadd, db);
                // The UPC is recorded here, so the catalogue loop matches already-offered products
                // by UPC rather than by catalogue id.
                productosOfertados.Add(itemPromotionn.upc);
                listitems.Add(itemadd);
            }

            // Catalogue rows take sequential priorities from 10 in name order. Example: three
            // unoffered items named A, B and C get 10, 11 and 12.
            var prioridad = 10;
            foreach (var p in itemListView)
            {
                // Products already listed as a promotion are skipped, and a skipped product does
                // not consume a priority number.
                if (productosOfertados.Contains(p.upc))
                    continue;

                // Unlike promotion rows, catalogue rows get no SetPromoPrecio call and leave
                // IsPomotion, promotionInQty and qty_requerida at their defaults.
                var priceSugg = db.ObtenerPrecioItem(p.genCatalogoId, customer);
                var itemadd = new Orden
                {
                    idItem = p.genCatalogoId,
                    catUnidadNegocioId = p.catUnidadNegocioId ?? 0,
                    catMarcaId = p.catMarcaId ?? 0,
                    catCategoriaId = p.catCategoriaId ?? 0,
                    active = p.active ?? false,
                    upc = p.upc,
                    delete = p.delete ?? false,
                    decimaldigits = p.decimaldigits ?? 1,
                    itemNumber = p.itemNumberCat,
                    name = p.name,
                    priority = prioridad,
                    isFractionated = itemUM.Any(fr => fr.itemId == p.genCatalogoId),
                    UM = p.UM,
                    umName = p.UM,
                    pricesug = priceSugg
                };

                // Incremented before SetPrecio is awaited, so each added row has a distinct number
                // whatever SetPrecio does.
                prioridad++;
                await AllExtensions.SetPrecio(itemadd, customer, itemsByUm, userConnected);

                listitems.Add(itemadd);
            }

            // OrderBy is stable, so rows with equal priority keep insertion order. Example: a
            // promotion with prioridadPromo 10 stays ahead of the first catalogue item, which also
            // has 10.
            listitems = new ObservableCollection<Orden>(listitems.OrderBy(i => i.priority));
            // The filter object is built from the connected user's tenant and the customer's
            // account and category. Its category, brand and business-unit lists and its heading
            // are read once and returned together with the object itself.
            var fillListFilter = new FillListFilter(db, userConnected.tenantId, customer.accountId,
                customer.accountCategoryId);
            var listCategoria = fillListFilter.getCategories();

            var list = fillListFilter.getBrands();
            var listUnidadNegocio = fillListFilter.getBusinessUnit();
            var encabezadoSeleccione = fillListFilter.getTitleStored().encabezado;
            // Only active PRODUCT custom fields of type INTTYPE for the user's tenant are
            // searched.
            var customFields = db.GetAllCustomField().Where(cf => cf.tenantId == userConnected.tenantId &&
                cf.TableName.Equals("PRODUCT") && cf.keyCodeType.Equals("INTTYPE") && cf.active);

            // nameCustomfieldSort changes only when a field name equals its current value, and the
            // loop stops at the first such match.
            var nameCustomfieldSort = "";
            foreach (var customField in customFields)
            {
                if (customField.FielName.Equals(nameCustomfieldSort))
                {
                    nameCustomfieldSort = customField.FielName;
                    break;
                }
            }

            // The result lists are snapshots: the sorted Orden rows, the active price lists for
            // the customer's tenant, and the catalogue rows. The units available to the account
            // are fetched here.
            return new InfoItems
            {
                itemByAccountByUm = listitems.ToList(),
                quitarTodosFiltroVendedor = fillListFilter.quitarTodosFiltroVendedor,
                listCategoria = listCategoria,
                listUnidadNegocio = listUnidadNegocio,
                list = list,
                encabezadoSeleccione = encabezadoSeleccione,
                listPriceList = allPriceList.ToList(),
                fillListFilter = fillListFilter,
                isShowCode = isShowCode,
                nameCustomfieldSort = nameCustomfieldSort,
                vw_item_ByTenant = itemListView.ToList(),
                AllItemUM = db.AvailableUMByAccount(customer.accountId)
            };
        }

        //Articulos en promocion
        public static async Task<bool> getRequiereOptCat(Orden i, DataAcces db, clienteModel customer,
            UserLog userConnected,
            vw_itemByTenant item = null)
        {
            // Here a null startdate or deadline counts as open-ended. These rows must match both
            // the user's tenant and the customer's account.
            var itemsPromotions = db.ObtenerItemPromocionesTemp().Where(po =>
                po.tenantId == userConnected.tenantId && po.active == true &&
                po.accountId == customer.accountId &&
                po.promotionTypeUniqueCode != "DESCTFAC" && (po.startdate == null || DateTime.Now >= po.startdate) &&
                (po.deadline == null || DateTime.Now <= po.deadline));

            // Narrows the account promotions above to those also tied to the customer's category,
            // so a row must match both the account and the category.
            var promotionItemByCustomerCat = itemsPromotions.Where(po =>
                po.tenantId == customer.tenantId && po.accountCategoryId != null &&
                po.accountCategoryId == customer.accountCategoryId && po.active == true && (po.startdate == null ||
                                                                                            DateTime.Now >=
                                                                                            po.startdate) &&
                (po.deadline == null || DateTime.Now <= po.deadline) && po.promotionTypeUniqueCode != "DESCTFAC");

            // Deferred query of those promotions for this order line's product (i.idItem); it is
            // run again at each ToList below.
            var item2 = promotionItemByCustomerCat.Where(pr => pr.genCatalogoId == i.idItem);

            // With a catalogue row, the answer comes from getPrices rows matched on
            // customer.customerId. Without one, it comes from the category promotions for the
            // line's product.
            if (item != null)
            {
                //Obtenido de catalogo
                var For_get_List_Promotions0 = db.getPrices().Where(e =>
                                                   e.tenantId == userConnected.tenantId &&
                                                   e.usePromotion != null && e.active == true &&
                                                   e.accountId == customer.customerId &&
                                                   e.promotionTypeUniqueCode != "DESCTFAC" &&
                                                   (e.startdate == null || DateTime.Now >= e.startdate) &&
                                                   (e.deadline == null || DateTime.Now <= e.deadline))
                    .OrderBy(e2 => e2.prioridadPromo);

                // Rows whose flag is true or null and that carry a priority, kept in ascending
                // prioridadPromo order.
                var For_get_real_Raw_Item_Categoria_Optionall_item = from f1 in For_get_List_Promotions0
                    where f1.requiredOptionalatAccountLevel != false && f1.prioridadPromo != null
                    select f1;

                var For_get_real_Raw_Item_Categoria_Optionall_item1 = from f1 in For_get_List_Promotions0
                    where f1.requiredOptionalatAccountLevel == null && f1.prioridadPromo != null
                    select f1;
                // Materialized once here so the checks below read a fixed list; the first element
                // is the highest-priority row.
                For_get_real_Raw_Item_Categoria_Optionall_item =
                    For_get_real_Raw_Item_Categoria_Optionall_item.Union(For_get_real_Raw_Item_Categoria_Optionall_item1)
                        .ToList();

                // Ends here only when the line has a priority equal to the top row's priority. A
                // line priority below or above it falls through to the checks below.
                if (i.priority != null && For_get_real_Raw_Item_Categoria_Optionall_item.ToList().Count > 0 &&
                    For_get_real_Raw_Item_Categoria_Optionall_item.ToList()[0].prioridadPromo == i.priority)
                    return For_get_real_Raw_Item_Categoria_Optionall_item.ToList()[0].requiredOptionalatAccountLevel ==
                           false;
                //Si tiene promocion listado de promociones
                var For_get_List_Promotions = db.getPrices().Where(e1 =>
                    e1.tenantId == userConnected.tenantId &&
                    e1.usePromotion != null && e1.active == true &&
                    e1.accountId == customer.customerId &&
                    e1.promotionTypeUniqueCode != "DESCTFAC" &&
                    (e1.startdate == null || DateTime.Now >= e1.startdate) &&
                    (e1.deadline == null || DateTime.Now <= e1.deadline)).OrderBy(e2 => e2.prioridadPromo);

                // Any current promotion row for the catalogue item's genCatalogoId decides the
                // result at once, before the type-based checks.
                var For_get_real_Raw_Item = from f1 in For_get_List_Promotions
                    where f1.genCatalogoId == item.genCatalogoId
                    select f1;
                if (For_get_real_Raw_Item.Count() > 0)
                    return false;

                // The PRECIOSOUGESTCAT check runs before the CATARTITEM one, so when both types
                // exist the first PRECIOSOUGESTCAT row in priority order decides.
                var For_get_real_Raw_Item_Precio_Normal = from f1 in For_get_List_Promotions.ToList()
                    where f1.itemTypeUniqueCode == "PRECIOSOUGESTCAT"
                    select f1;
                // These type-based checks apply only to lines without a priority; a prioritized
                // line that reached here gets the final default.
                if (i.priority == null && For_get_real_Raw_Item_Precio_Normal.Count() > 0)
                    return For_get_real_Raw_Item_Precio_Normal.ToList()[0].requiredOptionalatAccountLevel == false;

                var For_get_real_Raw_Item_Categoria = from f1 in For_get_List_Promotions.ToList()
                    where f1.itemTypeUniqueCode == "CATARTITEM"
                    select f1;
                // The first CATARTITEM row in priority order decides; its flag must be exactly
                // false for a true result.
                if (i.priority == null && For_get_real_Raw_Item_Categoria.Count() > 0)
                    return For_get_real_Raw_Item_Categoria.ToList()[0].requiredOptionalatAccountLevel == false;
            }
            else
            {
                // Both lists must be non-empty; with no category promotion for the line's product
                // the method returns the default true.
                if (promotionItemByCustomerCat != null && promotionItemByCustomerCat.ToList().Count > 0 && item2 != null &&
                    item2.ToList().Count > 0)
                {
                    var ClienteCategoria = promotionItemByCustomerCat.ToList()[0].accountCategoryId;
                    // With a priority, the result is true only when some promotion for the product
                    // has a false flag and the same prioridadPromo as the line.
                    if (i.priority != null)
                        return item2.ToList().Any(f1 =>
                            f1.requiredOptionalatAccountLevel == false && f1.prioridadPromo == i.priority &&
                            promotionItemByCustomerCat.ToList()[0].accountCategoryId == ClienteCategoria);
                    // Without a priority, only CATARTITEM promotions that carry a category are
                    // considered.
                    var For_get_real_Raw_Item_Categoria = from f1 in item2
                        where f1.itemTypeUniqueCode == "CATARTITEM" && f1.accountCategoryId != null
                              && promotionItemByCustomerCat.ToList()[0].accountCategoryId == ClienteCategoria
                        select f1;
                    return For_get_real_Raw_Item_Categoria.Any(f1 => f1.requiredOptionalatAccountLevel == false);
                }
            }

            // Reached when no rule above decided, for example a prioritized line on the catalogue
            // path with no matching rows.
            return true;
        }

        public static async Task<bool> getIsOptional(Orden i, DataAcces db, clienteModel customer,
            UserLog userConnected, vw_itemByTenant item = null)
        {
            // Same promotion filter as getRequiereOptCat, including open-ended null dates, but
            // here the flag is tested for true and the fallback is false.
            var itemsPromotions = db.ObtenerItemPromocionesTemp().Where(po =>
                po.tenantId == userConnected.tenantId && po.active == true &&
                po.accountId == customer.accountId &&
                po.promotionTypeUniqueCode != "DESCTFAC" && (po.startdate == null || DateTime.Now >= po.startdate) &&
                (po.deadline == null || DateTime.Now <= po.deadline));

            var promotionItemByCustomerCat = itemsPromotions.Where(po =>
                po.tenantId == customer.tenantId && po.accountCategoryId != null &&
                po.accountCategoryId == customer.accountCategoryId && po.active == true && (po.startdate == null ||
                                                                                            DateTime.Now >=
                                                                                            po.startdate) &&
                (po.deadline == null || DateTime.Now <= po.deadline) && po.promotionTypeUniqueCode != "DESCTFAC");

            var item2 = promotionItemByCustomerCat.Where(pr => pr.genCatalogoId == i.idItem);

            //obtenido de catalogo
            if (item != null)
            {
                var For_get_List_Promotions0 = db.getPrices().Where(e =>
                                                   e.tenantId == userConnected.tenantId &&
                                                   e.usePromotion != null && e.active == true &&
                                                   e.accountId == customer.customerId &&
                                                   e.promotionTypeUniqueCode != "DESCTFAC" &&
                                                   (e.startdate == null || DateTime.Now >= e.startdate) &&
                                                   (e.deadline == null || DateTime.Now <= e.deadline))
                    .OrderBy(e2 => e2.prioridadPromo);

                // Only rows whose flag is exactly true and that carry a priority; rows with a null
                // flag are not included, unlike the other catalogue-path checks.
                var For_get_real_Raw_Item_Categoria_Optionall_item = from f1 in For_get_List_Promotions0
                    where f1.requiredOptionalatAccountLevel == true
                          && f1.prioridadPromo != null
                    select f1;

                // A line whose priority equals the top true-flag row's priority is reported as
                // true without looking further.
                if (i.priority != null && For_get_real_Raw_Item_Categoria_Optionall_item.ToList().Count > 0 &&
                    For_get_real_Raw_Item_Categoria_Optionall_item.ToList()[0].prioridadPromo == i.priority)
                    return true;

                //Si tiene promocion listado de promociones
                var For_get_List_Promotions = db.getPrices().Where(e1 =>
                    e1.tenantId == userConnected.tenantId &&
                    e1.usePromotion != null && e1.active == true &&
                    e1.accountId == customer.customerId &&
                    e1.promotionTypeUniqueCode != "DESCTFAC" &&
                    (e1.startdate == null || DateTime.Now >= e1.startdate) &&
                    (e1.deadline == null || DateTime.Now <= e1.deadline)).OrderBy(e2 => e2.prioridadPromo);

                // Any current promotion row for the catalogue item makes the result false, even
                // when that row's flag is true.
                var For_get_real_Raw_Item = from f1 in For_get_List_Promotions
                    where f1.genCatalogoId == item.genCatalogoId
                    select f1;
                if (For_get_real_Raw_Item.Count() > 0)
                    return false;

                // The first PRECIOSOUGESTCAT row in priority order decides lines without a
                // priority, before any CATARTITEM row is looked at.
                var For_get_real_Raw_Item_Precio_Normal = from f1 in For_get_List_Promotions.ToList()
                    where f1.itemTypeUniqueCode == "PRECIOSOUGESTCAT"
                    select f1;
                if (i.priority == null && For_get_real_Raw_Item_Precio_Normal.Count() > 0)
                    return For_get_real_Raw_Item_Precio_Normal.ToList()[0].requiredOptionalatAccountLevel == true;

                var For_get_real_Raw_Item_Categoria = from f1 in For_get_List_Promotions.ToList()
                    where f1.itemTypeUniqueCode == "CATARTITEM"
                    select f1;
                // Same decision for the first CATARTITEM row when no PRECIOSOUGESTCAT row exists.
                if (i.priority == null && For_get_real_Raw_Item_Categoria.Count() > 0)
                    return For_get_real_Raw_Item_Categoria.ToList()[0].requiredOptionalatAccountLevel == true;
            }
            else
            {
                // The category branch needs at least one category promotion and at least one for
                // this product, otherwise the result is false.
                if (promotionItemByCustomerCat.ToList().Count > 0 && item2.ToList().Count > 0)
                {
                    var ClienteCategoria = promotionItemByCustomerCat.ToList()[0].accountCategoryId;
                    // With a priority, the result is true when some promotion for the product has
                    // a true flag and the same prioridadPromo.
                    if (i.priority != null)
                        return item2.ToList().Any(f1 =>
                            f1.requiredOptionalatAccountLevel == true && f1.prioridadPromo == i.priority &&
                            promotionItemByCustomerCat.ToList()[0].accountCategoryId == ClienteCategoria);
                    var For_get_real_Raw_Item_Categoria = from f1 in item2
                        where f1.itemTypeUniqueCode == "CATARTITEM" && f1.accountCategoryId != null
                              && promotionItemByCustomerCat.ToList()[0].accountCategoryId == ClienteCategoria
                        select f1;
                    // Without a priority, the result is true if any CATARTITEM promotion with a
                    // category has its flag set to true.
                    return For_get_real_Raw_Item_Categoria.Any(f1 => f1.requiredOptionalatAccountLevel == true);
                }
            }

            // Default when nothing matched: the line is not reported as optional.
            return false;
        }

        public static async Task<bool> getIsOptionalMin(Orden i, DataAcces db, clienteModel customer,
            UserLog userConnected,
            vw_itemByTenant item = null)
        {
            // Combines both rules: rows with a false flag give true directly, while rows with a
            // true flag defer to getIsOptional.
            var itemsPromotions = db.ObtenerItemPromocionesTemp().Where(po =>
                po.tenantId == userConnected.tenantId && po.active == true &&
                po.accountId == customer.accountId &&
                po.promotionTypeUniqueCode != "DESCTFAC" && (po.startdate == null || DateTime.Now >= po.startdate) &&
                (po.deadline == null || DateTime.Now <= po.deadline));

            var promotionItemByCustomerCat = itemsPromotions.Where(po =>
                po.tenantId == customer.tenantId && po.accountCategoryId != null &&
                po.accountCategoryId == customer.accountCategoryId && po.active == true && (po.startdate == null ||
                                                                                            DateTime.Now >=
                                                                                            po.startdate) &&
                (po.deadline == null || DateTime.Now <= po.deadline) && po.promotionTypeUniqueCode != "DESCTFAC");


            var item2 = promotionItemByCustomerCat.Where(pr => pr.genCatalogoId == i.idItem);

            if (item != null)
            {
                // Same dated, non-DESCTFAC getPrices selection for customer.customerId as the
                // other catalogue-path checks, in ascending prioridadPromo order.
                var For_get_List_Promotions0 = db.getPrices().Where(e =>
                                                   e.tenantId == userConnected.tenantId &&
                                                   e.usePromotion != null && e.active == true &&
                                                   e.accountId == customer.customerId &&
                                                   e.promotionTypeUniqueCode != "DESCTFAC" &&
                                                   (e.startdate == null || DateTime.Now >= e.startdate) &&
                                                   (e.deadline == null || DateTime.Now <= e.deadline))
                    .OrderBy(e2 => e2.prioridadPromo);

                // The true-flag and null-flag rows that carry a priority, kept in priority order.
                var For_get_real_Raw_Item_Categoria_Optionall_item = from f1 in For_get_List_Promotions0
                    where f1.requiredOptionalatAccountLevel != false && f1.prioridadPromo != null
                    select f1;

                var For_get_real_Raw_Item_Categoria_Optionall_item1 = from f1 in For_get_List_Promotions0
                    where f1.requiredOptionalatAccountLevel == null && f1.prioridadPromo != null
                    select f1;

                For_get_real_Raw_Item_Categoria_Optionall_item =
                    For_get_real_Raw_Item_Categoria_Optionall_item.Union(For_get_real_Raw_Item_Categoria_Optionall_item1)
                        .ToList();

                // There is no null check on the line priority here, but the top row always has a
                // prioridadPromo, so a null line priority never matches. On a match, a null flag
                // gives true and a true flag gives false.
                if (For_get_real_Raw_Item_Categoria_Optionall_item.ToList().Count > 0 &&
                    For_get_real_Raw_Item_Categoria_Optionall_item.ToList()[0].prioridadPromo == i.priority)
                    return For_get_real_Raw_Item_Categoria_Optionall_item.ToList()[0]
                               .requiredOptionalatAccountLevel != true;


                //Si tiene promocion listado de promociones
                var For_get_List_Promotions = db.getPrices().Where(e1 =>
                    e1.tenantId == userConnected.tenantId &&
                    e1.usePromotion != null && e1.active == true &&
                    e1.accountId == customer.customerId &&
                    e1.promotionTypeUniqueCode != "DESCTFAC" &&
                    (e1.startdate == null || DateTime.Now >= e1.startdate) &&
                    (e1.deadline == null || DateTime.Now <= e1.deadline)).OrderBy(e2 => e2.prioridadPromo);

                var For_get_real_Raw_Item = from f1 in For_get_List_Promotions
                    where f1.genCatalogoId == item.genCatalogoId
                    select f1;
                // Decided by the first row for the catalogue item. It is true when that row's flag
                // is false, or when the flag is true or the type is PRECIOSOUGESTCAT and
                // getIsOptional also returns true.
                if (For_get_real_Raw_Item.Count() > 0)
                    return ((For_get_real_Raw_Item.ToList()[0].requiredOptionalatAccountLevel == true ||
                             For_get_real_Raw_Item.ToList()[0].itemTypeUniqueCode == "PRECIOSOUGESTCAT")
                            && await getIsOptional(i, db, customer, userConnected)) ||
                           For_get_real_Raw_Item.ToList()[0].requiredOptionalatAccountLevel == false;

                // getIsOptional is called without a catalogue row, so it answers from the category
                // promotions for i.idItem.
                if (i.priority == null)
                    return await getIsOptional(i, db, customer, userConnected);
            }
            else
            {
                // Category branch, used when both category promotions and ones for this product
                // exist.
                if (promotionItemByCustomerCat != null && promotionItemByCustomerCat.ToList().Count > 0 && item2 != null &&
                    item2.ToList().Count > 0)
                {
                    var ClienteCategoria = promotionItemByCustomerCat.ToList()[0].accountCategoryId;
                    // A prioritized line is true only when a false-flag promotion for the product
                    // has the same priority; getIsOptional is not consulted in this case.
                    if (i.priority != null)
                        return item2.ToList().Any(f1 =>
                            f1.requiredOptionalatAccountLevel == false && f1.prioridadPromo == i.priority &&
                            promotionItemByCustomerCat.ToList()[0].accountCategoryId == ClienteCategoria);
                    {
                        // For a line without a priority, a false-flag CATARTITEM promotion answers
                        // true at once. Otherwise the answer comes from getIsOptional on the
                        // category path.
                        var For_get_real_Raw_Item_Categoria = from f1 in item2
                            where f1.itemTypeUniqueCode == "CATARTITEM" && f1.accountCategoryId != null
                                  && promotionItemByCustomerCat.ToList()[0].accountCategoryId == ClienteCategoria
                            select f1;
                        return For_get_real_Raw_Item_Categoria.Any(f1 => f1.requiredOptionalatAccountLevel == false) ||
                               await getIsOptional(i, db, customer, userConnected);
                    }
                }
            }

            // Default false, reached for example by a prioritized line on the catalogue path whose
            // priority matched no top row and that has no rows for the item.
            return false;
        }

        public static async Task<bool> getRequiereOptPro(Orden i, DataAcces db, clienteModel customer,
            UserLog userConnected,
            vw_itemByTenant item = null)
        {
            // Simplified form of getRequiereOptCat. It has no priority matching and no lookup of
            // rows for the catalogue item itself, and it defaults to true.
            var itemsPromotions = db.ObtenerItemPromocionesTemp().Where(po =>
                po.tenantId == userConnected.tenantId && po.active == true &&
                po.accountId == customer.accountId &&
                po.promotionTypeUniqueCode != "DESCTFAC" && (po.startdate == null || DateTime.Now >= po.startdate) &&
                (po.deadline == null || DateTime.Now <= po.deadline));

            var promotionItemByCustomerCat = itemsPromotions.Where(po =>
                po.tenantId == customer.tenantId && po.accountCategoryId != null &&
                po.accountCategoryId == customer.accountCategoryId && po.active == true && (po.startdate == null ||
                                                                                            DateTime.Now >=
                                                                                            po.startdate) &&
                (po.deadline == null || DateTime.Now <= po.deadline) && po.promotionTypeUniqueCode != "DESCTFAC");


            var item2 = promotionItemByCustomerCat.Where(pr => pr.genCatalogoId == i.idItem);

            if (item != null)
            {
                //Si tiene promocion listado de promociones
                var For_get_List_Promotions = db.getPrices().Where(e1 =>
                    e1.tenantId == userConnected.tenantId &&
                    e1.usePromotion != null && e1.active == true &&
                    e1.accountId == customer.customerId &&
                    e1.promotionTypeUniqueCode != "DESCTFAC" &&
                    (e1.startdate == null || DateTime.Now >= e1.startdate) &&
                    (e1.deadline == null || DateTime.Now <= e1.deadline)).OrderBy(e2 => e2.prioridadPromo);

                // The first PRECIOSOUGESTCAT row in priority order decides before any CATARTITEM
                // row, and gives true only when its flag is false.
                var For_get_real_Raw_Item_Precio_Normal = from f1 in For_get_List_Promotions.ToList()
                    where f1.itemTypeUniqueCode == "PRECIOSOUGESTCAT"
                    select f1;
                if (i.priority == null && For_get_real_Raw_Item_Precio_Normal.Count() > 0)
                    return For_get_real_Raw_Item_Precio_Normal.ToList()[0].requiredOptionalatAccountLevel == false;

                var For_get_real_Raw_Item_Categoria = from f1 in For_get_List_Promotions.ToList()
                    where f1.itemTypeUniqueCode == "CATARTITEM"
                    select f1;
                // Same for the first CATARTITEM row, reached only when no PRECIOSOUGESTCAT row
                // exists.
                if (i.priority == null && For_get_real_Raw_Item_Categoria.Count() > 0)
                    return For_get_real_Raw_Item_Categoria.ToList()[0].requiredOptionalatAccountLevel == false;
            }
            else
            {
                // In the category branch the line priority is not consulted at all.
                if (promotionItemByCustomerCat != null && promotionItemByCustomerCat.ToList().Count > 0 && item2 != null &&
                    item2.ToList().Count > 0)
                {
                    var ClienteCategoria = promotionItemByCustomerCat.ToList()[0].accountCategoryId;
                    {
                        var For_get_real_Raw_Item_Categoria = from f1 in item2
                            where f1.itemTypeUniqueCode == "CATARTITEM" && f1.accountCategoryId != null
                                  && promotionItemByCustomerCat.ToList()[0].accountCategoryId == ClienteCategoria
                            select f1;
                        // True when any CATARTITEM promotion with a category for this product has
                        // a false flag; otherwise false, not the default true.
                        return For_get_real_Raw_Item_Categoria.Any(f1 => f1.requiredOptionalatAccountLevel == false);
                    }
                }
            }

            return true;
        }

        public static async Task<bool> getIsOptionalPro(Orden i, DataAcces db, clienteModel customer,
            UserLog userConnected,
            vw_itemByTenant item = null)
        {
            // Mirror of getRequiereOptPro that tests the flag for true and defaults to false.
            var itemsPromotions = db.ObtenerItemPromocionesTemp().Where(po =>
                po.tenantId == userConnected.tenantId && po.active == true &&
                po.accountId == customer.accountId &&
                po.promotionTypeUniqueCode != "DESCTFAC" && (po.startdate == null || DateTime.Now >= po.startdate) &&
                (po.deadline == null || DateTime.Now <= po.deadline));

            var promotionItemByCustomerCat = itemsPromotions.Where(po =>
                po.tenantId == customer.tenantId && po.accountCategoryId != null &&
                po.accountCategoryId == customer.accountCategoryId && po.active == true && (po.startdate == null ||
                                                                                            DateTime.Now >=
                                                                                            po.startdate) &&
                (po.deadline == null || DateTime.Now <= po.deadline) && po.promotionTypeUniqueCode != "DESCTFAC");


            var item2 = promotionItemByCustomerCat.Where(pr => pr.genCatalogoId == i.idItem);


            // As in getRequiereOptPro, a prioritized line on the catalogue path skips every check
            // and gets the default.
            if (item != null)
            {
                //Si tiene promocion listado de promociones
                var For_get_List_Promotions = db.getPrices().Where(e1 =>
                    e1.tenantId == userConnected.tenantId &&
                    e1.usePromotion != null && e1.active == true &&
                    e1.accountId == customer.customerId &&
                    e1.promotionTypeUniqueCode != "DESCTFAC" &&
                    (e1.startdate == null || DateTime.Now >= e1.startdate) &&
                    (e1.deadline == null || DateTime.Now <= e1.deadline)).OrderBy(e2 => e2.prioridadPromo);
                // The first PRECIOSOUGESTCAT row in priority order decides; a null flag counts as
                // not true.
                var For_get_real_Raw_Item_Precio_Normal = from f1 in For_get_List_Promotions.ToList()
                    where f1.itemTypeUniqueCode == "PRECIOSOUGESTCAT"
                    select f1;
                if (i.priority == null && For_get_real_Raw_Item_Precio_Normal.Count() > 0)
                    return For_get_real_Raw_Item_Precio_Normal.ToList()[0].requiredOptionalatAccountLevel == true;

                var For_get_real_Raw_Item_Categoria = from f1 in For_get_List_Promotions.ToList()
                    where f1.itemTypeUniqueCode == "CATARTITEM"
                    select f1;
                // Checked only when no PRECIOSOUGESTCAT row exists; the first CATARTITEM row's
                // flag must be exactly true.
                if (i.priority == null && For_get_real_Raw_Item_Categoria.Count() > 0)
                    return For_get_real_Raw_Item_Categoria.ToList()[0].requiredOptionalatAccountLevel == true;
            }
            else
            {
                // Category branch; it ignores the line priority and looks only at CATARTITEM
                // promotions that carry a category.
                if (promotionItemByCustomerCat != null && promotionItemByCustomerCat.ToList().Count > 0 && item2 != null &&
                    item2.ToList().Count > 0)
                {
                    var ClienteCategoria = promotionItemByCustomerCat.ToList()[0].accountCategoryId;
                    {
                        var For_get_real_Raw_Item_Categoria = from f1 in item2
                            where f1.itemTypeUniqueCode == "CATARTITEM" && f1.accountCategoryId != null
                                  && promotionItemByCustomerCat.ToList()[0].accountCategoryId == ClienteCategoria
                            select f1;
                        // True when any such promotion for this product has its flag set to true.
                        return For_get_real_Raw_Item_Categoria.Any(f1 => f1.requiredOptionalatAccountLevel == true);
                    }
                }
            }

            // Default when no rule applied: false.
            return false;
        }
    }
}
