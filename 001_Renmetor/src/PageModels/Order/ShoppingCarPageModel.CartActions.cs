/*
 * Handles the shopping cart's button actions, chosen by a string: "close" pops back to the
 * previous page with the order, "check" validates the cart and moves on to checkout or guest
 * login, and "add" puts a quantity of a product into the cart by its code, applies any running
 * promotion or coupon, and rebuilds the visible cart. "close" and "check" share the status field
 * as a re-entry guard while their awaits run, but "add" does not use it. All cart state lives in
 * orderInfo.ProductList; listCategoryOne, the list view, quantityItem and balance are recomputed
 * from it after each successful add. The add path reads the cod and quantity fields and clears
 * them only when the add succeeds.
 */
using Acr.UserDialogs;
using FFImageLoading.Svg.Forms;
using Humanizer;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using ModernHttpClient;
using Plugin.Media;
using Renmetor.Datos;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Login;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {
        /// <summary>
        /// Dispatches on the action string. Any value other than "close", "check" or "add" matches
        /// no case, so the method returns without doing anything.
        /// </summary>
        public async Task ShoppingCarAction(string obj)
        {
            switch (obj)
            {
                case "close":
                    // A status of 0 means idle. It is set to 1 before any await, so a second tap
                    // during navigation or a dialog is ignored. Every exit path sets it back to 0;
                    // if one did not, the button would stop responding for good.
                    if (status == 0)
                    {
                        status = 1;

                        try
                        {
                            // Passes orderInfo back to the previous page model as the data
                            // returned from this page.
                            await CoreMethods.PopPageModel(orderInfo);
                            status = 0;
                        }
                        catch (Exception ex)
                        {
                            // Any navigation failure shows the generic error layout message and
                            // reports the exception to App Center before the guard is released.
                            MessageBox alert = new MessageBox("belneren_basic_icons_attention", this.MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                            await alert.Show();
                            Crashes.TrackError(ex);
                            status = 0;
                        }
                    }
                    break;

                case "check":
                    if (status == 0)
                    {
                        status = 1;
                        try
                        {
                            // Counts products with a positive cantidad. If none has one, the order
                            // is rejected with the minimum-items message and the flow never
                            // reaches checkout.
                            if (listCategoryOne.Where(a => a.cantidad > 0).Count() == 0)
                            {
                                UserDialogs.Instance.HideLoading();
                                MessageBox error = new MessageBox("belneren_basic_icons_attention", this.MessageMinItemOrder, "belneren_basic_icons_line_arrow_right");
                                await error.Show();
                                status = 0;
                            }
                            else
                            {
                                // Reads the active tenant configuration row with code SM104. If no
                                // such row exists, the inventory check is skipped entirely and the
                                // flow goes straight to the minimum-amount check.
                                var config = db.Get<vw_Config>(conf => conf.code.Equals("SM104") && conf.tenantId == userConnected.tenantId && conf.active == true);
                                if (config != null)
                                {
                                    // Collects the cart lines that are flagged outStocklb and also
                                    // have a positive quantity, so out-of-stock products that are
                                    // not in the cart never block the order.
                                    var productInventory = listCategoryOne.Where(a => a.outStocklb && a.cantidad > 0);

                                    // A parameter of "1" blocks checkout when any line is out of
                                    // stock. The guard is reset before the early return, because
                                    // nothing else would reset it on this path.
                                    if (config.parameter == "1" && productInventory.Count() > 0)
                                    {
                                        MessageBox error = new MessageBox("belneren_basic_icons_attention", this.MessageValidateInventoryOrder, "belneren_basic_icons_line_arrow_right");
                                        await error.Show();
                                        status = 0;
                                        return;
                                    }
                                    else if (config.parameter == "0" && productInventory.Count() > 0)
                                    {
                                        // A parameter of "0" only warns. There is no return here,
                                        // so after the message the flow goes on to the
                                        // minimum-amount check and may still navigate. Any other
                                        // parameter value skips both branches.
                                        MessageBox error = new MessageBox("belneren_basic_icons_attention", this.MessageValidateInventoryOrder2, "belneren_basic_icons_line_arrow_right");
                                        await error.Show();
                                        status = 0;
                                    }
                                }

                                // validate min price of client

                                if (Client.montoMinimoEnOrden != null)
                                {
                                    // A null montoMinimoEnOrden means the client has no minimum,
                                    // which leads to the else branch. Otherwise the cart balance
                                    // from calcularBalance must be at least the minimum. For
                                    // example, with a minimum of 50, a balance of 50 passes and a
                                    // balance of 49.99 shows the message.
                                    if (promotion.calcularBalance(listCategoryOne) >= Client.montoMinimoEnOrden)
                                    {
                                        // Guests are sent to guest login with validateIsGuest set
                                        // on orderInfo. Registered users go straight to e-commerce
                                        // checkout, and both carry the same orderInfo.
                                        if (userConnected.isGuest)
                                        {
                                            orderInfo.validateIsGuest = true;
                                            await CoreMethods.PushPageModel<LoginGuestPageModel>(orderInfo);
                                        }
                                        else
                                        {
                                            await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(orderInfo);
                                        }
                                        status = 0;
                                    }
                                    else
                                    {
                                        // The message is built as the localized text followed by
                                        // the currency symbol and the client's minimum amount.
                                        MessageBox message = new MessageBox("belneren_basic_icons_attention", MessageValidateMinPriceOrder + stringSymbol + Client.montoMinimoEnOrden.ToString(), "belneren_basic_icons_line_arrow_right");
                                        await message.Show();
                                        status = 0;
                                    }
                                }
                                else
                                {
                                    // This is the same guest and registered routing as above, used
                                    // when the client has no minimum order amount.
                                    if (userConnected.isGuest)
                                    {
                                        orderInfo.validateIsGuest = true;
                                        await CoreMethods.PushPageModel<LoginGuestPageModel>(orderInfo);
                                    }
                                    else
                                    {
                                        await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(orderInfo);
                                    }
                                    status = 0;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox alert = new MessageBox("belneren_basic_icons_attention", this.MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                            await alert.Show();
                            Crashes.TrackError(ex);
                            status = 0;
                        }
                    }
                    break;

                // Unlike the other cases, add has no status guard, so overlapping taps can run it
                // concurrently.
                case "add":
                    try
                    {
                        // A quantity of 0 is rejected with ValidateQuantityItem. The cod and
                        // quantity fields are left as they were so the user can correct them.
                        if (quantity != 0)
                        {
                            // Finds the first product in the order's list whose code equals cod
                            // and which is active and belongs to the connected user's tenant.
                            var product = orderInfo.ProductList.Where(a => a.code.Equals(cod) && a.active && a.tenantId == userConnected.tenantId).FirstOrDefault();

                            if (product != null)
                            {
                                var promotions = product.promotions;
                                // A cantidad of 0 means the product is not in the cart yet, so the
                                // quantity is set directly. A product already in the cart takes
                                // the confirmation branch below, which adds to the existing amount
                                // instead.
                                if (product.cantidad == 0)
                                {
                                    product.cantidad = quantity;
                                    // The line total is unit price times quantity. For example, a
                                    // precio of 2.5 and a cantidad of 4 give a totalAmount of 10.
                                    product.totalAmount = product.precio * product.cantidad;
                                    product.plus = "plus";
                                    product.minus = "minus";
                                    // CompleteInfo is started on the thread pool and not awaited.
                                    // The code below continues at once, and exceptions from it are
                                    // not caught by this method's catch block.
                                    Task.Run(() => CompleteInfo(product));

                                    // A promotion counts as running when it is active and the
                                    // current time lies between startdate and deadline, both ends
                                    // included. Any running promotion sets bulletPoint on the
                                    // product.
                                    if (promotions.Where(a => a.active == true && DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).ToList().Count > 0)
                                    {
                                        product.bulletPoint = true;
                                        // The offer is applied first and codePromotion is read
                                        // afterwards. If codePromotion is null, Equals throws, and
                                        // the catch below reports it as a failed add.
                                        promotion.offer(product);
                                        if (product.codePromotion.Equals("CUPONDES"))
                                        {
                                            // The coupon code is asked for only while cupon_active
                                            // is false. Once it has been accepted, later adds
                                            // reapply the stored cupon_code without prompting
                                            // again.
                                            if (!product.cupon_active)
                                            {

                                                var config = new PromptConfig()
                                                {
                                                    Title = CuponInsertMessage,
                                                    Text = "",
                                                    OkText = stringAccept,
                                                    CancelText = stringCancel
                                                };

                                                var result2 = await UserDialogs.Instance.PromptAsync(config);

                                                // The entered text must match cupon_code exactly,
                                                // using ordinal, case-sensitive string equality. On
                                                // a mismatch the product stays in the cart with the
                                                // offer applied but no coupon, and cupon_active
                                                // stays false, so the next add prompts again.
                                                if (product.cupon_code.Equals(result2.Text))
                                                {
                                                    MessageBox alert = new MessageBox("belneren_basic_icons_ok", ActivePromocionMessage, "belneren_basic_icons_line_arrow_right");
                                                    await alert.Show();
                                                    promotion.cuponDes(product, result2.Text);
                                                    product.cupon_active = true;
                                                }
                                                else
                                                {
                                                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", InvalidCodePromocionMessage, "belneren_basic_icons_line_arrow_right");
                                                    await alert.Show();
                                                }
                                            }
                                            else
                                            {
                                                promotion.cuponDes(product, product.cupon_code);
                                            }
                                        }
                                        else if (product.codePromotion.Equals("CUPONBON"))
                                        {
                                            // CUPONBON follows the same prompt-once flow as
                                            // CUPONDES but applies cuponBon instead.
                                            if (!product.cupon_active)
                                            {
                                                var config = new PromptConfig()
                                                {
                                                    Title = CuponInsertMessage,
                                                    Text = "",
                                                    OkText = stringAccept,
                                                    CancelText = stringCancel
                                                };

                                                var result2 = await UserDialogs.Instance.PromptAsync(config);

                                                if (product.cupon_code.Equals(result2.Text))
                                                {
                                                    MessageBox alert = new MessageBox("belneren_basic_icons_ok", ActivePromocionMessage, "belneren_basic_icons_line_arrow_right");
                                                    await alert.Show();
                                                    promotion.cuponBon(product, result2.Text);
                                                    product.cupon_active = true;
                                                }
                                                else
                                                {
                                                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", InvalidCodePromocionMessage, "belneren_basic_icons_line_arrow_right");
                                                    await alert.Show();
                                                }
                                            }
                                            else
                                            {
                                                promotion.cuponBon(product, product.cupon_code);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // When no promotion is running, the promotion marker is
                                        // cleared, even if it was set by an earlier add.
                                        product.bulletPoint = false;
                                    }

                                    // Rebuilds the cart views from ProductList. ItemsSource
                                    // receives a deferred LINQ query that is filtered again each
                                    // time it is enumerated. quantityItem counts distinct products
                                    // rather than units, so 3 of A and 2 of B give 2.
                                    listCategoryOne = new ObservableCollection<Orden>(orderInfo.ProductList.Where(a => a.cantidad > 0));
                                    listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0);
                                    quantityItem = orderInfo.ProductList.Where(a => a.cantidad > 0).Count();

                                    // The balance is recomputed after the promotions and coupons
                                    // have been applied, so it reflects their effect on the
                                    // products.
                                    balance = promotion.calcularBalance(listCategoryOne);

                                    // Clears the inputs only on success, so the next add needs a
                                    // new code and quantity. Error paths keep both values for
                                    // correction.
                                    cod = "";
                                    quantity = 0;
                                }
                                else
                                {
                                    // Asks the user to confirm adding more of a product already in
                                    // the cart. If they decline, nothing changes and cod and
                                    // quantity are kept.
                                    MessageBoxQuestion alert = new MessageBoxQuestion(product.name + ValidateAddItemMessage);
                                    if (await alert.Show())
                                    {
                                        // Adds to the existing amount. For example, 3 already in
                                        // the cart plus a quantity of 2 gives 5, and totalAmount
                                        // becomes precio times 5.
                                        product.cantidad = product.cantidad + quantity;
                                        product.totalAmount = product.precio * product.cantidad;
                                        product.plus = "plus";
                                        product.minus = "minus";
                                        Task.Run(() => CompleteInfo(product));

                                        // Repeats the promotion and coupon handling of the
                                        // new-product branch, based on the updated quantity.
                                        if (promotions.Where(a => a.active == true && DateTime.Now >= a.startdate && DateTime.Now <= a.deadline).ToList().Count > 0)
                                        {
                                            product.bulletPoint = true;
                                            promotion.offer(product);
                                            if (product.codePromotion.Equals("CUPONDES"))
                                            {
                                                if (!product.cupon_active)
                                                {
                                                    var config = new PromptConfig()
                                                    {
                                                        Title = CuponInsertMessage,
                                                        Text = "",
                                                        OkText = stringAccept,
                                                        CancelText = stringCancel
                                                    };

                                                    var result = await UserDialogs.Instance.PromptAsync(config);

                                                    if (product.cupon_code.Equals(result.Text))
                                                    {
                                                        MessageBox alert2 = new MessageBox("belneren_basic_icons_ok", ActivePromocionMessage, "belneren_basic_icons_line_arrow_right");
                                                        await alert2.Show();
                                                        promotion.cuponDes(product, result.Text);
                                                        product.cupon_active = true;
                                                    }
                                                    else
                                                    {
                                                        MessageBox alert2 = new MessageBox("belneren_basic_icons_attention", InvalidCodePromocionMessage, "belneren_basic_icons_line_arrow_right");
                                                        await alert2.Show();
                                                    }
                                                }
                                                else
                                                {
                                                    promotion.cuponDes(product, product.cupon_code);
                                                }
                                            }
                                            else if (product.codePromotion.Equals("CUPONBON"))
                                            {
                                                if (!product.cupon_active)
                                                {
                                                    var config = new PromptConfig()
                                                    {
                                                        Title = CuponInsertMessage,
                                                        Text = "",
                                                        OkText = stringAccept,
                                                        CancelText = stringCancel
                                                    };

                                                    var result = await UserDialogs.Instance.PromptAsync(config);

                                                    if (product.cupon_code.Equals(result.Text))
                                                    {
                                                        MessageBox alert2 = new MessageBox("belneren_basic_icons_ok", ActivePromocionMessage, "belneren_basic_icons_line_arrow_right");
                                                        await alert2.Show();
                                                        promotion.cuponBon(product, result.Text);
                                                        product.cupon_active = true;
                                                    }
                                                    else
                                                    {
                                                        MessageBox alert2 = new MessageBox("belneren_basic_icons_attention", InvalidCodePromocionMessage, "belneren_basic_icons_line_arrow_right");
                                                        await alert2.Show();
                                                    }
                                                }
                                                else
                                                {
                                                    promotion.cuponBon(product, product.cupon_code);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            product.bulletPoint = false;
                                        }

                                        // Performs the same view, count and balance refresh as
                                        // after a new product is added.
                                        listCategoryOne = new ObservableCollection<Orden>(orderInfo.ProductList.Where(a => a.cantidad > 0));
                                        listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0);
                                        quantityItem = orderInfo.ProductList.Where(a => a.cantidad > 0).Count();

                                        balance = promotion.calcularBalance(listCategoryOne);

                                        cod = "";
                                        quantity = 0;
                                    }
                                }
                            }
                            else
                            {
                                // No active product with this code exists for the tenant, so the
                                // user is told and the inputs are left unchanged.
                                MessageBox error = new MessageBox("belneren_basic_icons_attention", WithOutItemCodeMessage, "belneren_basic_icons_line_arrow_right");
                                await error.Show();
                            }
                        }
                        else
                        {
                            MessageBox error = new MessageBox("belneren_basic_icons_attention", ValidateQuantityItem, "belneren_basic_icons_line_arrow_right");
                            await error.Show();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception during the add, including coupon handling, shows the
                        // add-item error and is reported to App Center. Fields the add had already
                        // changed before the failure keep their new values.
                        MessageBox error = new MessageBox("belneren_basic_icons_attention", ErrorAddItemMessage, "belneren_basic_icons_line_arrow_right");
                        await error.Show();
                        Crashes.TrackError(ex);
                    }
                    break;
            }
        }
    }
}
