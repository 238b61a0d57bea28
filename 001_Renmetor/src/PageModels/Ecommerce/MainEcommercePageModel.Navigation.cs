/*
 * Event handlers for the ecommerce main page that open the notification list, filter the product
 * list by category, open a product's details and open the profile. All four share the `status`
 * field as a busy flag: a call runs only when it is 0, sets it to 1 while its awaited work runs,
 * and puts it back to 0 afterwards, so repeated taps are dropped meanwhile. On any exception each
 * one shows the generic error box, reports the exception to App Center Crashes and resets
 * `status`, so the page never stays locked.
 */
using System;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.PageModels.Setting;
using Renmetor.Pages.ContentViews.PopupView;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        /// <summary>
        /// Being async void, this handler cannot hand exceptions to its caller, so the try/catch is
        /// the only place a failure is handled.
        /// </summary>
        public async void OnClickNotification(object sender, EventArgs e)
        {
            try
            {
                if (status == 0)
                {
                    status = 1;
                    // Reads the stored notifications for the connected user's tenant and login; a
                    // null result and an empty list both show the same VALIDATE_PUSH message.
                    var countNotificaciones = db.GetList<PushNotifications>(a => a.tenantId == userConnected.tenantId && a.userLoginId == userConnected.userLoginId);
                    if (countNotificaciones != null)
                    {
                        if (countNotificaciones.Count > 0)
                            await CoreMethods.PushPageModel<ListPushNotificationsPageModel>(true);
                        else
                            await new MessageBox("belneren_basic_icons_attention", VALIDATE_PUSH, "belneren_basic_icons_line_arrow_right").Show();
                    }
                    else
                        await new MessageBox("belneren_basic_icons_attention", VALIDATE_PUSH, "belneren_basic_icons_line_arrow_right").Show();

                    // Reset only after the navigation or message box has finished awaiting, so
                    // taps during it are ignored.
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout,
                    "belneren_basic_icons_line_arrow_right").Show();

                Crashes.TrackError(ex);
                status = 0;
            }
        }
        public async void SearchCategoryItems()
        {
            try
            {

                if(status == 0)
                {
                    status = 1;
                    // Keeps items whose genCatalogoId appears in `q`; for example, if `q` holds 3
                    // and 5, only items from those catalogs are shown. The filter is a lazy query
                    // and is run again for the count, the binding and `quantityItem`.
                    var search = listCategoryOne.Where(c => q.Contains(c.genCatalogoId));
                    if (search.Count() > 0)
                    {
                        // Shown in ascending sortId order; `quantityItem` gets the number of
                        // matches.
                        listViewProduct.ItemsSource = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).OrderBy(c => c.sortId);
                        quantityItem = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).Count();
                    }
                    else
                        await new MessageBox("belneren_basic_icons_attention",
                            MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right").Show();

                    status = 0;
                }
            }
            catch (Exception ex)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout,
                    "belneren_basic_icons_line_arrow_right").Show();

                Crashes.TrackError(ex);
                status = 0;
            }
        }
        public async void OpenInfoProduct(Orden orden)
        {
            try
            {
                if (status == 0)
                {
                    status = 1;

                    // The selected order is handed to the product detail page as its init data.
                    await CoreMethods.PushPageModel<InfoProductPageModel>(orden, false, true);

                    status = 0;
                }
            }
            catch (Exception ex)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
                status = 0;
            }
        }
        public async void OnClickProfile(object sender, EventArgs e)
        {
            try
            {
                if (status == 0)
                {
                    status = 1;

                    // When ValidateGuest returns false no page is pushed, but `status` is still
                    // reset below.
                    if (await ValidateGuest())
                        await CoreMethods.PushPageModel<ProfilePageModel>(true);

                    status = 0;
                }
            }
            catch (Exception ex)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
                status = 0;
            } 
        }
    }
}
