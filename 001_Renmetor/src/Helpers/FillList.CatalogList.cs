/*
 * Builds the catalog for one customer from the class-level itemsByTenant list. Each item gets a
 * price from the active price lists, the promotions that apply to it, and a place in the category
 * and variant lists unless the account excludes it. Results are appended to fields of the partial
 * class: array_itemsRenmetor, array_items, array_promotionBanners and library_categories. Only the
 * main group goes back in the returned InfoItems, together with a library flag and the three most
 * often ordered items. When tenant custom fields enable a simplified catalog, grouped category
 * tiles are built and their JSON is stored in Settings.Storage under the customer's account. With
 * a null customer, only the promotion banners are built.
 */
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Humanizer;
using Newtonsoft.Json;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Xamarin.Forms;
using Item = Renmetor.Modelo.ItemRenmetor;

namespace Renmetor.Helpers
{
    public partial class FillList
    {
        /// <summary>
        /// Reads itemsByTenant, the App-level user and customer, and the database through
        /// App.Database, awaiting each query one after another. isShowCode switches between two
        /// modes: deduplicating items by a composite name, or showing only items whose
        /// FL_CATALOGO_SHOW_ITEMID value is "true". Each call appends new groups to the class-level
        /// collections, so calling it twice without clearing them leaves two groups of each kind.
        /// </summary>
        async System.Threading.Tasks.Task<Renmetor.ModelView.InfoItems> filllistCatalog(clienteModel customer, UserLog userConnected, bool isShowCode)
        {
            // itemsCategory feeds the "Principal" group of array_itemsRenmetor and the simplified
            // catalog. itemsVariants feeds the "Principal" group of array_items, and only when
            // changeItens is set.
            var itemsCategory = new ObservableCollection<Item>();
            var itemsVariants = new ObservableCollection<Item>();
            var itemsBasket = new ObservableCollection<Item>();
            // Collects the items that carry a PROMBANN promotion; it becomes the "Destaques" group
            // in array_items.
            var itemsWhitOffert = new ObservableCollection<Item>();
            // All price lists are loaded and then filtered in memory by the lines below.
            var pricelist = await App.Database
                                         .GetPriceLists();

            // Only active price rows of the customer's tenant take part in pricing. The three
            // per-scope lists split out below all derive from this one.
            var priceList = pricelist.Where(z => z.active == true && z.tenantId == customer.tenantId)
                                       .ToList();
            // The parameter is already typed clienteModel, so this test is false only when
            // customer is null. That case sends control to the banner-only branch near the end.
            if (customer is clienteModel)

            {
                var itemsPromotions = await App.Database.getItemPromotionsList();

                // Keeps active promotions aimed at this account or at its account category, with
                // no tenant or date filter. Dates are checked later, inside the DESCPERC and
                // DESCCAT loop.
                var itempromotionSelected = itemsPromotions.Where(z => z.active == true && (z.accountId == customer.accountId || z.accountCategoryId == customer.accountCategoryId))
                                                 .ToList();

                var excluided = await App.Database.getAccountExcludeditemXrefs();

                // Item ids this account must not see in the category and variant lists, limited to
                // the connected user's tenant.
                var excluidedItems = excluided
                    .Where(z => z.tenantId == userConnected.tenantId
                    && z.accountId == customer.accountId)
                    .Select(x => x.itemId).ToList();
                // Rows priced for this exact account.
                var pricesListOneItem = priceList.Where(z => z.accountId == customer.accountId).ToList();
                // Rows priced for the customer's account category. The null test keeps a customer
                // with no category from matching every category-less row.
                var pricesListGroupItem = priceList.Where(z => z.accountCategoryId == customer.accountCategoryId && z.accountCategoryId != null).ToList();
                // Rows with neither account nor category, which apply to every account of the
                // tenant.
                var pricesListAllAccount = priceList.Where(z => z.accountId == null && z.accountCategoryId == null).ToList();
                // Keeps promotions valid right now, excluding DESCTFAC, that match either this
                // account (checked against the user's tenant) or its category (checked against the
                // customer's tenant). These are the candidates for the per-item promotion pass
                // below.
                var itemsOrBannerPromotions =
                    itemsPromotions.Where(z => (z.tenantId == userConnected.tenantId && z.active == true && z.accountId == customer.accountId
                                                && z.promotionTypeUniqueCode != "DESCTFAC" && DateTime.Now >= z.startdate && DateTime.Now <= z.deadline)
                                               || (z.tenantId == customer.tenantId && z.accountCategoryId != null && z.accountCategoryId == customer.accountCategoryId
                                                   && z.active == true &&
                                                   DateTime.Now >= z.startdate && DateTime.Now <= z.deadline && z.promotionTypeUniqueCode != "DESCTFAC" ))
                        .ToList();

                // One catalog entry is built per tenant item. For each one, price, promotions,
                // exclusion and list placement are decided in that order.
                foreach (var items in itemsByTenant)
                {
                    // index counts the entries of both lists. A new entry normally goes into both,
                    // so index advances by two per added item: the first item gets 0, the second
                    // 2, the third 4.
                    var newItem = new Item()
                    {
                        id = items.itemId,
                        name = items.translatedName,
                        nameNotTranslation = items.itemName,
                        price = items.Price,
                        imageAddress = items.imagePreview,
                        Category = items.categoryName,
                        index = itemsCategory.Count + itemsVariants.Count,
                        obs = ""
                    };

                    // Set when an existing entry with the same composite name is replaced, so the
                    // item is not added a second time.
                    var thereisuptade = false;
                    Renmetor.Modelo.SQL.vw_PriceList priceGroup;
                    Renmetor.Modelo.SQL.vw_PriceList priceAll;
                    // Price lookup falls through five sources in fixed priority: account price by
                    // product, category price by item, all-accounts price by item, category price
                    // by product, then all-accounts price by product. The account step only uses
                    // product-level rows (itemId null). Example: with no account row, a category
                    // row for item 42 priced 10 and an all-accounts row for 42 priced 12, item 42
                    // gets price 10 and that row's priceId.
                    var pricelistOneItem = pricesListOneItem.Where(z => z.genProductId == items.genProductId && z.itemId == null)
                                        .FirstOrDefault();
                    if (pricelistOneItem != null)
                    {
                        newItem.priceId = pricelistOneItem.priceId;
                        newItem.price = pricelistOneItem.price;
                    }
                    else if (pricesListGroupItem != null && pricesListGroupItem.Where(z => z.itemId == newItem.id && z.accountCategoryId != null && z.itemId != null).FirstOrDefault() != null)
                    {
                        // Repeats the lookup from the condition; the first matching row supplies
                        // both priceId and price.
                        newItem.priceId = pricesListGroupItem.Where(z => z.itemId == newItem.id && z.accountCategoryId != null).FirstOrDefault().priceId;
                        newItem.price = pricesListGroupItem.Where(z => z.itemId == newItem.id && z.accountCategoryId != null).FirstOrDefault().price;
                    }
                    else if (pricesListAllAccount != null && pricesListAllAccount.Where(z => z.itemId == newItem.id && z.accountId == null && z.accountCategoryId == null && z.itemId != null).FirstOrDefault() != null)
                    {
                        newItem.priceId = pricesListAllAccount.Where(z => z.itemId == newItem.id && z.accountId == null && z.accountCategoryId == null && z.itemId != null).FirstOrDefault().priceId;
                        newItem.price = pricesListAllAccount.Where(z => z.itemId == newItem.id && z.accountId == null && z.accountCategoryId == null && z.itemId != null).FirstOrDefault().price;
                    }
                    else if ((priceGroup = pricesListGroupItem.Where(z => z.genProductId == items.genProductId && z.itemId == null && z.accountCategoryId != null)
                        .FirstOrDefault()) != null)
                    {
                        // The assignment inside the condition keeps the matched row, so it is not
                        // searched again here.
                        newItem.price = priceGroup.price;
                        newItem.priceId = priceGroup.priceId;
                    }
                    else if ((priceAll = pricesListAllAccount.Where(z => z.genProductId == items.genProductId && z.itemId == null && z.accountId == null && z.accountCategoryId == null).FirstOrDefault()) != null)
                    {
                        newItem.priceId = priceAll.priceId;
                        newItem.price = priceAll.price;
                    }
                    //else que identificar se não encontra em qualquer condição
                    else
                    {
                        // Nothing matched, so priceId stays unset and price keeps the item's own
                        // Price, the same value set at creation.
                        newItem.price = items.Price;
                    }
                    //Verifica os Itens com Promotion

                    var itemPromotionBanner = itemsOrBannerPromotions.Where(z => z.tenantId == userConnected.tenantId
                                                                                 && z.active == true && (z.itemId == items.itemId ||
                                                                                 (z.genCatalogoId != null && z.genCatalogoId == items.genCatalogoId) ||
                                                                                 (z.genProductId != null && z.genProductId == items.genProductId)));

                    // A promotion matches the item by itemId, or by catalog or product when those
                    // ids are set. Every match is applied in list order, so fields shared by
                    // several types end with the last writer's values. Example: an item matched by
                    // DESCVALO then DESCQTDE keeps promoteValue from the first and promotionName
                    // from the second.
                    if (itemPromotionBanner != null)
                        foreach (var itempromotion in itemPromotionBanner)
                        {
                            if (itempromotion.promotionTypeUniqueCode == "DESCVALO") //valodeUnitario
                            {
                                newItem.promoteValue = Convert.ToDouble(itempromotion.value);
                                newItem.promotionName = itempromotion.promotionName;
                            }
                            // These three types store the promotion value as promotionQtyDesconto
                            // along with the type code. priceWithDiscount is not set here; it is
                            // set only in the DESCPERC and DESCCAT pass below, which reads the
                            // account-level list.
                            if (itempromotion.promotionTypeUniqueCode == "DESCITEM" || itempromotion.promotionTypeUniqueCode == "DESCPERC" || itempromotion.promotionTypeUniqueCode == "DESCCAT") //percentual
                            {
                                newItem.promotionName = itempromotion.promotionName;
                                newItem.promotionId = itempromotion.promotionId;
                                newItem.promotionCodeDesconto = itempromotion.promotionTypeUniqueCode;
                                newItem.promotionQtyDesconto = Convert.ToDouble(itempromotion.value);
                            }
                            if (itempromotion.promotionTypeUniqueCode == "DESCVALM") //Valor Médio
                            {
                                newItem.promoteValueMedi = Convert.ToDouble(itempromotion.value);
                                newItem.promotionName = itempromotion.promotionName;
                            }
                            if (itempromotion.promotionTypeUniqueCode == "DESCQTDE") //Comprando acima de X recebe um desconto
                            {
                                // The flag values "S" and "L" distinguish the quantity rules on
                                // the item. FOREVER also uses "S" but fills promotionQtdeMinima,
                                // promotionQtdeProduto and promotionItemSubstituicao instead, so
                                // the flag and the filled fields together identify the rule.
                                newItem.isdescontoPromocionalQuantidade = "S";
                                newItem.promotionId = itempromotion.promotionId;
                                newItem.promotionQuantidade = itempromotion.quantity;
                                newItem.promotionValueToDiscount = itempromotion.value;
                                newItem.promotionName = itempromotion.promotionName;
                            }
                            if (itempromotion.promotionTypeUniqueCode == "FOREVER")//Descontos 3 por 2
                            {
                                newItem.isdescontoPromocionalQuantidade = "S";
                                newItem.promotionId = itempromotion.promotionId;
                                newItem.promotionQtdeMinima = itempromotion.Qty;
                                newItem.promotionQtdeProduto = itempromotion.QtylevePagueAgrupada;
                                newItem.promotionItemSubstituicao = itempromotion.productLeve;
                                newItem.promotionName = itempromotion.promotionName;
                            }

                            if (itempromotion.promotionTypeUniqueCode == "LEVEMAIS")//Leve Mais
                            {
                                newItem.isdescontoPromocionalQuantidade = "L";
                                newItem.promotionId = itempromotion.promotionId;
                                newItem.promotionQtdeMinima = itempromotion.quantity;
                                // LEVEMAIS copies quantityProduct into both promotionQtdeLevar and
                                // promotionQtdeProduto.
                                newItem.promotionQtdeLevar = itempromotion.quantityProduct;
                                newItem.promotionQtdeProduto = itempromotion.quantityProduct;
                                newItem.promotionItemSubstituicao = itempromotion.productLeve;
                                newItem.promotionName = itempromotion.promotionName;

                            }

                            //itemPromotionBanner
                            if (itempromotion.promotionTypeUniqueCode == "PROMBANN")
                            {
                                // The "Banners de Promoção" group is created on the first banner
                                // item and reused afterwards, so all banner items share one group.
                                // OrdemApresentacao is set to 0 only when the group is created.
                                if (array_promotionBanners.Items.Where(z => z.Category == "Banners de Promoção").FirstOrDefault() == null)
                                {
                                    List<StringListItem> item = new List<StringListItem>();
                                    item.Add(newItem);
                                    array_promotionBanners.Items.Add(new GroupItemsRenmetor("Banners de Promoção", item));
                                    array_promotionBanners.OrdemApresentacao = 0;
                                }
                                else
                                {
                                    array_promotionBanners.Items.Where(z => z.Category == "Banners de Promoção").FirstOrDefault().Add(newItem);
                                }

                                // In this branch the banner image is the local CamEmpty.png, while
                                // the null-customer branch uses the item's imagePreview. Tapping
                                // the image calls newItemClicked, and the cart is hidden for
                                // banner entries.
                                var image = new ImageCircle.Forms.Plugin.Abstractions.CircleImage()
                                {
                                    Source = ImageSource.FromFile("CamEmpty.png"),
                                    Aspect = Aspect.AspectFit,
                                    HeightRequest = 100,
                                    WidthRequest = 100,
                                    VerticalOptions = LayoutOptions.Center,
                                    BackgroundColor = ResourceDynamic.ColorPrincipal
                                };

                                var tap = new TapGestureRecognizer();
                                tap.Tapped += newItemClicked;
                                image.GestureRecognizers.Add(tap);
                                newItem.image = image;
                                newItem.IsCartVisible = false;
                                // The same newItem instance goes into the banner group, the
                                // highlights and, unless excluded, the catalog lists.
                                itemsWhitOffert.Add(newItem); //itemsWhitOffert variavel que controla banner de destaque 
                                continue;
                            }
                        }


                    //Promoção por percentual de desconto geral
                    if (itempromotionSelected.Where(z => z.promotionTypeUniqueCode == "DESCPERC"
                                                         || z.promotionTypeUniqueCode == "DESCCAT" && z.tenantId == customer.tenantId && z.accountCategoryId != null).FirstOrDefault() != null)
                    {
                        // The filter mixes && and ||, and && binds first. It therefore keeps every
                        // DESCPERC promotion plus DESCCAT promotions of the customer's tenant that
                        // have a category. The outer test only skips the loop when no such
                        // promotion exists.
                        foreach (var itempromotion in itempromotionSelected.Where(z => z.promotionTypeUniqueCode == "DESCPERC" ||
                                                                    z.promotionTypeUniqueCode == "DESCCAT" &&
                                                                    z.tenantId == customer.tenantId &&
                                                                    z.accountCategoryId != null)
                                                        .ToList())
                        {
                            // A DESCPERC promotion inside its date window applies to every item
                            // regardless of product. priceWithDiscount comes from GetValueSale on
                            // the promotion value. continue moves to the next promotion, so a
                            // later DESCPERC or DESCCAT may still overwrite these fields.
                            if (itempromotion.promotionTypeUniqueCode == "DESCPERC" && DateTime.Now >= itempromotion.startdate && DateTime.Now <= itempromotion.deadline)
                            {
                                // The currency-formatted price and promotion value are compared as
                                // strings. A warning is shown only when they differ and the item
                                // has no price. It is queued with BeginInvokeOnMainThread so the
                                // alert runs on the UI thread.
                                if (manipulationNumber.GetValueBySale(newItem.price, userConnected.tenantId).ToString("c2") != manipulationNumber.GetValueSale(Convert.ToDouble(itempromotion.value), userConnected.tenantId).ToString("c2"))
                                {
                                    if (newItem.price == 0)
                                    {
                                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() => DisplayAlert("Aten??o", "O Item "
                                                                                                                   + newItem.name +
                                                                                                                   " Tem promo??o porem n??o existe pre??o cadastrado favor contactar o suporte",
                                            "OK"));
                                        newItem.price = 0;
                                    }
                                }
                                newItem.promotionName = itempromotion.promotionName;
                                newItem.promotionId = itempromotion.promotionId;
                                newItem.promotionCodeDesconto = itempromotion.promotionTypeUniqueCode;
                                newItem.promotionQtyDesconto = Convert.ToDouble(itempromotion.value);
                                newItem.priceWithDiscount =
                                    manipulationNumber.GetValueSale(Convert.ToDouble(itempromotion.value),
                                        userConnected.tenantId);
                                continue;
                            }
                            // DESCCAT also requires the promotion's category to equal the
                            // customer's and the date window to hold. It stores the code as
                            // DESCITEM, so afterwards the item carries the same code a per-item
                            // promotion would.
                            if (itempromotion.promotionTypeUniqueCode == "DESCCAT" &&
                                itempromotion.tenantId == customer.tenantId && itempromotion.accountCategoryId != null &&
                                customer.accountCategoryId == itempromotion.accountCategoryId &&
                                DateTime.Now >= itempromotion.startdate && DateTime.Now <= itempromotion.deadline)
                            {
                                // "C2" and "c2" are the same currency format, so this comparison
                                // behaves like the one in the DESCPERC case.
                                if (manipulationNumber.GetValueBySale(newItem.price, userConnected.tenantId).ToString("c2") != manipulationNumber.GetValueSale(Convert.ToDouble(itempromotion.value), userConnected.tenantId).ToString("C2"))
                                {
                                    if (newItem.price == 0)
                                    {
                                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() => DisplayAlert("Aten??o", "O Item "
                                                                                                                   + newItem.name +
                                                                                                                   " Tem promo??o porem n??o existe pre??o cadastrado favor contactar o suporte",
                                            "OK"));
                                        newItem.price = 0;
                                    }
                                }

                                newItem.priceWithDiscount =
                                    manipulationNumber.GetValueSale(Convert.ToDouble(itempromotion.value),
                                        userConnected.tenantId);
                                newItem.promotionName = itempromotion.promotionName;
                                newItem.promotionId = itempromotion.promotionId;
                                newItem.promotionCodeDesconto = "DESCITEM";
                                newItem.promotionQtyDesconto = Convert.ToDouble(itempromotion.value);
                            }
                        }
                    }



                    // List.Find on ints returns 0 when nothing matches, so a non-zero result means
                    // this item id is on the account's excluded list. The check comes after
                    // pricing and promotions and only keeps the entry out of the category and
                    // variant lists.
                    var excludedUnit = excluidedItems.Find(delegate (int a) { return a == items.itemId; });

                    if (excludedUnit != 0)
                        continue;


                    // Items are keyed by "name | packageDescription packageLevel quantityPackage
                    // UOM". An existing entry whose name equals that key is swapped for the new
                    // one in each list where it is found. For instance, the key "Soap | Box 1 12
                    // UN" replaces an entry named exactly that, and the new entry goes to the end
                    // of the list.
                    if (isShowCode == false)
                    {
                        if (itemsCategory.Where(z => z.name == newItem.name + " | " + newItem.packageDescription +
                            " " + newItem.packageLevel + " " + newItem.quantityPackage + " " + newItem.UOM).FirstOrDefault() != null)
                        {
                            itemsCategory.Remove(itemsCategory.Where(z => z.name == (newItem.name + " | " +
                                newItem.packageDescription + " " + newItem.packageLevel + " " + newItem.quantityPackage + " " + newItem.UOM)).FirstOrDefault());
                            itemsCategory.Add(newItem);
                            thereisuptade = true;
                        }

                        if (itemsVariants.Where(z => z.name == newItem.name + " | " + newItem.packageDescription
                            + " " + newItem.packageLevel + " " + newItem.quantityPackage + " " + newItem.UOM).FirstOrDefault() != null)

                        //Procurar pelo nome concatenado e atualizar os dados
                        {
                            itemsVariants.Remove(itemsVariants.Where(z => z.name == (newItem.name + " | "
                            + newItem.packageDescription + " " + newItem.packageLevel + " " + newItem.quantityPackage + " " + newItem.UOM)).FirstOrDefault());
                            itemsVariants.Add(newItem);
                            thereisuptade = true;
                        }



                        // A replacement in either list suppresses adding. An item that replaced an
                        // entry only in itemsCategory is therefore not added to itemsVariants.
                        if (!thereisuptade)
                        {
                            itemsCategory.Add(newItem);
                            itemsVariants.Add(newItem);
                        }
                    }
                    else
                    {
                        //Exibir  Seção CODIGO PRODUTO e verificar no Custom field se deve exibir um texto junto com a seção no menu
                        var idCustomFieldActive = (await App.Database.GetCustomFieldListName())
                                                                         .Where(z =>
                                                                             z.tenantId == userConnected.tenantId &&
                                                                             z.TableName.Equals("PRODUCT") &&
                                                                             z.keyCodeType.Equals("INTTYPE") &&
                                                                             z.active == true &&
                                                                             z.FielName.Equals("FL_CATALOGO_SHOW_ITEMID"))
                                                                         .FirstOrDefault()
                                                                         .customFieldId;

                        // The field id is looked up for each item from the active
                        // FL_CATALOGO_SHOW_ITEMID PRODUCT field of the user's tenant; if no such
                        // field exists, FirstOrDefault returns null and reading customFieldId
                        // throws. The last stored value for this item decides: only the exact
                        // string "true" adds it to both lists, while null or any other value
                        // leaves it out.
                        var resultShowed = (await App.Database.getCustomFieldsValuesAsync())
                                            .Where(z => z.InternalCode == items.itemId &&
                                             z.customFieldId == idCustomFieldActive).LastOrDefault()?.VALUE;

                        if (resultShowed == "true")
                        {
                            itemsCategory.Add(newItem);
                            itemsVariants.Add(newItem);
                        }

                    }
                }
                // Sorts by Category only. Items of the same category keep their insertion order
                // because OrderBy is stable.
                array_itemsRenmetor.Add(new GroupItemsRenmetor("Principal", itemsCategory.OrderBy(z => z.Category).ToList()));

                // A null applyCartKanban is written back as false on the customer object itself,
                // and the simplified catalog test below compares against false.
                if (customer.applyCartKanban == null)
                    customer.applyCartKanban = false;
                // The variants group is published only when changeItens is true. The highlights
                // group is always added, even when empty.
                if ((bool)customer.changeItens)
                    array_items.Add(new GroupItemsRenmetor("Principal", itemsVariants.OrderBy(z => z.Category).ToList()));

                array_items.Add(new GroupItemsRenmetor("Destaques", itemsWhitOffert.OrderBy(z => z.Category).ToList()));
                
                // Contains matches any field name that includes FL_CATALOGO_SIMPLIFICADO. One such
                // active field is enough to build the simplified catalog for a customer whose
                // applyCartKanban is false.
                var custom = (await App.Database.GetCustomFieldListName())
                                     .Where(z =>
                                         z.tenantId == userConnected.tenantId &&
                                         z.TableName.Equals("PRODUCT") &&
                                         z.keyCodeType.Equals("INTTYPE") &&
                                         z.active == true &&
                                         z.FielName.Contains("FL_CATALOGO_SIMPLIFICADO"))
                                     .FirstOrDefault();

                if (custom != null && customer.applyCartKanban == false)
                {
                    var nameCustomfieldSimplified = "FL_CATALOGO_SIMPLIFICADO";
                    var nameCustomfieldSortd = "FL_CATALOGO_ORDENAR_ITEM";

                    // Once a simplified field exists, an active FL_CATALOGO_ORDENAR_ITEM field is
                    // also required, because FirstOrDefault().customFieldId throws when none is
                    // found.
                    var idCustomFieldActive = (await App.Database.GetCustomFieldListName())
                                                                 .Where(z =>
                                                                     z.tenantId == userConnected.tenantId &&
                                                                     z.TableName.Equals("PRODUCT") &&
                                                                     z.keyCodeType.Equals("INTTYPE") &&
                                                                     z.active == true &&
                                                                     z.FielName.Equals(nameCustomfieldSortd))
                                                                 .FirstOrDefault().customFieldId;

                    var idAllvaluesSimplified = (await App.Database.GetCustomFieldListName())
                                                                 .Where(z =>
                                                                     z.tenantId == userConnected.tenantId &&
                                                                     z.TableName.Equals("PRODUCT") &&
                                                                     z.keyCodeType.Equals("INTTYPE") &&
                                                                     z.active == true &&
                                                                     z.FielName.Contains(nameCustomfieldSimplified)).Select(a => a.customFieldId).ToList();

                    // Ids of items with a "true" value in any of the simplified fields.
                    var resultSimplified = (await App.Database.getCustomFieldsValuesAsync())
                                        .Where(z => idAllvaluesSimplified.Contains((int)z.customFieldId) && z.VALUE == "true")
                                        .Select(c => c.InternalCode).ToList();

                    // Ids of items with any non-null value in the sort field; the stored value
                    // itself is not used for ordering here.
                    var resultOrderCategoryId = (await App.Database.getCustomFieldsValuesAsync())
                                        .Where(z => z.customFieldId == (int)idCustomFieldActive && z.VALUE != null)
                                        .Select(c => c.InternalCode).ToList();

                    // An item enters the simplified catalog only when it is in both id lists. Item
                    // 42 with simplified "true" and a sort value gets in; item 43 with simplified
                    // "true" and no sort value does not. The result is ordered by Category.
                    var resultLongSimplified = itemsCategory.Where(z => resultSimplified.Contains((int)z.id) && resultOrderCategoryId.Contains(z.id)).OrderBy(z => z.Category).ToList();

                    // The grouping key is Category together with imageAddress, so a category whose
                    // items have two different images yields two tiles with the same title. The
                    // anonymous key is named Category, hence query.Category.Category below for the
                    // category name.
                    var resultSimplifiedGroup = (from t in resultLongSimplified
                                                 group t by new { t.Category, t.imageAddress } into groupy
                                                 select new
                                                 {
                                                     Category = groupy.Key,
                                                     Items = groupy.ToList<Item>()
                                                 }).ToList();

                    if (resultLongSimplified != null)
                        foreach (var query in resultSimplifiedGroup)
                        {
                            // The tile image loads from the URL that GetImageUrl builds from the
                            // group's imageAddress. new Uri throws if that string is not an
                            // absolute URI.
                            var image = new ImageCircle.Forms.Plugin.Abstractions.CircleImage()
                            {
                                WidthRequest = 150,
                                HeightRequest = 150,
                                Aspect = Aspect.AspectFill,
                                Source = ImageSource.FromUri(new Uri(manipulationBitMap.GetImageUrl(query.Category.imageAddress))),

                                GestureRecognizers = {
                                  new TapGestureRecognizer
                                  {
                                    // The lambda captures this group's category name, so tapping a
                                    // tile calls filterCategory for that category.
                                    Command = new Command(cat => filterCategory(query.Category.Category)),
                                    CommandParameter=query.Category
                                  }
                                },
                            };

                            // Each tile carries the group's items both as a list and as an array.
                            library_categories.itemsSimplifiedList.Add(new Renmetor.ModelView.itemsSimplifiedList(query.Category.Category, image, query.Items, query.Items.ToArray()));
                        }
                    // The key ends with the customer's accountId, so each account keeps its own
                    // stored simplified catalog. The indexer test decides between adding and
                    // overwriting the entry.
                    string keyLibrarySimplified = ResourceDynamic.Api_Local + "LibrarySimplified/Update?id=" + customer.accountId;
                    // The whole library_categories object is serialized, including any tiles
                    // already in it before this call.
                    string jsonCategories = JsonConvert.SerializeObject(library_categories);
                    if (Settings.Storage[keyLibrarySimplified] == null)
                        Settings.Storage.Add(keyLibrarySimplified, jsonCategories);
                    else
                        Settings.Storage[keyLibrarySimplified] = jsonCategories;
                    
                }
            }
            else
            {
                // Reached only with a null customer. It needs at least one item in itemsByTenant,
                // because the first item's id is read directly and only that item's promotions are
                // fetched.
                var itemId = itemsByTenant.FirstOrDefault().itemId;
                var itemPromotionBanner = await App.Database.getPromotionByItemtId(itemId);
                var testeItem = itemsByTenant.FirstOrDefault();

                foreach (var itempromotion in itemPromotionBanner)
                {
                    // The first PROMBANN promotion of that first item turns every item of
                    // itemsByTenant into a banner entry and a highlight. break then stops after
                    // that one promotion, so each item is added once.
                    if (itempromotion.promotionTypeUniqueCode == "PROMBANN" && testeItem != null)
                    {
                        foreach (var item in itemsByTenant)
                        {
                            var newItem = new Item()
                            {
                                id = item.itemId,
                                name = item.translatedName,
                                nameNotTranslation = item.itemName,
                                price = item.Price,
                                imageAddress = item.imagePreview,
                                Category = item.categoryName,
                                index = itemsCategory.Count + itemsVariants.Count,
                                obs = ""
                            };

                            if (array_promotionBanners.Items.Where(z => z.Category == "Banners de Promoção").FirstOrDefault() == null)
                            {
                                List<StringListItem> items = new List<StringListItem>();
                                items.Add(newItem);
                                array_promotionBanners.Items.Add(new GroupItemsRenmetor("Banners de Promoção", items));
                                array_promotionBanners.OrdemApresentacao = 0;
                            }
                            else
                            {
                                array_promotionBanners.Items.Where(z => z.Category == "Banners de Promoção").FirstOrDefault().Add(newItem);
                            }

                            // Unlike the customer branch, the image source here is the item's
                            // imagePreview instead of the placeholder file.
                            var image = new ImageCircle.Forms.Plugin.Abstractions.CircleImage()
                            {
                                Source = item.imagePreview,
                                Aspect = Aspect.AspectFit,
                                HeightRequest = 100,
                                WidthRequest = 100,
                                VerticalOptions = LayoutOptions.Center,
                                BackgroundColor = ResourceDynamic.ColorPrincipal
                            };

                            var tap = new TapGestureRecognizer();
                            tap.Tapped += newItemClicked;
                            image.GestureRecognizers.Add(tap);
                            newItem.image = image;
                            newItem.IsCartVisible = false;
                            itemsWhitOffert.Add(newItem); //itemsWhitOffert variavel que controla banner de destaque 
                        }

                        break;
                    }
                }

                // Only the highlights group is published in this branch. array_itemsRenmetor
                // receives nothing, so the result carries it unchanged from before the call.
                array_items.Add(new GroupItemsRenmetor("Destaques", itemsWhitOffert.OrderBy(z => z.Category).ToList()));
            }
            // InLibrary is true when the vw_itemByTenant table has no row with the first item's
            // genCatalogoId and tenantId. The whole table is loaded and counted in memory.
            return new Renmetor.ModelView.InfoItems()
            {
                InLibrary = (await App.Database.vw_itemByTenantTable().ToListAsync()).Where(z => z.genCatalogoId == itemsByTenant.FirstOrDefault().genCatalogoId && z.tenantId == itemsByTenant.FirstOrDefault().tenantId).Count()==0,
                ItemsOftenOrder = (from i in (await App.Database.GetOrderItems()).OrderByDescending(x => x.itemId)
                                   where i.tenantId == App.usuarioLogadoPersist.tenantId && i.accountId == App.customer.accountId &&
                                         (i.translatedName == null || !i.translatedName.Contains(AppResources.custommenssage))
                                   group i by new
                                   {
                                       // Groups order lines by itemId for the logged-in tenant and
                                       // App.customer's account, which is not necessarily the
                                       // customer parameter. Lines whose name contains the custom
                                       // message are skipped, and the three groups with the most
                                       // lines are kept. Groups keep the itemId-descending order
                                       // of the source and the sort is stable, so ties go to the
                                       // higher id: counts 5→4, 9→2, 8→1, 2→1 give items 5, 9, 8.
                                       i.itemId
                                   }
                          into grp
                                   select new Renmetor.ModelView.ItemsOftenOrder(grp, customer, userConnected)
                                   {
                                       // total is the number of order lines for the item, not a
                                       // summed quantity.
                                       total = grp.Count()
                                   })
                                           .OrderByDescending(z => z.total)
                                           .Take(3).ToList(),
                array_itemsRenmetor = array_itemsRenmetor
            };
        }
    }
}
