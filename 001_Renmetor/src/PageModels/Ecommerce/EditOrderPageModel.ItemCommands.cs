/*
 * Item-level command handlers for the order-editing page model: they toggle selection, change a
 * line's quantity, remove lines, navigate to product info or back, and filter the product list by
 * sub-line. Quantity changes go through `validate`; when a line's quantity reaches zero it is
 * passed to DeleteItem, and a false result restores the saved quantity, total and minus/plus
 * values. Non-zero changes are logged on a background task, then balance is recomputed from
 * listCategoryOne by promotion.calcularBalance. The shared `status` field is a busy flag: handlers
 * that check it run only when it is 0, hold it at 1 across the await, and reset it on success or
 * in the catch. Errors go to Crashes.TrackError and are shown in a MessageBox popup.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Humanizer;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Renmetor.Controls;
using Renmetor.Datos;
using Renmetor.Language;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class EditOrderPageModel : BasePageModel
    {
        private async void OnGoToInfoProductButtonClicked(Orden orden)
        {
            // Hands the tapped order line to the info page model as its init data.
            await CoreMethods.PushPageModel<InfoProductPageModel>(orden, false, true);
        }


        private async void ToggleListItem(object obj)
        {
            try
            {
                // Arguments that are not an Orden are ignored; flipping IsSelected toggles the
                // line.
                if (obj is Orden order)
                    order.IsSelected = !order.IsSelected;
            }
            catch (Exception error)
            {
                var popView = new MessageBox("belneren_basic_icons_attention", ErrorRemoveItemMessage, "belneren_basic_icons_line_arrow_right");
                await popView.Show();
                Crashes.TrackError(error);
            }
        }

        public async void RemoveOneItem(Orden item)
        {
            try
            {
                // A second tap while DeleteItem is still awaited sees status 1 and is dropped.
                if (status == 0)
                {
                    status = 1;
                    bool result = await DeleteItem(item);
                    // Reset only after DeleteItem returns; the catch also resets it, so a failure
                    // does not leave the handler locked.
                    status = 0;
                }

            }
            catch (Exception error)
            {
                Crashes.TrackError(error);
                var popView = new MessageBox("belneren_basic_icons_attention", ErrorRemoveItemMessage, "belneren_basic_icons_line_arrow_right");
                await popView.Show();
                status = 0;
            }

        }

        private async void MinusElement(Orden orden)
        {
            try
            {
                // Saved before MinusList mutates orden, so they can be put back if the deletion is
                // refused.
                decimal cantidad_temp = orden.cantidad;
                decimal totalAmount_temp = orden.totalAmount;

                validate.MinusList(orden);
                if (orden.cantidad == 0)
                {
                    bool result = await DeleteItem(orden);

                    // For example, a quantity of 1 taken to 0 whose deletion returns false goes
                    // back to 1 with its previous totalAmount.
                    if (result == false)
                    {
                        orden.cantidad = cantidad_temp;
                        // The minus and plus strings are set back to their plain values along with
                        // the restored quantity.
                        orden.minus = "minus";
                        orden.plus = "plus";
                        orden.totalAmount = totalAmount_temp;
                    }

                }
                else
                {
                    // Not awaited, so the UI continues at once; an exception inside this task is
                    // not caught by the surrounding try. Action code 2 is logged with the new
                    // quantity.
                    Task.Run(() =>
                    {
                        this.log.ModifyAction(userConnected, 2, variablesGlobal.current_employee.accountId.Value, quantity: orden.cantidad, orden.itemId);
                    });
                }

                // Runs after both branches, so the cart indicator and balance reflect either the
                // deletion or the new quantity.
                shoppingCarItem = ShoppingCarItem();
                balance = promotion.calcularBalance(listCategoryOne);

            }
            catch (Exception error)
            {
                Crashes.TrackError(error);
                var popView = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await popView.Show();
            }
        }

        private async void OnAddOneItemfromProductPageButtonClicked(Orden orden)
        {
            validate.PlusList(orden);
            // listCategoryOne is rebuilt from orderInfo.ProductList keeping only lines with
            // quantity above 0, so a product raised from 0 now appears; this must happen before
            // the balance is computed from it.
            listCategoryOne = new ObservableCollection<Orden>(orderInfo.ProductList.Where(a => a.cantidad > 0));
            balance = promotion.calcularBalance(listCategoryOne);
            shoppingCarItem = ShoppingCarItem();

            Task.Run(() =>
            {
                this.log.ModifyAction(userConnected, 2, variablesGlobal.current_employee.accountId.Value, quantity: orden.cantidad, orden.itemId);
            });

        }

        private async void OnRemoveOneItemfromProductPageButtonClicked(Orden orden)
        {

            try
            {
                if (status == 0)
                {
                    status = 1;
                    // Returns to the previous page with orderInfo; the status guard stops a double
                    // tap from popping twice.
                    await CoreMethods.PopPageModel(orderInfo);
                    status = 0;
                }

            }
            catch (Exception error)
            {
                Crashes.TrackError(error);
                var popView = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await popView.Show();
                status = 0;
            }

        }


        private async void OnCompletedListButtonClicked(Orden orden)
        {

            try
            {
                if (status == 0)
                {
                    status = 1;

                    // The restore value comes from the page model's cantidad_original field rather
                    // than from orden.
                    decimal cantidad_original = this.cantidad_original;
                    decimal totalAmount_temp = orden.totalAmount;

                    await validate.CompleteList(orden);

                    // Only this branch can delete; any other quantity is kept and logged.
                    if (orden.cantidad == 0)
                    {
                        bool result = await DeleteItem(orden);
                        if (result == false)
                        {
                            orden.cantidad = cantidad_original;
                            orden.minus = "minus";
                            orden.plus = "plus";
                            orden.totalAmount = totalAmount_temp;
                        }
                    }
                    else
                    {
                        Task.Run(() =>
                        {
                            this.log.ModifyAction(userConnected, 2, variablesGlobal.current_employee.accountId.Value, quantity: orden.cantidad, orden.itemId);
                        });

                    }

                    balance = promotion.calcularBalance(listCategoryOne);

                    // Cleared only after every step finished; on an exception the catch clears it
                    // instead.
                    status = 0;
                }
            }
            catch (Exception error)
            {
                Crashes.TrackError(error);
                var popView = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await popView.Show();
                status = 0;
            }

        }

        private async void OnRemoveItemfromProducttPageButtonClicked(Orden orden)
        {
            // The flag is set before the try, and the catch clears it, so a failed pop still frees
            // later taps.
            if (status == 0)
            {
                status = 1;
                try
                {
                    await CoreMethods.PopPageModel(orderInfo);
                    status = 0;
                }
                catch (Exception error)
                {
                    Crashes.TrackError(error);
                    var popView = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                    await popView.Show();
                    status = 0;
                }
            }
        }

        private async void OnButtonMenuCategoryPressed(ButtonImageControl button)
        {
            try
            {
                StackLayout contentView = (StackLayout)((StackLayout)button.Parent).Parent;
                // ClassId carries the sub-line id as text; a non-numeric value throws and is
                // handled by the catch, while a null value converts to 0.
                int id = Convert.ToInt32(button.ClassId);

                genCategory = "SubLine";
                list_itemId = ArbolCatalogo.Where(a => a.genSubLineaId == id).Select(a => a.genCatalogoId);

                listViewProduct.ItemsSource = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId));
                quantityItem = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId)).Count();
                // Hides the category menu so the filtered product list is shown.
                menuCategory = false;
            }
            catch (Exception error)
            {
                Crashes.TrackError(error);
                var popView = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await popView.Show();
            }
        }
    }
}
