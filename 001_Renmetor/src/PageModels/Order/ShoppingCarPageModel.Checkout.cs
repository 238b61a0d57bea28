/*
 * Checks the cart before checkout and opens the next page, opens the category picker popup, and
 * forwards filter choices. A shared status field acts as a busy flag: each guarded method returns
 * at once when it is not 0, sets it to 1 while working and sets it back to 0 when done, so taps
 * that arrive mid-operation are dropped. Checkout checks run in order: an item with quantity, the
 * tenant stock setting, the client minimum amount, guest login, then the device-specific checkout
 * page.
 */
using Acr.UserDialogs;
using Humanizer;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Tablet;
using Renmetor.Pages;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {


        async void validContinueOrder()
        {
            // Reentrancy guard; each return path below resets status to 0 so later taps are
            // accepted again.
            if (status != 0)
                return;
            status = 1;

            try
            {
                // Stops checkout when no line has a quantity above zero.
                if(listCategoryOne.Where(a => a.cantidad > 0).Count() == 0)
                {
                    UserDialogs.Instance.HideLoading();
                    await (new MessageBox("belneren_basic_icons_attention", MessageMinItemOrder, "belneren_basic_icons_line_arrow_right")).Show();
                    status = 0;
                    return;
                }
                
                var config = db.Get<vw_Config>(a => a.code.Equals("SM104") && a.tenantId == userConnected.tenantId && a.active == true);
                if (config != null)
                {

                    // Lines flagged as out of stock that still have a quantity being ordered.
                    var available = listCategoryOne.Where(a => a.outStocklb && a.cantidad > 0);

                    // Parameter "1" blocks the order and "0" only warns and lets it continue; any
                    // other value, or no active config, skips the stock check.
                    if(config.parameter=="1" && available.Count()>0)
                    {
                        await (new MessageBox("belneren_basic_icons_attention", MessageValidateInventoryOrder, "belneren_basic_icons_line_arrow_right")).Show();
                        status = 0;
                        return;
                    }else if(config.parameter == "0" && available.Count() > 0){
                        await (new MessageBox("belneren_basic_icons_attention", MessageValidateInventoryOrder2, "belneren_basic_icons_line_arrow_right")).Show();
                    }

                    

                }

                if(Client.montoMinimoEnOrden != null)
                {
                    // The balance comes from the promotion calculation, so with a minimum of 50 a
                    // balance of 40 stops here while 50 passes.
                    if(promotion.calcularBalance(listCategoryOne)<Client.montoMinimoEnOrden)
                    {
                        await (new MessageBox("belneren_basic_icons_attention", MessageValidateMinPriceOrder + stringSymbol + Client.montoMinimoEnOrden.ToString(), "belneren_basic_icons_line_arrow_right")).Show();
                        status = 0;
                        return;
                    }
                }
                // Guests are sent to the guest login page, with the order info flagged for
                // validation, instead of to checkout.
                if (userConnected.isGuest)
                {
                    orderInfo.validateIsGuest = true;
                    await CoreMethods.PushPageModel<LoginGuestPageModel>(orderInfo,false,true);
                    status = 0;
                    return;
                }


                // Phones get the ecommerce checkout; tablets and other idioms get the catalog
                // checkout.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(orderInfo, false, true);                   
                }
                else
                {
                    await CoreMethods.PushPageModel<CheckoutCatalogoPageModel>(orderInfo, false, true);
                }
                status = 0;
            }
            catch (Exception ex)
            {
                await (new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right")).Show();
                // The error is reported to App Center after the message is shown.
                Crashes.TrackError(ex);
                status = 0;
                return;
            }
        }
        

        async void showCategoriesOptions()
        {
            if (status != 0)
                return;
            status = 1;

            // Passes the current special-filter state as a one-item list, along with the commands
            // the popup calls back.
            await PopupNavigation.Instance.PushAsync(new Pages.ContentViews.PopupView.CategoriesViewTablet(allcategories, SearchDepartment, DepartamentoCommand, BasePageModel.db,userConnected, new List<bool> { filterSpecial }, ChangeFilterStatusCommand));
            status = 0;
        }


        public async void ChangeFilterStatus(string option)
        {
            // Public entry for the popup's filter command; hands the chosen option to
            // FilterSpecial.
            await FilterSpecial(option);
        }
    }
}
