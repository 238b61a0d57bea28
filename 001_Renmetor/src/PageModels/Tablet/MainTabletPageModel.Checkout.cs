/*
 * Wish-list opening and catalogue checkout for the tablet main page, which share the `status`
 * field as a busy flag so that a second tap during an awaited step is ignored. `OpenWishList`
 * checks the guest state and the local wish-list data before navigating. The three
 * `ValidateMinPrice` handlers change one order line through `validate`, then recompute `balance`,
 * the cart count and `isPending`. `CheckoutCatalogo` later reads that `balance`. It runs its
 * checks in a fixed order, and the first one that fails shows a `MessageBox` and stops. If all
 * pass, it pushes a `CheckOut` payload to the guest login or checkout page. Exceptions are shown
 * as a popup and reported through `Crashes.TrackError`.
 */
using System;
using System.Linq;
using FreshMvvm;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Datos;
using Renmetor.Helpers;
using Humanizer;
using Renmetor.Services;
using Acr.UserDialogs;
using Renmetor.Pages.ContentViews.PopupView;
using Microsoft.AppCenter.Crashes;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Order;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        #region wish list
        /// <summary>
        /// The method is `async void`, so callers cannot await it or see its exceptions, and the
        /// outer catch is the only error handling.
        /// </summary>
        public async void OpenWishList(object initData)
        {
            try
            {
                // Work only starts while `status` is 0. The `finally` puts it back to 0 after a
                // return, an exception or a completed navigation, so the page never stays locked.
                if (this.status == 0)
                {
                    try
                    {
                        this.status = 1;
                        // When `ValidateGuest` returns false, nothing else happens here.
                        if (await ValidateGuest())
                        {
                            // Both conditions must hold. There must be at least one active
                            // `WishList` row in the local db for this tenant and account, and at
                            // least one loaded item flagged `isWishList`. For example, stored rows
                            // with no flagged item in `listCategoryOne` still show the message.
                            if (BasePageModel.db.GetList<WishList>(
                                a => a.active == true &&
                                a.tenantId == this.customerModel.tenantId &&
                                a.accountId == this.customer.accountId).Count > 0 && this.listCategoryOne.Where(p => p.isWishList).ToList().Count > 0)
                            {
                                // The whole `listCategoryOne` is the init data, and `menu` is
                                // closed only after the push returns.
                                await CoreMethods.PushPageModel<WishListPageModel>(this.listCategoryOne, false, true);
                                this.menu = false;
                            }
                            else
                            {
                                var popup = new MessageBox("belneren_basic_icons_attention", this.ValidateWishlist, "belneren_basic_icons_line_arrow_right");
                                await popup.Show();
                            }
                        }
                    }
                    finally
                    {
                        this.status = 0;
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures from `ValidateGuest`, the db query or navigation end up here.
                var popup = new MessageBox("belneren_basic_icons_attention", this.MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await popup.Show();
                Crashes.TrackError(exception);
                this.status = 0;
            }
        }
        #endregion


        #region public methods
        /// <summary>
        /// The three `ValidateMinPrice` handlers differ only in the `validate` call that changes
        /// the order (`PlusList`, `MinusList`, `CompleteList`). After it, each one runs the same
        /// recompute steps.
        /// </summary>
        public async void ValidateMinPrice(Renmetor.ModelView.Orden orden)
        {
            try
            {
                this.validate.PlusList(orden);
                // `balance` is recalculated over the full list after the change, so it already
                // includes the new quantity when `CheckoutCatalogo` compares it with the minimum.
                this.balance = this.promotion.calcularBalance(this.listCategoryOne);
                this.shoppingCarItem = this.ShoppingCarItem();
                // For example, removing the last unit gives a count of 0, so `isPending` becomes
                // false.
                this.isPending = this.shoppingCarItem > 0 ? true : false;
            }
            catch (Exception exception)
            {
                var popup = new MessageBox("belneren_basic_icons_attention", this.MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await popup.Show();
                Crashes.TrackError(exception);
            }

        }
        public async void ValidateMinPriceSubtract(Renmetor.ModelView.Orden orden)
        {
            try
            {
                // This runs the same recompute as `ValidateMinPrice`, but after decreasing through
                // `MinusList`.
                this.validate.MinusList(orden);
                this.balance = this.promotion.calcularBalance(this.listCategoryOne);
                this.shoppingCarItem = this.ShoppingCarItem();
                if (this.shoppingCarItem > 0)
                {
                    this.isPending = true;
                }
                else
                {
                    this.isPending = false;
                }
            }
            catch (Exception exception)
            {
                var popup = new MessageBox("belneren_basic_icons_attention", this.MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await popup.Show();
                Crashes.TrackError(exception);
            }
        }
        public async void ValidateMinPriceComplete(Renmetor.ModelView.Orden orden)
        {
            try
            {
                // This runs the same recompute, after `CompleteList` sets the line.
                this.validate.CompleteList(orden);
                this.balance = this.promotion.calcularBalance(this.listCategoryOne);
                this.shoppingCarItem = this.ShoppingCarItem();
                if (this.shoppingCarItem > 0)
                {
                    this.isPending = true;
                }
                else
                {
                    this.isPending = false;
                }
            }
            catch (Exception exception)
            {
                var popup = new MessageBox("belneren_basic_icons_attention", this.MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await popup.Show();
                Crashes.TrackError(exception);
            }
        }
        public async void CheckoutCatalogo()
        {
            try
            {
                if (this.status == 0)
                {
                    try
                    {
                        this.status = 1;
                        // The log is read again on every checkout, so the guest branch below uses
                        // the current login state.
                        this.userConnected = BasePageModel.db.GetLog();
                        //Validate items 0
                        if (this.validate.IsShowElement(BasePageModel.db, "SEM1") && this.listCategoryOne.Any(a => a.totalAmount <= 0 && a.cantidad > 0))
                        {
                            // Reached only when the SEM1 element is enabled and some item has a
                            // quantity but a `totalAmount` of zero or less.
                            var popup = new MessageBox("belneren_basic_icons_attention", this.MessageMinItemOrder, "belneren_basic_icons_line_arrow_right");
                            await popup.Show();
                            this.status = 0;
                            return;
                        }

                        //Validate if cantity -> 0
                        if (this.listCategoryOne.Where(a => a.cantidad > 0).ToList().Count <= 0)
                        {
                            var popup = new MessageBox("belneren_basic_icons_attention", this.MessageMinItemOrder, "belneren_basic_icons_line_arrow_right");
                            await popup.Show();
                            return;
                        }

                        // validate outSotck
                        bool activeParameter = this.validate.IsShowElement(BasePageModel.db, "SM104");
                        // This query is deferred, so each `Count()` below evaluates it again over
                        // the current list.
                        var outStocks = this.listCategoryOne.Where(a => a.outStocklb && a.cantidad > 0);
                        // With SM104 enabled, any ordered item marked out of stock blocks
                        // checkout.
                        if (activeParameter && outStocks.Count() > 0)
                        {
                            var popup = new MessageBox("belneren_basic_icons_attention", this.MessageValidateInventoryOrder, "belneren_basic_icons_line_arrow_right");
                            await popup.Show();
                            this.status = 0;
                            return;
                        }

                        // With SM104 disabled, the same items only raise a warning and checkout
                        // goes on. No warning is shown when `Constants.tenantData` is 104.
                        if (!activeParameter && outStocks.Count() > 0 && Constants.tenantData != 104)
                        {
                            var popup = new MessageBox("belneren_basic_icons_attention", this.MessageValidateInventoryOrder2, "belneren_basic_icons_line_arrow_right");
                            await popup.Show();
                        }

                        //Validate if totalAmount < montoMinimo
                        if (!this.customer.montoMinimoEnOrden.HasValue)
                        {
                            // A missing minimum becomes 0, so any balance of zero or more passes
                            // the next check.
                            this.customer.montoMinimoEnOrden = 0;
                        }
                        // For example, with a minimum of 50 and a balance of 49.99, the else
                        // branch shows the message followed by `stringSymbol` and "50".
                        if (this.balance >= this.customer.montoMinimoEnOrden)
                        {
                            // The cart is updated before either navigation, so it is filled even
                            // if the user never finishes the next page.
                            this.AddItemInShoppingCar();

                            // Guests go to the guest login page with `validateIsGuest` set. Other
                            // users go straight to checkout. Both payloads carry the items with a
                            // quantity above zero and a `ToList` copy of the whole list.
                            if (this.userConnected.isGuest)
                            {
                                await CoreMethods.PushPageModel<LoginGuestPageModel>(
                                   new CheckOut
                                   {
                                       ProductSelected = this.listCategoryOne.Where(a => a.cantidad > 0).ToList(),
                                       ProductList = this.listCategoryOne.ToList(),
                                       CustomerInfo = this.customer,
                                       validateIsGuest = true
                                   }, false, true);
                            }
                            else
                            {
                                await CoreMethods.PushPageModel<CheckoutCatalogoPageModel>(
                                    new CheckOut
                                    {
                                        ProductSelected = this.listCategoryOne.Where(a => a.cantidad > 0).ToList(),
                                        ProductList = this.listCategoryOne.ToList(),
                                        CustomerInfo = this.customer
                                    }, false, true);
                            }
                        }
                        else
                        {
                            var popup = new MessageBox("belneren_basic_icons_attention", this.MessageValidateMinPriceOrder + this.stringSymbol + this.customer.montoMinimoEnOrden.ToString(), "belneren_basic_icons_line_arrow_right");
                            await popup.Show();
                        }
                    }
                    finally
                    {
                        this.status = 0;
                    }
                }
            }
            catch (Exception exception)
            {
                // Reached for errors from the db read, the validation calls,
                // `AddItemInShoppingCar` or navigation. The inner `finally` has already reset
                // `status` by this point.
                var popup = new MessageBox("belneren_basic_icons_attention", this.MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await popup.Show();
                Crashes.TrackError(exception);
            }
        }
        #endregion
    }
}
