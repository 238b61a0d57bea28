/*
 * Handles taps and menu actions on the tablet main page by checking page state and then pushing
 * other page models or showing a MessageBox. Every handler uses the shared status field as a busy
 * flag. It returns at once unless status is 0, sets status to 1 while working, and puts it back to
 * 0 on each exit path, including catch blocks. This means a second tap during an awaited push or
 * dialog is ignored. Errors go to Crashes.TrackError, and most handlers also show a message.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using Renmetor.Controls;
using Renmetor.Modelo;
using Renmetor.Pages.ContentViews.PopupView;
using ModelView = Renmetor.ModelView;
using Renmetor.PageModels.Setting;
using Renmetor.PageModels.Order;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        private async void ItemTapped(ModelView.Orden orden)
        {
            try
            {
                // The guard sits inside the try, so leaving early on a busy page never touches
                // status, because it was never set here.
                if (status != 0) return;
                status = 1;
                // The tapped order is handed to InfoProductPageModel as its init data.
                await CoreMethods.PushPageModel<InfoProductPageModel>(orden, false, true);
                status = 0;
            }
            catch (Exception ex)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
                status = 0;
            }
        }

        /// <summary>
        /// Base method to search on the list product 
        /// </summary>
        private async void ExSearchText()
        {
            try
            {
                if (status != 0) return;
                status = 1;
                // This Where is deferred, so Count, OrderBy and the filter repeated on the next
                // line each scan listCategoryOne again.
                var listProduct = listCategoryOne.Where(c => q.Contains(c.genCatalogoId));
                if (listProduct.Count() > 0)
                {
                    // Example: if q holds ids 5 and 7 and three items have one of those
                    // genCatalogoId values, those three are shown sorted by sortId and
                    // quantityItem becomes 3. With no match, the shown list and quantityItem keep
                    // their previous values.
                    listViewProduct.FlowItemsSource = new ObservableCollection<ModelView.Orden>(listProduct.OrderBy(a=>a.sortId));
                    quantityItem = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).Count();
                }
                else
                {
                    await new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right").Show();
                }
                status = 0;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                status = 0;
            }
        }

        /// <summary>
        /// Validate if exist elements into the layout
        /// </summary>
        /// <param name="button">Element compile ButtonImageControl</param>
        private async void ValidateAddItemsLayout(ButtonImageControl button = null)
        {
            try
            {
                if (status != 0) return;
                status = 1;
                // Checkout needs at least one item where both cantidad and totalAmount are above
                // zero. Otherwise the handler warns, frees the flag and stops.
                if (listCategoryOne.Where(c => c.cantidad > decimal.Zero && c.totalAmount > decimal.Zero).ToList().Count() == 0)
                {
                    await new MessageBox("belneren_basic_icons_attention", MessageValidateItemsShopping, "belneren_basic_icons_line_arrow_right").Show();
                    status = 0;
                    return;
                }

                // Declining the confirmation only frees the flag. Nothing is added and no page is
                // pushed.
                var response = await new MessageBoxQuestion(question_shoppincar_confirm_message).Show();
                if (!response)
                {
                    status = 0;
                    return;
                }

                // Items are added to the cart before navigating. ProductSelected filters on
                // cantidad alone, so an item with a quantity but a zero total is still passed on.
                AddItemInShoppingCar();
                await CoreMethods.PushPageModel<ShoppingCarPageModel>(new ModelView.CheckOut
                {
                    ProductSelected = listCategoryOne.Where(c => c.cantidad > decimal.Zero).ToList(),
                    ProductList = listCategoryOne.ToList(),
                    CustomerInfo = customer
                }, false, true);
                status = 0;
            }
            catch (Exception ex)
            {
                await new MessageBox("belneren_basic_icons_attention", ValidateSelectItemMessage, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
                status = 0;
            }
        }

        /// <summary>
        /// Validate if exist user autentication login data
        /// </summary>
        private async void OpenProfile()
        {
            try
            {
                if (status != 0) return;
                status = 1;

                // ValidateGuest decides whether the profile opens. When it returns false, nothing
                // is pushed, but the flag is still cleared below.
                var validationGuest = await ValidateGuest();
                if (validationGuest)
                    await CoreMethods.PushPageModel<Setting.ProfilePageModel>(true);
                status = 0;
            }
            catch (Exception ex)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
                status = 0;
                return;
            }
        }

        /// <summary>
        /// Hanlde for Layout the notification
        /// </summary>
        private async void NotificationHanlde()
        {
            // Unlike the other handlers, this busy check sits outside the try block.
            if (status != 0) return;
            try
            {
                status = 1;
                // The list page opens only if the local db holds at least one push notification
                // for the connected user's tenantId and userLoginId. Otherwise an empty-list
                // message is shown.
                if (db.GetList<PushNotifications>(a => a.tenantId == userConnected.tenantId && a.userLoginId == userConnected.userLoginId).Count > 0)
                {
                    await CoreMethods.PushPageModel<ListPushNotificationsPageModel>(true);
                }
                else
                    await new MessageBox("belneren_basic_icons_attention", ValidateEmptyListNotification, "belneren_basic_icons_line_arrow_right").Show();
                status = 0;
            }
            catch (Exception ex)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
                status = 0;
            }
        }
        private async void ValidateGoToStaticContent()
        {
            try
            {
                if (status != 0) return;
                status = 1;
                try
                {
                    // Option code 3 is passed to the GoToPageDetail command just as a menu
                    // selection would be.
                    var optionMenu = new ModelView.OptionMenu
                    {
                        codeOption = 3
                    };
                    // The flag is cleared before Execute so the page is idle when the command
                    // runs. The finally clears it again even if Execute throws.
                    status = 0;
                    GoToPageDetail.Execute(optionMenu);
                }
                finally
                {
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                // The flag is reset before the awaited error dialog, so the page is usable again
                // while the dialog is open.
                status = 0;
                await new MessageBox("belneren_basic_icons_attention", ErrorSyncMessage, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
            }
        }
    }
}
