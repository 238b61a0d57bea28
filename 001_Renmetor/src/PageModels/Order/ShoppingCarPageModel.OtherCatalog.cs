/*
 * Page-model logic for the shopping cart: it shows the products in the `CheckOut` passed to
 * `Init`, keeps totals and discount text current, and mirrors quantity changes into the local
 * `ShoppingCar` table and the server wishlist. `Init` builds `listCategoryOne` from the order's
 * products with a positive `cantidad`, binds it to `listViewProduct` and calls `calculoTotal`.
 * Delete and adjust handlers zero an `Orden`, rebind the list and recompute `balance`,
 * `quantityItem` and the stored-row count in a fixed order. The `ShowMessageAddItem` overloads
 * prompt about stock, dozens and large quantities before touching the table. `ReverseInit`
 * dispatches on `return_values["page"]` when another page returns here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Renmetor.Helpers;
using System;
using Renmetor.Services;
using Renmetor.Modelo;
using PCLStorage;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using System.Net.Http;
using static Renmetor.Helpers.FontIcons;
using ZXing.Net.Mobile.Forms;
using Renmetor.Datos;
using System.Windows.Input;
using Renmetor.Modelo.SQL;
using MvvmHelpers;
using Plugin.SecureStorage;
using Renmetor.ModelView;
using FreshMvvm;
using Renmetor.Pages.Order;
using Plugin.DeviceInfo;
using System.Linq.Expressions;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;

namespace Renmetor.PageModels.Order
{
    /// <summary>
    /// Page model behind the cart screen; it works on `orderInfo`, `listCategoryOne`,
    /// `listViewProduct` and `db`, which the methods here read and replace in turn.
    /// </summary>
    public class ShoppingCarPageModel : BasePageModel
    {
        /// <summary>
        /// True when the catalog row's department id equals `id`; the next three predicates do the
        /// same for family, line and sub-line.
        /// </summary>
        private bool ProductHasCategory(int id, vw_Catalogo producto)
        {
            return producto.genDepartamentoId == id;
        }
        private bool ProductHasFamilyCategory(int id, vw_Catalogo producto)
        {
            return producto.genFamiliaId == id;
        }
        private bool ProductHasLineCategory(int id, vw_Catalogo producto)
        {
            return producto.genLineaId == id;
        }
        private bool ProductHasSubLineaCategory(int id, vw_Catalogo producto)
        {
            return producto.genSubLineaId == id;
        }

        private bool IsFamilyCategory(int id, vw_Catalogo category)
        {
            return category.genFamiliaId == id && category.genLineaId == 0;
        }
        /// <summary>
        /// Matches a line node only: the line id must equal `id` and the row must have no sub-line
        /// (`genSubLineaId` 0).
        /// </summary>
        private bool IsLineaCategory(int id, vw_Catalogo category)
        {
            return category.genLineaId == id && category.genSubLineaId == 0;
        }
        /// <summary>
        /// Sub-line rows are the leaves here, so only the id is compared.
        /// </summary>
        private bool IsSublineaCategory(int id, vw_Catalogo category)
        {
            return category.genSubLineaId == id;
        }

        /// <summary>
        /// Removes an item from the cart in memory and in the local table, then refreshes every
        /// figure the page shows. It always returns true.
        /// </summary>
        public async Task<bool> DeleteFromShoppingCar(Orden item)
        {
            item.minus = "minusGray";
            item.plus = "plusGray";
            item.promString = "";
            item.totalPromString = "";
            item.totalProm = 0;
            // Setting `cantidad` to 0 is what drops the item from the rebinding below, because
            // every list there keeps only rows with `cantidad > 0`.
            item.cantidad = 0;
            item.totalAmount = 0;
            item.prom = 0;
            item.totalProm = 0;
            item.IsSelected = false;

            // The local row is found by item and tenant; if there is none, only the in-memory
            // state changes.
            var ShoppingCarlocal = db.Get<ShoppingCar>(a => a.itemId == item.itemId && a.tenantId == item.tenantId);
            if (ShoppingCarlocal != null)
            {
                db.Delete(ShoppingCarlocal);
            }
            listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0).OrderBy(p => p.name);
            // `listCategoryOne` is rebuilt from the full product list so that `calcularBalance` no
            // longer counts the removed item.
            listCategoryOne = new ObservableCollection<Orden>(
            orderInfo.ProductList.Where(a => a.cantidad > 0));
            balance = promotion.calcularBalance(listCategoryOne);
            quantityItem = orderInfo.ProductList.Where(a => a.cantidad > 0).Count();
            // This runs after the delete so the stored-row count already excludes the removed
            // item; `isPending` is true while any row remains.
            shoppingCarItem = await ShoppingCarItem();
            isPending = shoppingCarItem > 0;
            return true;
        }

        /// <summary>
        /// Removes the item from the server wishlist through a GET whose query string carries the
        /// item, account and tenant ids. It then logs an unfavorite action (`false`). As `async
        /// void` it cannot be awaited, so callers carry on at once. Any exception is sent to App
        /// Center and not rethrown.
        /// </summary>
        public async void DeleteShoppingItemServer(Orden product)
        {
            try
            {
                await RestClient.Get<string>(Constants.DeleteWishList + "?itemId=" + product.itemId + "&accountId="
                + Client.accountId + "&tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                log.FavoriteAction(userConnected, (int)ActionSource.ShoppingCart, variablesGlobal.current_employee.accountId.Value, 0, product.itemId, false);
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Posts the product to the server wishlist with its current quantity and final price. `id`
        /// is 0 and `store_cart` is false. It then logs a favorite action (`true`). Like the
        /// delete, it is fire-and-forget, and errors go only to App Center.
        /// </summary>
        public async void AddShoppingItemServer(Orden product)
        {
            try
            {
                var item_server = new WishListServer();
                item_server.id = 0;
                item_server.item_id = product.itemId;
                item_server.qty = product.cantidad;
                item_server.price = product.preciofinal;
                item_server.guid = userConnected.accountGuid.ToString();
                item_server.store_cart = false;
                item_server.tenant_id = userConnected.tenantId;
                await RestClient.Post<WishList>(Constants.PostWishtList, item_server, userConnected.userName, userConnected.password);
                log.FavoriteAction(userConnected, (int)ActionSource.ShoppingCart, variablesGlobal.current_employee.accountId.Value, 0, product.itemId, true);
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Zeroes an item without deleting its local row, then rebinds the view from
        /// `listCategoryOne`. Items flagged `isWishList` stay visible even at zero quantity.
        /// </summary>
        public async Task<bool> AjustProductHandler(Orden item)
        {
            item.cantidad = 0;
            item.totalAmount = 0;
            item.prom = 0;
            item.totalProm = 0;
            item.promString = "";
            item.totalPromString = "";
            item.totalProm = 0;
            item.IsSelected = false;
            // `listCategoryOne` is not rebuilt, so the zeroed item stays in it and is passed to
            // `calcularBalance` with quantity 0.
            listViewProduct.ItemsSource = listCategoryOne.OrderBy(a => a.name).Where(a => a.cantidad > 0 || a.isWishList == true);
            balance = promotion.calcularBalance(listCategoryOne);
            quantityItem = orderInfo.ProductList.Where(a => a.cantidad > 0).Count();
            shoppingCarItem = await ShoppingCarItem();
            isPending = shoppingCarItem > 0;
            return true;
        }
        /// <summary>
        /// Starts a wishlist post for every product in the order, including those with zero
        /// quantity. It returns true once all posts have been started, not when they finish,
        /// because `AddShoppingItemServer` is `async void`.
        /// </summary>
        private async Task<bool> UpdateWishlistHandler()
        {
            foreach (var item in orderInfo.ProductList)
            {
                AddShoppingItemServer(item);
            }
            return true;
        }
        /// <summary>
        /// Back navigation: clears the CPO popup flag, pushes the wishlist, then opens the VIP menu
        /// with `NEW_ORDER` as data, not modal and animated.
        /// </summary>
        private async void BackPageHandler()
        {
            variablesGlobal.ShowPopupCPO = false;
            bool resp = await UpdateWishlistHandler();
            if (resp)
                await CoreMethods.PushPageModel<MenuVipPageModel>(NEW_ORDER, false, true);
        }

        /// <summary>
        /// Sets the page up from a `CheckOut`; any other `initData` type fails at the cast.
        /// </summary>
        public override async void Init(object initData)
        {
            BaseInit(initData);
            orderInfo = (CheckOut)initData;
            // Loads the logo and finds the "Departamento" layout, which `CreateViewDeparment`
            // fills at the end of this method.
            LogoSplash = objectFill.FillLogoSplash(db, userConnected);
            departamento = this.CurrentPage.FindByName<StackLayout>("Departamento");
            // Only products with a positive quantity are in the cart; every later total and
            // binding here reads this collection.
            listCategoryOne = new ObservableCollection<Orden>(
                orderInfo.ProductList.Where(a => a.cantidad > 0));
            Client = orderInfo.CustomerInfo;
            enablePushNotification = db.CheckNotifiyConfig();
            // Two display switches are read from the local database by code: `isShow` is exposed,
            // and `visibleStock` decides below whether stock labels are hidden.
            isShow = validate.IsShowElement(db, "SM111");
            var visibleStock = validate.IsShowElement(db, "SM114");
            // Chooses the English "special" tag when the stored language is "Ingles" or "en", and
            // the Spanish one otherwise.
            iconEspecial = CrossSecureStorage.Current.GetValue("Idioma", null).ToString().Equals("Ingles") || CrossSecureStorage.Current.GetValue("Idioma", null).ToString().Equals("en") ? "specialtagEN.png" : "especialtagES.png";
            GetInfoUser();

            // Sets the +/- icons, and hides both stock labels when stock display is off. This runs
            // on a background task that is not awaited, so it overlaps with the rest of `Init`.
            Task.Run(() => {
                foreach (var item in listCategoryOne)
                {
                    item.minus = "minus";
                    item.plus = "plus";
                    if (!visibleStock)
                    {
                        item.inStocklb = false;
                        item.outStocklb = false;
                    }

                }
            });

            TitleHeader = YOUR_CART;
            IsOneTitle = true;
            IsTwoTitles = false;
            Icon = "";
            // Creates a `ListView` if none exists so that `ItemsSource` can be assigned even
            // before the page's own list is wired.
            if (listViewProduct == null) listViewProduct = new ListView();
            listViewProduct.ItemsSource = listCategoryOne.OrderBy(p => p.name);
            // Totals are computed after the list is bound, from the same `listCategoryOne`.
            calculoTotal();
            IsMedium = true;
            CategorySelected = TODOS_FILTRO;
            // The badge count comes from the local table, not from the in-memory list.
            shoppingCarItem = await ShoppingCarItem();
            isPending = shoppingCarItem > 0;

            ArbolCatalogo = new ObservableCollection<vw_Catalogo>();
            // The first assignment is replaced at once by the tree the helper builds into
            // `departamento`.
            ArbolCatalogo = helper_product.CreateViewDeparment(departamento, stringAll, SearchDepartment, DepartamentoCommand, db, userConnected);
        }
        /// <summary>
        /// Computes the cart balance after promotions and, when promotions lowered it, the saving
        /// and an "Antes: $" (before) label.
        /// </summary>
        private void calculoTotal()
        {
            // The discount fields are reset first so that a saving from an earlier call does not
            // survive once the discount disappears.
            difDescuentos = 0;
            txt_oferta = "";
            // The exchange rate uses the unit of the first item with quantity; for an empty cart
            // `FirstOrDefault` gives the default value.
            ExRate = db.GetExRate(userConnected.currency, orderInfo.ProductList.Where(a => a.cantidad > 0).Select(a => a.measureInId).FirstOrDefault());
            // Undiscounted total = sum of `cantidad × qty × preciofinal`. For example, 2 packs of
            // 6 at 1.50 give 18. The sum is nullable, and `GetValueOrDefault` turns a null into 0.
            decimal sumaAntes = orderInfo.ProductList.Where(a => a.cantidad > 0).Sum(a => (a.cantidad * a.qty) * a.preciofinal).GetValueOrDefault();
            sumaDespues = promotion.calcularBalance(listCategoryOne);
            // If promotions bring 18 down to 15, `difDescuentos` becomes 3 and the label shows 18.
            // An equal or higher promoted total leaves both discount fields empty.
            if (sumaAntes - sumaDespues > 0)
            {
                difDescuentos = Math.Round(sumaAntes - sumaDespues, 2);
                txt_oferta = "Antes: $" + Math.Round(sumaAntes, 2);
            }
            balance = sumaDespues;
        }

        /// <summary>
        /// Checks the cart against the minimum order `countMin`. A zero balance empties the cart
        /// through `DeleteAllProduct` and stops.
        /// </summary>
        private async void ValidateCountMinimun()
        {
            var resp = promotion.calcularBalance(listCategoryOne);            

            if(resp == 0)
            {
                DeleteAllProduct();
                return;
            }
            // The message gives the shortfall: with `countMin` 50 and a balance of 38.5 it shows
            // $11.5.
            if (resp < countMin) await DisplayAlertAsync(minimo_error_title, minimo_error + " $" + (countMin - resp), minimo_error_ok);
        }

        /// <summary>
        /// Returns whether the given quantity is positive; nothing here displays a popup.
        /// </summary>
        private async Task<bool> ShowPopupNotAvailable(decimal quantityItem)
        {
            return (quantityItem > 0);
        }
        /// <summary>
        /// Quantity prompt used when a product goes from the catalog into the cart. Only
        /// out-of-stock products get the stock and dozen handling, but any quantity over 10 leads
        /// to the large-quantity sheet. It returns true on every path, including after an
        /// exception, so callers cannot read the user's choice from it.
        /// </summary>
        public async Task<bool> ShowMessageAddItem(Orden productSelected, Orden addItem, decimal cantidad)
        {
            try
            {
                decimal valor = 0;
                bool continue_ = true;
                if (productSelected.outStocklb)
                {
                    // For products sold by the dozen ("DZ"), the quantity is divided by 12. 24
                    // gives 2 with no fraction, so the dozen message appears. 5 gives about 0.42,
                    // so the local row is synced instead.
                    if ("DZ" == productSelected.GroupCode)
                    {
                        valor = cantidad / 12;
                        if ((valor - Math.Truncate(valor)) == 0)
                        {
                            continue_ = await DisplayAlertAsync(continue_availability, dozen_mensage.Replace("null", productSelected.name), accept_menssage);
                        }
                        else
                        {
                            continue_ = true;
                            addItem.measureInIdText = Language.Translate(helperMaster.spa_qryIdiomasAll, "spa_" + addItem.measureInId);
                            addItem.minus = "minus";
                            addItem.plus = "plus";
                            // `cantidad` is copied onto `addItem` before the insert below, which
                            // reads `addItem.cantidad` as the stored quantity.
                            addItem.cantidad = cantidad;
                            // The cart row is keyed by item, pack size (`qty`) and tenant, so the
                            // same item in another pack size is a separate row.
                            var ShoppingCarlocal = db.Get<ShoppingCar>(a => a.itemId == productSelected.itemId && a.qty == addItem.qty && a.tenantId == userConnected.tenantId);
                            if (ShoppingCarlocal != null)
                            {
                                // An unchanged quantity returns at once and skips the
                                // large-quantity prompt below.
                                if (cantidad == ShoppingCarlocal.quantity)
                                {
                                    return true;
                                }
                                else
                                {
                                    // A positive quantity refreshes the stored prices and
                                    // quantity; zero or less deletes the row.
                                    if (cantidad > 0)
                                    {
                                        ShoppingCarlocal.price = productSelected.preciofinal;
                                        ShoppingCarlocal.priceWithoutTax = productSelected.priceWithoutTax;
                                        ShoppingCarlocal.priceWithTax = productSelected.priceWithTax;
                                        ShoppingCarlocal.quantity = cantidad;
                                        db.Update(ShoppingCarlocal);
                                    }
                                    else
                                    {
                                        db.Delete(ShoppingCarlocal);
                                    }
                                }
                            }
                            else
                            {
                                addItem.price = productSelected.preciofinal;
                                addItem.priceWithoutTax = productSelected.priceWithoutTax;
                                addItem.priceWithTax = productSelected.priceWithTax;
                                addItem.quantity = cantidad;
                                await db.InsertAsync(new ShoppingCar
                                {
                                    itemId = addItem.itemId,
                                    uomId = addItem.uomKgrs,
                                    price = addItem.preciofinal,
                                    priceWithoutTax = addItem.priceWithoutTax,
                                    priceWithTax = addItem.priceWithTax,
                                    quantity = addItem.cantidad,
                                    tenantId = addItem.tenantId,
                                    taxRegister = userConnected.taxRegister,
                                    qty = addItem.qty
                                });
                            }
                        }
                    }
                    else
                    {
                        // The message replaces "null" with the product name and "qty" with the
                        // units in stock; the answer decides whether the prompt below is reached.
                        continue_ = await DisplayAlertAsync(outStocklb_title, (error_outStocklb.Replace("null", productSelected.name)).Replace("qty", addItem.qtyStock.ToString()), accept_menssage);
                    }
                }
                // Over 10 units the user must confirm. Accepting keeps `continue_` true. Either
                // other choice re-runs this method with 10, which no longer passes `10 <
                // cantidad`, so the sheet is not shown twice.
                if ((10 < cantidad) && continue_)
                {
                    continue_ = false;
                    var DataReturn = await DisplayActionSheetAsync(wanna_add.Replace("null", cantidad.ToString()).Replace("x", addItem.qty.ToString()),
                                accept_menssage, cancel_menssage.Replace("x", "1"), Convert.ToString(10 * addItem.qty));

                    switch (DataReturn)
                    {
                        case var s when s == accept_menssage:
                            continue_ = true;
                            break;
                        case var s when s == cancel_menssage.Replace("x", "1"):
                            continue_ = await ShowMessageAddItem(productSelected, addItem, 10);
                            break;
                        case var s when s == Convert.ToString(10 * addItem.qty):
                            continue_ = await ShowMessageAddItem(productSelected, addItem, 10);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            return true;
        }
        /// <summary>
        /// Clears the selection flag on every product of the order.
        /// </summary>
        private void initQuantities()
        {
            orderInfo.ProductList.ForEach(a => a.isSelected = false);
        }

        /// <summary>
        /// Runs the catalog search on `CatalogSearch` and shows only active matches, sorted by
        /// name. A null result is shown as an empty list.
        /// </summary>
        public async void SearchCatalog()
        {
            try
            {
                Filtertext = CatalogSearch;
                var listaproducts = CatalogSearchBarSearch(Filtertext, stringNotsearch);
                if (listaproducts == null)
                {
                    listaproducts = new List<Orden>();
                }
                listViewProduct.ItemsSource = listaproducts.OrderBy(p => p.name).Where(a => a.active == true);
                SearchCatalogDestruct();
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Rebuilds the department tree when the "Departamento" layout is not among the current
        /// page's children.
        /// </summary>
        public async void SearchCatalogDestruct()
        {
            var vstack = CurrentPage.FindByName<StackLayout>("Departamento");
            if (!CurrentPage.Children.Contains(vstack))
            {
                helper_product.CreateViewDeparment(vstack, stringAll, SearchDepartment, DepartamentoCommand, db, userConnected);
            }
        }

        /// <summary>
        /// Quantity prompt used from the cart itself. It may lower `cantidad` to 1, asks about
        /// stock and large quantities, updates the local row for dozen items, and finally sets the
        /// +/- icons. It always returns true.
        /// </summary>
        public async Task<bool> ShowMessageAddItem(Orden item, decimal cantidad)
        {
            decimal valor = 0;
            bool continue_ = true;

            try
            {
                // With no list bound yet, the item becomes the only row with the requested
                // quantity, and no checks run.
                if (listViewProduct.ItemsSource == null)
                {
                    item.cantidad = cantidad;
                    listViewProduct.ItemsSource = new List<Orden>() { item };
                    return true;
                }

                // When the order-minimum check fails for `cantidad × qty`, the quantity falls back
                // to 1.
                if (!CheckOrderMinimunHandle(cantidad * item.qty, item.minus))
                    cantidad = 1;
                // This lookup matches item and pack size but not tenant.
                var product1 = db.Get<ShoppingCar>(l => l.itemId == item.itemId && l.qty == item.qty);
                // Out of stock and more than 10 units above what is stored: the sheet offers
                // `quantity + 10 × qty`. Multiplication binds first, so with 3 stored and packs of
                // 6 the button reads 63, and choosing it re-runs with 63.
                if (item.outStocklb && product1!= null && cantidad > product1.quantity + 10)
                {
                    continue_ = false;
                    var DataReturn = await DisplayActionSheetAsync(no_stock.Replace("x", item.qty.ToString()),
                        accept_menssage, cancel_menssage.Replace("x", "1"),
                        Convert.ToString(product1.quantity + 10 * item.qty));

                    switch (DataReturn)
                    {
                        case var s when s == accept_menssage:
                            continue_ = true;
                            break;
                        case var s when s == cancel_menssage.Replace("x", "1"):
                            // Here only 10 is divided by `item.qty`, and the stored quantity is
                            // added afterwards.
                            continue_ = await ShowMessageAddItem(item, product1.quantity + 10 / item.qty);
                            break;
                        case var s when s == Convert.ToString(product1.quantity + 10 * item.qty):
                            continue_ = await ShowMessageAddItem(item, product1.quantity + 10 * item.qty);
                            break;
                    }
                    // If the item still has no total, the matching row in the list is set to 0.
                    // `ToList` copies the list but not the `Orden` objects, so the bound row
                    // itself changes.
                    if (item.totalAmount == 0)
                    {
                        listViewProduct.ItemsSource.Cast<Orden>().ToList().Where(a => a.itemId == item.itemId).FirstOrDefault().cantidad = 0;
                    }

                }



                else if (item.outStocklb)
                {
                    // `continue_` is only set to false in the branch above, so on this path it
                    // still holds its initial value.
                    if (!continue_)
                    {
                        await DisplayAlertAsync(no_CPO_IT_title, no_CPO_IT, no_CPO_IT_ok);
                        return true;
                    }
                    // The user must acknowledge that only stocked units can be guaranteed; the
                    // answer is then overwritten by the dozen or stock dialogs below.
                    continue_ = await DisplayAlertAsync(continue_availability, error_outStocklb.Replace("null", item.name), only_in_stock);

                    if ("DZ" == item.GroupCode)
                    {
                        item.cantidad = cantidad;
                        // Same dozen test as the other overload, except that `item.cantidad` is
                        // set first, whichever way the test goes.
                        valor = cantidad / 12;
                        if ((valor - Math.Truncate(valor)) == 0)
                        {
                            continue_ = await DisplayAlertAsync(continue_availability, dozen_mensage.Replace("null", item.name), accept_menssage);
                        }
                        else
                        {
                            continue_ = true;
                            item.measureInIdText = Language.Translate(helperMaster.spa_qryIdiomasAll, "spa_" + item.measureInId);
                            item.minus = "minus";
                            item.plus = "plus";
                            // The local row is found by item, pack size and tenant; an unchanged
                            // quantity returns before the large-quantity prompt.
                            var ShoppingCarlocal = db.Get<ShoppingCar>(a => a.itemId == item.itemId && a.qty == item.qty && a.tenantId == userConnected.tenantId);
                            if (ShoppingCarlocal != null)
                            {
                                if (cantidad == ShoppingCarlocal.quantity)
                                {
                                    return true;
                                }
                                else
                                {
                                    if (cantidad > 0)
                                    {
                                        ShoppingCarlocal.price = item.preciofinal;
                                        ShoppingCarlocal.priceWithoutTax = item.priceWithoutTax;
                                        ShoppingCarlocal.priceWithTax = item.priceWithTax;
                                        ShoppingCarlocal.quantity = cantidad;
                                        db.Update(ShoppingCarlocal);
                                    }
                                    else
                                    {
                                        db.Delete(ShoppingCarlocal);
                                    }
                                }
                            }
                            else
                            {
                                await db.InsertAsync(new ShoppingCar
                                {
                                    itemId = item.itemId,
                                    uomId = item.uomKgrs,
                                    price = item.preciofinal,
                                    priceWithoutTax = item.priceWithoutTax,
                                    priceWithTax = item.priceWithTax,
                                    quantity = cantidad,
                                    taxRegister = userConnected.taxRegister,
                                    qty = item.qty,
                                    tenantId = item.tenantId
                                });
                            }
                        }
                    }
                    else
                    {
                        continue_ = await DisplayAlertAsync(outStocklb_title, (error_outStocklb.Replace("null", item.name)).Replace("qty", item.qtyStock.ToString()), accept_menssage);
                    }
                }

                // The threshold here is above 9, while the catalog overload uses above 10.
                // Accepting keeps the quantity. The cancel choice deletes the local row and
                // re-runs with `item.qty`, so a pack size of 9 or less does not show the sheet
                // again.
                if ((9 < cantidad) && continue_)
                {
                    var product = db.Get<ShoppingCar>(l => l.itemId == item.itemId && l.qty == item.qty);
                    continue_ = false;
                    var DataReturn = await DisplayActionSheetAsync(wanna_add.Replace("null", cantidad.ToString()).Replace("x", item.qty.ToString()),
                                accept_menssage, cancel_menssage.Replace("x", "1"), Convert.ToString(item.qty));

                    var ShoppingCarlocal = db.Get<ShoppingCar>(a => a.itemId == item.itemId && a.qty == item.qty && a.tenantId == userConnected.tenantId);
                    switch (DataReturn)
                    {
                        case var s when s == accept_menssage:
                            continue_ = true;
                            
                            break;
                        case var s when s == cancel_menssage.Replace("x", "1"):
                            db.Delete(ShoppingCarlocal);
                            continue_ = await ShowMessageAddItem(item, item.qty);
                            
                            break;
                    }

                }

                // The icons follow `item.cantidad` as it stands after the branches above, not the
                // `cantidad` argument.
                item.minus = item.cantidad > 0 ? "minus" : "minusGray";
                item.plus = item.cantidad > 0 ? "plus" : "plusGray";
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            return true;
        }

        /// <summary>
        /// Counts the rows stored in the local cart table. A result that does not parse leaves `a_`
        /// at 0, as `int.TryParse` does on failure.
        /// </summary>
        public async Task<int> ShoppingCarItem()
        {
            int.TryParse(await db.CountShoppingCarItem(), out int a_);
            return a_;
        }



        /// <summary>
        /// Copies the connected user's name, photo, phone and location into the header bindings.
        /// </summary>
        public void GetInfoUser()
        {
            PhotoName = this.userConnected.nombre;
            PhotoUser = this.userConnected.file;
            PhoneNumber = this.userConnected.phone;
            PhotoAddress = this.userConnected.location;
        }

        #region ProductsCommands

        /// <summary>
        /// The expression-bodied properties create a new `Command` on every read. The parameter is
        /// the item id; 1 means plus and 0 means minus for `InvokeProduct`.
        /// </summary>
        public ICommand PlusProductCommand => new Command(async (item) => await InvokeProduct(Convert.ToInt32(item), 1));
        public ICommand MinusProductCommand => new Command(async (item) => await InvokeProduct(Convert.ToInt32(item), 0));
        
        /// <summary>
        /// The search button and the keyboard return key run the same `SearchProduct` handler.
        /// </summary>
        public ICommand SearchProductCommand => new Command(SearchProduct);
        public ICommand SearchProductBarCommand => new Command(SearchProductBar);
        public ICommand SearchProductReturn => new Command(SearchProduct);


        #region catalogo
        /// <summary>
        /// Opens the product purchase page for the tapped item id, after logging the product's
        /// current state as JSON name/value entries.
        /// </summary>
        public ICommand OpenHistoryCommand => new Command(async (item) => {
            productSelected = listViewProduct.ItemsSource.Cast<Orden>().ToList()
                    .Where(a => a.itemId == Convert.ToInt32(item)).FirstOrDefault();
            // The same item id can appear several times in the list, once per promotion; the count
            // decides below whether per-row promotion entries are added.
            var CountItem = listViewProduct.ItemsSource.Cast<Orden>().ToList()
                    .Where(a => a.itemId == Convert.ToInt32(item)).Count();
            var objListItem = new List<ObjectAdb>();
            int count=1;
            int count1 = 0;
            foreach(var Item in listViewProduct.ItemsSource.Cast<Orden>().ToList().Where(a => a.itemId == Convert.ToInt32(item)))
            {
                // `count1` is overwritten on each pass, so "hascombo" reflects only the last
                // matching row: rows with promotions 0 and then 12 give 1.
                count1 = Item.promotionId != 0 ? 1 : 0;
                objListItem.Add(new ObjectAdb()
                {
                    id = count,
                    itemId = Item.itemId,
                    RetailItemCategoryCode="promotionid",
                    CategoryValue=Item.promotionId.ToString()
                });
                count++;
            }
            // Thirteen fixed attributes of the first matching row, ids 1 to 13. "typeStore" is
            // always "1", "groupUom" repeats the unit id, and "site" comes from the current
            // company.
            var objList = new List<ObjectAdb> {
                new ObjectAdb
                {
                    id = 1,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode="price",
                    CategoryValue=productSelected.preciofinal.ToString()
                },
                new ObjectAdb
                {
                    id = 2,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode="qty",
                    CategoryValue=productSelected.qty.ToString()
                },
                new ObjectAdb
                {
                    id = 3,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode="quantity",
                    CategoryValue=productSelected.cantidad.ToString()
                },
                new ObjectAdb
                {
                    id = 4,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode="uom",
                    CategoryValue=productSelected.measureInId.ToString()
                },
                new ObjectAdb
                {
                    id = 5,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode="priceWithoutTax",
                    CategoryValue=productSelected.priceWithoutTax.ToString()
                },
                new ObjectAdb
                {
                    id = 6,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode="priceWithTax",
                    CategoryValue=productSelected.priceWithTax.ToString()
                },
                new ObjectAdb
                {
                    id = 7,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode="taxRegister",
                    CategoryValue=productSelected.taxRegister.ToString()
                },
                new ObjectAdb
                {
                    id = 8,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode="tenantId",
                    CategoryValue=productSelected.tenantId.ToString()
                },
                new ObjectAdb
                {
                    id = 9,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode="typeStore",
                    CategoryValue="1"
                },
                new ObjectAdb
                {
                    id = 10,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode="groupUom",
                    CategoryValue=productSelected.measureInId.ToString()
                },
                new ObjectAdb
                {
                    id = 11,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode = "site",
                    CategoryValue = Convert.ToString(variablesGlobal.current_compania.tenantId)
                },
                new ObjectAdb
                {
                    id = 12,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode = "promotionid",
                    CategoryValue = productSelected.promotionId.ToString()
                },
                new ObjectAdb
                {
                    id = 13,
                    itemId = productSelected.itemId,
                    RetailItemCategoryCode = "hascombo",
                    CategoryValue = count1.ToString()
                },
            };

            // With two or more matching rows, one "promotionid" entry per row is appended; their
            // ids start again at 1. Two rows give 15 entries in all.
            if(CountItem>1)
            {
                foreach(var Item in objListItem)
                {
                    objList.Add(Item);
                }
            }

            // An unfavorite action is logged, followed by the cart action that carries the
            // serialized attributes and the selected quantity.
            log.FavoriteAction(userConnected, (int)ActionSource.ShoppingCart, variablesGlobal.current_employee.accountId.Value, 0, productSelected.itemId, false);
            log.RegisterAction(userConnected, (int)ActionSource.ShoppingCart, variablesGlobal.current_employee.accountId.Value, productSelected.cantidad, productSelected.itemId, (int)KeyOperationSys.ShoppingCart, "", "Compras", "", "", JsonConvert.SerializeObject(objList));

            await CoreMethods.PushPageModel<ProductCompraPageModel>(productSelected);
        });
        #endregion


        /// <summary>
        /// Runs `BackPageHandler`, which saves the wishlist before leaving.
        /// </summary>
        public ICommand BackPageCommand => new Command(BackPageHandler);
        #endregion

        #region chekedCommand

        //==============================================================ZXing QR CODE=============================================================
        public ICommand CerrarQr => new Command(async () =>
        {
            // Closing the QR scanner restores the single-title header and clears the detection
            // flag before popping the page.
            IsOneTitle = true;
            IsTwoTitles = false;
            isDetected = false;
            await CoreMethods.PopPageModel();
        });

        //==============================================================ZXing QR CODE=============================================================

        #endregion
        public async override void ReverseInit(object returnedData)
        {
            // The checks below read `return_values` only when data came back and it holds a "page"
            // key. Every such case returns before the numeric handling further down.
            BaseReverseInit(returnedData);
            if (returnedData != null && return_values.ContainsKey("page"))
            {
                if (return_values["page"].ToString() == "Search")
                {
                    // A product added from search replaces the whole list with that single item,
                    // quantity taken from `return_values`. The cast to `List<Orden>` is valid
                    // because a `List` was just assigned.
                    if(return_values.ContainsKey("Shoppingcar") && return_values["Shoppingcar"].ToString() == "AddItem")
                    {
                        Orden wishlistItem = (Orden)return_values["openProduct"];
                        
                        listViewProduct.ItemsSource = new List<Orden>() { wishlistItem };
                        ((List<Orden>)listViewProduct.ItemsSource).FirstOrDefault().cantidad = Convert.ToDecimal(return_values["quantity"]);
                        calculoTotal();
                    }
                    else
                    {
                            // Any other search result is used as plain text: it becomes the
                            // catalog search term, and the catalog panel is hidden in favour of
                            // the product panel.
                            Filtertext = returnedData.ToString();
                        var objFilter = db.GetList<vw_Catalogo>(a => a.description.ToUpper().Contains(Filtertext.ToUpper()) ||
                            a.name.ToUpper().Contains(Filtertext.ToUpper()) ||
                            a.String.ToUpper().Contains(Filtertext.ToUpper()));

                            CatalogSearch = Filtertext;
                            SearchCatalog();
                        IsOneTitle = true;
                        IsTwoTitles = false;
                        CatalogOptions.IsVisible = false;
                        ProductsOptions.IsVisible = true;
                    }
                }
                else if(return_values["page"].ToString() == "AdvancedSearch") //Busqueda avanzada
                {
                    try
                    {
                        // Advanced search returns one to three catalog levels. One means a
                        // sub-line, two a line and three a family; the names are joined with "*".
                        // For example, "Frutas" and "Citricos" become "FRUTAS*CITRICOS". Other
                        // counts leave `Filtertext` as it was.
                        List<vw_Catalogo> objItem = (List<vw_Catalogo>)returnedData;
                        if (objItem.Count == 1)
                        {
                            Filtertext = objItem.Select(a => a._String).FirstOrDefault().ToUpper();
                            SubCategoryCommand.Execute(objItem.Select(a => a.genSubLineaId).FirstOrDefault());
                        }
                        else if (objItem.Count == 2)
                        {
                            Filtertext = objItem.Select(a => a._String).FirstOrDefault().ToUpper() + "*" + objItem.Select(a => a._String).ToList()[1].ToUpper();
                            LinecategoryCommand.Execute(objItem.Select(a => a.genLineaId).FirstOrDefault());
                        }
                        else if (objItem.Count == 3)
                        {
                            Filtertext = objItem.Select(a => a._String).FirstOrDefault().ToUpper() + "*" + objItem.Select(a => a._String).ToList()[1].ToUpper() + "*" + objItem.Select(a => a._String).ToList()[2].ToUpper();
                            FamilycategoryCommand.Execute(objItem.Select(a => a.genFamiliaId).FirstOrDefault());
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed cast or lookup is only reported; the search below still runs
                        // with whatever `Filtertext` holds.
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    }
                    CatalogSearch = Filtertext;
                    SearchCatalog();
                    IsOneTitle = true;
                    IsTwoTitles = false;
                    CatalogOptions.IsVisible = false;
                    ProductsOptions.IsVisible = true;
                }
                else if(return_values["page"].ToString() == "return_productZoomPage")
                {
                    // Coming back from the zoom page, totals are recomputed and rows whose
                    // quantity dropped to 0 are removed from view.
                    calculoTotal();
                    var resp = listViewProduct.ItemsSource.Cast<Orden>().ToList().Where(a => a.cantidad > 0).ToList();
                    listViewProduct.ItemsSource = resp;
                    balance = promotion.calcularBalance(listCategoryOne);
                }
                else
                {
                    // Any other page is treated as a removal request for
                    // `return_values["itemId"]`, followed by a fresh total.
                    DeleteShoppingCar(Convert.ToInt32(return_values["itemId"]));
                    calculoTotal();
                }
                return;
            }

            if (returnedData is long)
            {
                if (returnedData is long)
                {                    
                    // A positive long is an apartment id: it is kept in `selectedApartment` and
                    // the current supplier account is saved. Zero or less opens the apartment page
                    // instead.
                    if(Convert.ToInt64( returnedData )> 0)
                    { 
                        RegionOptionCommand.Execute(null);
                        selectedApartment = (long)returnedData;
                        await db.UpdateAsync(variablesGlobal.current_Account_Supplier);
                    }
                    else
                    {
                        await CoreMethods.PushPageModel<ApartmentPageModel>(Helpers.VariablesHelpers.ChangePassword);

                    }
                }
            }

        }
    }
}
