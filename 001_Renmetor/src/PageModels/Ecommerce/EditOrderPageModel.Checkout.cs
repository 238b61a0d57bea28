/*
 * Handles user actions on the order-editing page: opening a product's detail, opening the
 * categories popup, starting checkout, and running OrderCategory again. ToucheItem, CheckOutOrder
 * and RefreshOrderCategory share the integer field status as a busy flag. Each returns at once
 * unless status is 0, sets it to 1, and puts it back to 0 on every path after that, catch blocks
 * included, so a second tap while one action is pending is ignored. Checkout builds a CheckOut
 * from the cart lines with a positive totalAmount. It applies a tenant stock rule and the
 * customer's minimum order amount, then navigates to guest login or the checkout page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using Humanizer;
using Microsoft.AppCenter.Crashes;
using PropertyChanged;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Renmetor;
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Pages.Ecommerce;
using Xamarin.Forms;
using Renmetor.PageModels.Order;
using Renmetor.PageModels.Products;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class EditOrderPageModel : BasePageModel
    {

        #region EventosToucheItem

        /// <summary>
        /// Opens the product detail page with the full item list and the touched line. When that
        /// push completes, OrderCategory starts on a background task that is not awaited, so status
        /// can return to 0 before OrderCategory finishes.
        /// </summary>
        public async void ToucheItem(Orden orden)
        {
            try
            {
                if (status != 0) return;
                status = 1;
                await CoreMethods.PushPageModel<ProductDetailPageModel>(new CheckOut { ProductList = list_all_item.ToList(), producto = orden }, false, true);
                _ = Task.Run(() => {
                    this.OrderCategory();
                });
                status = 0;
            }
            catch (Exception e)
            {
                // Any failure shows the generic error message, reports the exception to App Center
                // Crashes and clears the busy flag.
                var result = await new MessageBox("belneren_basic_icons_attention", this.MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right")
                                .Show();
                Crashes.TrackError(e);
                status = 0;
            }
        }

        #endregion EventosToucheItem


        #region EventIsVisibleSearchDepartment

        /// <summary>
        /// Opens the categories popup.
        /// </summary>
        public async void OpenSearchDepartment()
        {
            // The popup gets this page model's SearchDepartment handler and DepartamentoCommand,
            // together with db and userConnected. This method does not use the busy flag.
            await Rg.Plugins.Popup.Services.
                  PopupNavigation.Instance.PushAsync(
                  new CategoriesView(stringAll, this.SearchDepartment, this.DepartamentoCommand, db, userConnected)
                );
        }

        #endregion


        #region EventCheckOutCommand

        /// <summary>
        /// Checnks the out command.
        /// </summary>
        public async void CheckOutOrder()
        {
            if (status != 0) return;
            status = 1;

            try
            {
                // updateOrder carries OrderHeader only for an existing header that is not yet
                // synced. For example, Id 5 with sincro false passes the header, while Id 5 with
                // sincro true, or Id 0, gives null.
                orderInfo = new CheckOut
                {
                    ProductSelected = listCategoryOne.Where(a => a.totalAmount > 0).ToList(),
                    ProductList = list_all_item.ToList(),
                    CustomerInfo = customerModel,
                    updateOrder = OrderHeader.Id > 0 ? OrderHeader.sincro ? null : OrderHeader : null
                };

                //Validar el inventario agotado
                var interno = db.Get<vw_Config>(a => a.code == "SM104" && a.tenantId == userConnected.tenantId && a.active == true);

                // With no active SM104 config row for the tenant, the out-of-stock check is
                // skipped.
                if (interno != null)
                {
                    var infOutCartOrder = listCategoryOne.Where(a => a.outStocklb == true && a.cantidad > 0);
                    // Parameter "1" blocks checkout when any line flagged outStocklb has cantidad
                    // above 0. Parameter "0" shows a warning for the same lines and then continues
                    // to the steps below.
                    if (interno.parameter == "1" && infOutCartOrder.Count() > 0)
                    {
                        var result = await new MessageBox("belneren_basic_icons_attention", this.MessageValidateInventoryOrder, "belneren_basic_icons_line_arrow_right")
                                    .Show();
                        status = 0;
                        return;
                    }
                    else if (interno.parameter == "0" && infOutCartOrder.Count() > 0)
                    {
                        var result = await new MessageBox("belneren_basic_icons_attention", this.MessageValidateInventoryOrder2, "belneren_basic_icons_line_arrow_right")
                                    .Show();
                        status = 0;
                    }
                }

                // A set minimum is compared with promotion.calcularBalance over the cart. For
                // example, with a minimum of 50 a balance of 49.99 shows the minimum-amount
                // message with stringSymbol and 50, and navigation does not happen.
                if (customerModel.montoMinimoEnOrden != null)
                {
                    if (promotion.calcularBalance(listCategoryOne) >= customerModel.montoMinimoEnOrden)
                    {
                        // Guests are sent to LoginGuestPageModel with validateIsGuest set on
                        // orderInfo; other users go straight to CheckOutEcommercePageModel.
                        if (userConnected.isGuest)
                        {
                            this.orderInfo.validateIsGuest = true;
                            await CoreMethods.PushPageModel<LoginGuestPageModel>(this.orderInfo, false, true);
                        }
                        else
                        {
                            await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(this.orderInfo, false, true);
                        }
                        status = 0;
                    }
                    else
                    {
                        var result = await new MessageBox("belneren_basic_icons_attention", this.MessageValidateMinPriceOrder +
                                        stringSymbol + customerModel.montoMinimoEnOrden.ToString(), "belneren_basic_icons_line_arrow_right")
                                        .Show();
                        status = 0;
                    }
                }
                else
                {
                    // With no minimum amount, the same guest or regular routing applies without a
                    // balance check.
                    if (userConnected.isGuest)
                    {
                        this.orderInfo.validateIsGuest = true;
                        await CoreMethods.PushPageModel<LoginGuestPageModel>(this.orderInfo, false, true);
                    }
                    else
                    {
                        await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(this.orderInfo, false, true);
                    }
                    status = 0;
                }
            }
            catch (Exception e)
            {
                var result = await new MessageBox("belneren_basic_icons_attention", this.MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right")
                                .Show();
                Crashes.TrackError(e);
                status = 0;
                return;
            }
        }

        #endregion


        #region EventRefreshOrderCategory

        /// <summary>
        /// Unlike ToucheItem, this runs OrderCategory synchronously under the busy flag, so status
        /// returns to 0 only after it finishes.
        /// </summary>
        public async void RefreshOrderCategory()
        {
            try
            {
                if (status != 0) return;
                status = 1;
                this.OrderCategory();
                status = 0;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                status = 0;
            }
        }

        #endregion
    }
}
