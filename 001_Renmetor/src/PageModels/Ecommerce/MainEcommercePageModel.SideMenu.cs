/*
 * Handles the side menu of the main store page and keeps the main category view's error state in
 * step with its content. OptionPermorm dispatches a chosen menu option by its code: it either
 * resets the page to the main category list or navigates to settings, branches, addresses, about,
 * profile, wishlist or order history, some of them only after guest and data checks. The
 * variablesGlobal.action flag and the status field together act as a busy guard, so a tap is
 * ignored while an earlier option's awaited work is still running. ValidarCategorias swaps the
 * main view for an error panel whose message depends on connectivity, and CheckInternet shows a
 * Wi-Fi warning when offline.
 */
using System;
using System.Linq;
using FFImageLoading.Forms;
using Refractored.XamForms.PullToRefresh;
using Xamarin.Forms;
using Renmetor.Services;
using Renmetor.ModelView;
using Renmetor.Datos;
using Renmetor.Modelo;
using System.Threading.Tasks;
using Acr.UserDialogs;
using System.Net.Http.Headers;
using CarouselView.FormsPlugin.Abstractions;
using Microsoft.AppCenter.Crashes;
using Renmetor.Modelo.SQL;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Extensions;
using Renmetor.Pages.ContentViews.PopupView;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        
        /// <summary>
        /// Acts only when no large, medium or detail view is open. An empty body means no
        /// categories were rendered, so the error panel replaces the main one. The connection check
        /// picks the message: when connected it shows the no-information text, and when offline it
        /// shows the connection failure with the Wi-Fi hint. Because it is async void, callers
        /// cannot await it, so these flags may change after the caller has moved on.
        /// </summary>
        private async void ValidarCategorias(StackLayout body)
        {
            if (!IsLarge && !IsDetail && !IsMedium)
            {
                if (body.Children.Count == 0)
                {
                    IsMain = false;
                    IsError = true;

                    if (await conexion.CheckConnect())
                    {
                        titleError = NO_INFO;
                        textError = NoInfoToShow;
                    }
                    else
                    {
                        titleError = CONEXION_FAIL;
                        textError = VALIDATE_WIFI;
                    }
                }
                else
                {
                    IsMain = true;
                    IsError = false;
                }
            }
            // Runs on every call, including when the view check above is skipped.
            GC.Collect();
        }

        [Obsolete]
        private async void OptionPermorm(OptionMenu optionSelected)
        {
            try
            {
                // Both flags must be idle, otherwise the tap is dropped silently. They are set
                // just below and cleared in the finally block, so every path, including an
                // exception, releases them.
                if ((!variablesGlobal.action) && (status == 0))
                {
                    try
                    {
                        variablesGlobal.action = true;
                        status = 1;
                        
                        if (optionSelected != null)
                        {
                            switch (optionSelected.codeOption)
                            {
                                case 1:
                                    menu = false;
                                    // Puts the full category list back into the product list and
                                    // clears the search before showing the main view again.
                                    listViewProduct.ItemsSource = listCategoryOne;
                                    SearchText = "";
                                    IsLarge = false;
                                    IsMedium = false;
                                    IsDetail = false;
                                    IsMain = true;
                                    // Not awaited, so the finally block may release the guard
                                    // before the empty-body check has set the error state.
                                    ValidarCategorias(body);
                                    break;
                                case 2:
                                    menu = false;
                                    await CoreMethods.PushPageModel<SettingPageModel>(true);
                                    break;
                                case 3:
                                    menu = false;
                                    await CoreMethods.PushPageModel<Sucursales.ListaSucursalesPageModel>(true);
                                    break;
                                case 4:
                                    // When ValidateGuest returns false nothing else happens and
                                    // the menu stays open, because this case closes it only on
                                    // success.
                                    if (await ValidateGuest())
                                    {
                                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("", MaskType.Black);
                                        // The download is awaited before GetAddress reads the
                                        // addresses. If the download throws, the finally block
                                        // still hides the loading overlay, and the outer catch
                                        // restores the main view.
                                        await downloadData.DescargaAranceles();
                                        var directions = GetAddress();
                                        // An empty address list shows a message instead of opening
                                        // the favourite directions page, and the menu stays open.
                                        if (directions.Count > 0)
                                        {
                                            menu = false;
                                            await CoreMethods.PushPageModel<FavoriteDirectionsPageModel>(directions, false, true);
                                            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                                        }
                                        else
                                        {
                                            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                                            var error = new MessageBox("belneren_basic_icons_attention", VALIDATE_CHECK_ADDRESS, "belneren_basic_icons_line_arrow_right");
                                            await error.Show();
                                        }
                                    }
                                    
                                    break;
                                //about
                                case 5:
                                    menu = false;
                                    await CoreMethods.PushPageModel<AboutPageModel>(userConnected, false, true);
                                    break;
                                case 6:
                                    // As in cases 7 and 8, the menu closes before the guest check,
                                    // so it closes even when that check fails.
                                    menu = false;
                                    if (await ValidateGuest())
                                    {
                                        await CoreMethods.PushPageModel<Setting.ProfilePageModel>(true);
                                    }
                                    
                                    break;
                                //wishlist
                                case 7:
                                    menu = false;
                                    try
                                    {
                                        if (await ValidateGuest())
                                        {
                                            // Both conditions must hold: the customer's tenant and
                                            // account need at least one active stored wishlist
                                            // row, and at least one loaded product must be flagged
                                            // isWishList. For example, stored rows whose products
                                            // are absent from listCategoryOne still lead to the
                                            // ValidateWishlist message.
                                            if (db.GetList<WishList>(a => a.active == true &&
                                            a.tenantId == customer.tenantId &&
                                            a.accountId == customer.accountId).Count > 0 && listCategoryOne.Where(a => a.isWishList).ToList().Count > 0)
                                            {
                                                await CoreMethods.PushPageModel<WishListPageModel>(listCategoryOne, false, true);
                                                menu = false;
                                            }
                                            else
                                            {
                                                var error = new MessageBox("belneren_basic_icons_attention", ValidateWishlist, "belneren_basic_icons_line_arrow_right");
                                                await error.Show();
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // Errors in this case are handled here, so they never
                                        // reach the outer catch that resets the main view.
                                        var error = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                                        await error.Show();
                                        Crashes.TrackError(e);
                                        status = 0;
                                    }
                                    break;
                                //historial
                                case 8:
                                    menu = false;
                                    try
                                    {
                                        if (await ValidateGuest())
                                        {
                                            // Orders are filtered only by account and tenant, with
                                            // no active flag as in the wishlist query; any
                                            // matching order opens the history page.
                                            var ordenes = db.GetList<orderHeader>(a => a.accountId == customer.accountId && a.tenantId == customer.tenantId);

                                            if (ordenes.Count > 0)
                                            {
                                                
                                                // Bundles a new list built from the current
                                                // products, the customer and the found orders into
                                                // one navigation object for the history page.
                                                CheckOut historyOrders = new CheckOut()
                                                {
                                                    ProductList = listCategoryOne.ToList(),
                                                    CustomerInfo = customer,
                                                    orderHeaders = ordenes
                                                };

                                                await CoreMethods.PushPageModel<HistoryOrdersPageModel>(historyOrders, false, true);
                                                menu = false;
                                            }
                                            else
                                            {
                                                var error = new MessageBox("belneren_basic_icons_attention", WithOutHistoryOrderMessage, "belneren_basic_icons_line_arrow_right");
                                                await error.Show();
                                            }
                                        }
                                    }
                                    catch(Exception e)
                                    {
                                        var error = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                                        await error.Show();
                                        Crashes.TrackError(e);
                                        status = 0;
                                    }
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        // Runs whether or not the option succeeded, so the guard is released and
                        // any loading overlay shown by case 4 is hidden even after an exception.
                        variablesGlobal.action = false;
                        status = 0;
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    }
                }
            }
            catch (Exception e)
            {
                // Reached when an exception escapes the inner try, after its finally has run. It
                // returns the page to the main category view, closes the menu, clears isPending
                // and resets the guard a second time.
                menu = false;
                isPending = false;
                IsMain = true;
                IsMedium = false;
                IsLarge = false;
                IsDetail = false;
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                var error = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await error.Show();
                Crashes.TrackError(e);
                variablesGlobal.action = false;
                status = 0;
            }
        }

        /// <summary>
        /// Returns true as soon as conexion.CheckConnect reports a connection. Otherwise it shows
        /// the Wi-Fi warning and returns false only after the message box's Show call completes.
        /// </summary>
        private async Task<bool> CheckInternet()
        {
            if (await conexion.CheckConnect())
            {
                return true;
            }
            else
            {
                var error = new MessageBox("belneren_basic_icons_attention", VALIDATE_WIFI, "belneren_basic_icons_line_arrow_right");
                await error.Show();
                return false;
            }
        }
    }
}
