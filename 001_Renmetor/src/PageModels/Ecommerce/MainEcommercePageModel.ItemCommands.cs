/*
 * Runs the item-level commands of the main ecommerce page: toggling a product in the wish list,
 * opening the wish list page, and changing cart quantities. The shared status field acts as a busy
 * flag, so while a wish-list or navigation command is running, further taps are ignored. Those two
 * commands also require ValidateGuest to pass first. Wish-list changes are written to the local
 * database at once, and the server call is started on a background task that is not awaited.
 * Quantity commands delegate to validate, then recompute balance, shoppingCarItem and isPending
 * from listCategoryOne; failures show a MessageBox and are reported to Crashes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using MvvmHelpers;
using PCLStorage;
using Plugin.DeviceInfo;
using Plugin.Settings;
using Renmetor.Controls;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Pages.Ecommerce;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using Plugin.Settings.Abstractions;
using Newtonsoft.Json;
using Plugin.DeviceInfo.Abstractions;
using Plugin.SecureStorage;
using ZXing.Net.Mobile.Forms;
using ZXing.Common;
using ZXing;
using Microsoft.AppCenter.Analytics;
using Renmetor.Pages.ContentViews.PopupView;
using Xamarin.Forms.Internals;
using ZXing.QrCode;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        /// <summary>
        /// Toggles the product's wish-list state, choosing between removal and insertion based on
        /// its current isWishList flag.
        /// </summary>
        public async void GoProductOption(Orden productSelected)
        {
            try
            {
                // A status of 0 means idle; setting it to 1 before the first await makes any tap
                // that arrives during the awaits skip the whole body.
                if (status == 0)
                {
                    status = 1;

                    if (await ValidateGuest())
                    {
                        if (productSelected.isWishList)
                        {
                            // The local row is matched by item and the connected user's tenant,
                            // and deleted only if found, so a missing row still lets the server
                            // delete and icon reset proceed.
                            var wishList = db.Get<WishList>(x => x.itemId == productSelected.itemId && x.tenantId == userConnected.tenantId);
                            if (wishList != null)
                                db.Delete(wishList);
                            // The server delete is discarded rather than awaited, so its failures
                            // never reach the catch below, and the UI updates without waiting for
                            // the network.
                            _ = Task.Run(async () => await DeleteInWishListServer(productSelected));

                            productSelected.isWishList = false;
                            productSelected.iconWishList = "heart";

                            var messageBox = new MessageBox("belneren_basic_icons_attention", RemoveItemInWishList, "belneren_basic_icons_line_arrow_right");
                            await messageBox.Show();
                        }
                        else
                        {
                            // The local wish-list row takes its tenant from the product but its
                            // account from the current customer, mirroring the server record built
                            // below.
                            var newProduct = new WishList
                            {
                                active = true,
                                code = productSelected.code,
                                genCatalogoId = productSelected.genCatalogoId,
                                imageDefault = productSelected.FotoProducto64,
                                itemId = productSelected.itemId,
                                listPrice = productSelected.precio,
                                tenantId = productSelected.tenantId,
                                accountId = customer.accountId,
                                name = productSelected.name,
                                Departamento = productSelected.Departamento,
                                Familia = productSelected.Familia,
                                Linea = productSelected.Linea,
                                SubLinea = productSelected.SubLinea
                            };

                            db.Insert(newProduct);

                            var item_server = new WishListServer()
                            {
                                accountId = customer.accountId,
                                active = true,
                                createdById = userConnected.userLoginId,
                                insertDateTime = DateTime.Now,
                                itemId = productSelected.itemId,
                                tenantId = productSelected.tenantId
                            };

                            // The server insert is fire-and-forget, like the delete above, so the
                            // heart turns red even if this request later fails.
                            _ = Task.Run(async () => await InsertInWishListServer(item_server));

                            productSelected.isWishList = true;
                            productSelected.iconWishList = "heartRed";

                            var messageBox = new MessageBox("belneren_basic_icons_attention", AddItemInWishList, "belneren_basic_icons_line_arrow_right");
                            await messageBox.Show();
                        }
                    }

                    // This reset runs whether or not ValidateGuest passed; on an exception the
                    // catch performs the reset instead.
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                // Clearing status here keeps the command usable after a failure; otherwise every
                // later tap would be ignored.
                var messageBox = new MessageBox("belneren_basic_icons_attention", ErrorWishList, "belneren_basic_icons_line_arrow_right");
                await messageBox.Show();
                Crashes.TrackError(ex);
                status = 0;
            }
        }

        /// <summary>
        /// Opens the wish list page; the orden argument is not used.
        /// </summary>
        async void GoProduct(Orden orden)
        {
            try
            {
                if (status == 0)
                {
                    try
                    {
                        status = 1;

                        if (await ValidateGuest())
                        {
                            // Navigation requires both at least one active local wish-list row for
                            // this customer's tenant and account, and at least one loaded product
                            // flagged isWishList; if either count is 0, the user is shown the
                            // ValidateWishlist message instead.
                            if (db.GetList<WishList>(a => a.active == true && a.tenantId == customer.tenantId && a.accountId == customer.accountId).Count > 0
                                && listCategoryOne.Where(a => a.isWishList).ToList().Count > 0)
                            {
                                // The loaded product list is handed to the wish list page, and the
                                // menu is closed only after the push completes.
                                await CoreMethods.PushPageModel<WishListPageModel>(listCategoryOne, false, true);

                                menu = false;
                            }
                            else
                            {
                                var messageBox = new MessageBox("belneren_basic_icons_attention", ValidateWishlist, "belneren_basic_icons_line_arrow_right");
                                await messageBox.Show();
                            }
                        }
                    }
                    finally
                    {
                        // The finally block frees the busy flag even when navigation or the
                        // message throws, before the outer catch reports the error.
                        status = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                var messageBox = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await messageBox.Show();
                Crashes.TrackError(ex);
                status = 0;
            }
        }

        /// <summary>
        /// Increases the item's quantity through validate, then refreshes the totals that depend on
        /// the whole list; this command does not check the status flag.
        /// </summary>
        protected async void FilterPlusProductList(Orden orden)
        {
            try
            {
                await validate.PlusList(orden);


                //LLenar el balance minimo para compras en el sistema
                balance = promotion.calcularBalance(listCategoryOne);

                shoppingCarItem = ShoppingCarItem();

                // The pending state follows the cart count, e.g. a count of 0 sets isPending to
                // false and a count of 3 sets it to true.
                isPending = shoppingCarItem > 0;
            }
            catch (Exception ex)
            {
                var messageBox = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await messageBox.Show();
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Decreases the item's quantity through validate, then refreshes balance, cart count and
        /// pending state in the same order as the plus command.
        /// </summary>
        protected async void FilterMinusProductList(Orden orden)
        {
            try
            {
                validate.MinusList(orden);


                //LLenar el balance minimo para compras en el sistema
                balance = promotion.calcularBalance(listCategoryOne);

                shoppingCarItem = ShoppingCarItem();

                isPending = shoppingCarItem > 0;
            }
            catch (Exception ex)
            {
                var messageBox = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await messageBox.Show();
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Virtual so a derived page model can replace how a quantity is completed; the base
        /// version awaits validate.CompleteList and then refreshes the same totals.
        /// </summary>
        protected virtual async void FilterCompleteProductList(Orden orden)
        {
            try
            {
                await validate.CompleteList(orden);


                //LLenar el balance minimo para compras en el sistema
                balance = promotion.calcularBalance(listCategoryOne);

                shoppingCarItem = ShoppingCarItem();

                isPending = shoppingCarItem > 0;
            }
            catch (Exception ex)
            {
                var messageBox = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await messageBox.Show();
                Crashes.TrackError(ex);
            }
        }
    }
}
