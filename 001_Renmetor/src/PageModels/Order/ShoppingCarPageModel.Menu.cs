/*
 * Handles a choice from the shopping car page's menu by switching on the option's code to either
 * navigate to another page model or run a data action first. A global action flag and the page's
 * status field together act as a gate, so only one menu action runs at a time. Both are set before
 * the switch and reset in a finally block. Several branches call ValidateGuest before doing
 * anything. The address branch can download addresses from the server into the local database
 * before navigating. Errors are shown in a message box and reported to App Center Crashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.PageModels.Ecommerce;
using Renmetor.Pages.ContentViews.PopupView;

namespace Renmetor.PageModels.Order
{
    /// <summary>
    /// Shopping car page model.
    /// </summary>
    public partial class ShoppingCarPageModel : BasePageModel
    {

        /// <summary>
        /// Get the menu option selected.
        /// </summary>
        /// <param name="optionSelected">Option selected.</param>
        public async void GetMenu(OptionMenu optionSelected)
        {
            // Because the method is async void, no caller can catch its exceptions, so this outer
            // catch is where failures outside the inner handlers end up.
            try
            {
                // Repeated taps are ignored while an awaited navigation or dialog is still
                // running, because both values are set just below and only cleared when the action
                // ends.
                if (!variablesGlobal.action && status == 0)
                {
                    try
                    {
                        variablesGlobal.action = true;
                        status = 1;

                        // With a null option nothing runs, but the finally block still resets the
                        // gate.
                        if (optionSelected != null)
                        {
                            // Only codes 1 to 8 are handled; any other code falls through and does
                            // nothing.
                            switch (optionSelected.codeOption)
                            {
                                case 1:

                                    try
                                    {
                                        status = 1;

                                        // Runs before the pop, so the car update is started while
                                        // this page model is still active.
                                        UpdateShoppingCarServer();

                                        // orderInfo is handed back as the data for the page model
                                        // being returned to.
                                        await CoreMethods.PopPageModel(orderInfo, false, true);

                                        status = 0;
                                    }
                                    catch (Exception ex)
                                    {
                                        // Shows the error and reports it; status is reset here,
                                        // and the finally block resets it again along with the
                                        // global flag.
                                        await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                                        Crashes.TrackError(ex);
                                        status = 0;
                                    }
                                    break;

                                case 2:
                                    menu = false;
                                    await CoreMethods.PushPageModel<SettingPageModel>(true);
                                    break;

                                case 3:
                                    menu = false;
                                    await CoreMethods.PushPageModel<Renmetor.PageModels.Sucursales.ListaSucursalesPageModel>(true);
                                    break;

                                case 4:

                                    // If ValidateGuest returns false, the branch ends without
                                    // touching the menu flag.
                                    if (await ValidateGuest())
                                    {
                                        // Locally stored addresses are used first; the server is
                                        // only asked when none are stored.
                                        List<contactAddress> address = GetAddress();

                                        if (address.Count > 0)
                                        {

                                            menu = false;

                                            await CoreMethods.PushPageModel<Renmetor.PageModels.Ecommerce.FavoriteDirectionsPageModel>(address, false, true);

                                        }
                                        else
                                        {

                                            // Declining the question leaves the branch with no
                                            // message and no navigation.
                                            if (await new MessageBoxQuestion("Desea descargar sus direcciones favoritas?").Show())
                                            {

                                                // Addresses are requested for the connected user and
                                                // the customer's contact id.
                                                List<contactAddress> addresses = await new SyncServerModel().GetAddress(userConnected, customerModel.contactId);

                                                if (addresses != null)
                                                {

                                                    foreach (contactAddress item in addresses)
                                                    {

                                                        // A null postal code is replaced with an empty
                                                        // string before the row is stored.
                                                        item.postalCode = item.postalCode != null ? item.postalCode : "";
                                                        db.UpdateContactAddress(item);

                                                    }
                                                }

                                                // Re-reads from the local store, so the next page
                                                // gets the stored rows and not the raw downloaded
                                                // list.
                                                address = GetAddress();

                                                // The message appears when the download returned
                                                // null or still left no stored rows. For example, an
                                                // empty list from the server is not null, but
                                                // address.Count stays 0, so the message is shown.
                                                if (addresses == null || address.Count == 0)
                                                {
                                                    await new MessageBox("belneren_basic_icons_attention", MessageWithOutInfoDownload, "belneren_basic_icons_line_arrow_right").Show();
                                                }
                                                else
                                                {


                                                    menu = false;

                                                    await CoreMethods.PushPageModel<Renmetor.PageModels.Ecommerce.FavoriteDirectionsPageModel>(address, false, true);

                                                }
                                            }
                                        }

                                    }

                                    break;

                                case 5:
                                    menu = false;
                                    await CoreMethods.PushPageModel<AboutPageModel>(userConnected, false, true);

                                    break;

                                case 6:
                                    // Unlike case 4, the menu flag is cleared before guest
                                    // validation, so it is cleared even when validation fails.
                                    menu = false;

                                    if (await ValidateGuest())
                                    {
                                        await CoreMethods.PushPageModel<Renmetor.PageModels.Setting.ProfilePageModel>(true);
                                    }

                                    break;

                                case 7:
                                    menu = false;

                                    try
                                    {
                                        if (await ValidateGuest())
                                        {
                                            // Both conditions must hold before navigating. There
                                            // must be at least one active wish list row for this
                                            // customer's tenant and account, and at least one
                                            // active first-level category. Otherwise the
                                            // ValidateWishlist message is shown.
                                            if (db.GetList<WishList>(a => a.active == true && a.tenantId == customer.tenantId && a.accountId == customer.accountId).Count > 0
                                                && listCategoryOne.Where(a => a.active == true).ToList().Count > 0)
                                            {

                                                await CoreMethods.PushPageModel<Renmetor.PageModels.Ecommerce.WishListPageModel>(listCategoryOne, false, true);

                                                menu = false;
                                            }
                                            else
                                            {
                                                await new MessageBox("belneren_basic_icons_attention", ValidateWishlist, "belneren_basic_icons_line_arrow_right").Show();
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                                        Crashes.TrackError(ex);
                                        status = 0;
                                    }

                                    break;

                                case 8:
                                    menu = false;

                                    try
                                    {
                                        if (await ValidateGuest())
                                        {
                                            // Takes every stored order header for the customer's
                                            // account and tenant, with no filter on order state.
                                            List<orderHeader> orders = db.GetList<orderHeader>(a => a.accountId == customer.accountId && a.tenantId == customer.tenantId);

                                            if (orders.Count > 0)
                                            {

                                                // The history page gets a CheckOut holding a new
                                                // list built from listCategoryOne, the customer, and
                                                // the orders just read.
                                                await CoreMethods.PushPageModel<Renmetor.PageModels.Ecommerce.HistoryOrdersPageModel>(
                                                    new CheckOut
                                                    {
                                                        ProductList = listCategoryOne.ToList(),
                                                        CustomerInfo = customer,
                                                        orderHeaders = orders
                                                    }, false, true);

                                                menu = false;
                                            }
                                            else
                                            {
                                                // Reached when the customer has no stored orders at
                                                // all.
                                                await new MessageBox("belneren_basic_icons_attention", WithOutHistoryOrderMessage, "belneren_basic_icons_line_arrow_right").Show();
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                                        Crashes.TrackError(ex);
                                        status = 0;
                                    }

                                    break;

                            }
                        }
                    }
                    finally
                    {
                        // Runs after every branch, including the inner catch blocks, so the gate
                        // reopens whether the action succeeded, failed or did nothing.
                        variablesGlobal.action = false;
                        status = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when an exception escapes the inner handlers, such as in cases 2 to 6 or
                // inside an inner catch's message box. It clears the menu and pending flags before
                // reporting.
                menu = false;
                isPending = false;

                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);

                // The gate is reopened here as well, since the exception may have been thrown
                // before the inner try and its finally were entered.
                variablesGlobal.action = false;
                status = 0;
            }
        }


    }
}
