/*
 * Event handlers for the shopping cart's rows: changing a quantity, deleting, toggling selection
 * and opening the profile or product detail page. The quantity handlers let `validate` change the
 * `Orden` first, then recompute `balance` and `shoppingCarItem` from `listCategoryOne`. They start
 * `CompleteInfo` on the thread pool without awaiting it. Several handlers share the `status` field
 * as a busy flag, with 0 for idle and 1 for busy, so a second tap while one is running is dropped.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using FreshMvvm;
using Humanizer;
using Renmetor.ModelView;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Pages.Order;
using Renmetor.PageModels.Setting;
using Renmetor.Pages;
using Renmetor.Helpers;
using Microsoft.AppCenter.Crashes;
using Renmetor.PageModels.Products;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {


        private async void AlterItem(Orden orden)
        {
            validate.PlusList(orden);
            // The list is rebuilt from `orderInfo.ProductList` with only the lines whose quantity
            // is above zero, so the balance and item count below never include emptied lines.
            listCategoryOne = new System.Collections.ObjectModel.ObservableCollection<Renmetor.ModelView.Orden>(orderInfo.ProductList.Where(a => a.cantidad > 0));
            balance = promotion.calcularBalance(listCategoryOne);

            shoppingCarItem = validate.ShoppingCarItem(listCategoryOne);

            // Not awaited, so the handler returns before `CompleteInfo` finishes, and any
            // exception it throws is not seen by this method.
            Task.Run(() => CompleteInfo(orden));
        }

        private async void AlterDisminuir(Renmetor.ModelView.Orden orden)
        {
            try
            {
                // The quantity and total are saved before `MinusList` changes them, so they can be
                // put back if the delete below returns false.
                var cantidad = orden.cantidad;
                var amount = orden.totalAmount;

                validate.MinusList(orden);
                // For example, a line at quantity 1 drops to 0 here. If `DeleteItem` returns
                // false, the line goes back to 1 with its old total, and the minus and plus
                // markers are reset.
                if (orden.cantidad == 0)
                {

                    if (!await DeleteItem(orden))
                    {
                        orden.cantidad = cantidad;
                        orden.minus = "minus";
                        orden.plus = "plus";
                        orden.totalAmount = amount;
                    }


                }
                else
                {
                    Task.Run(() => CompleteInfo(orden));


                }
                // This uses the existing `listCategoryOne` and does not rebuild it from
                // `orderInfo` as `AlterItem` does.
                shoppingCarItem = validate.ShoppingCarItem(listCategoryOne);

                balance = promotion.calcularBalance(listCategoryOne);
            }
            catch (Exception e)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(e);
            }

        }

        private async void AletIncrementar(Orden orden)
        {
            // If another guarded handler has set `status` to 1, the tap is ignored.
            if (status == 0)
            {
                try
                {
                    status = 1;
                    // The restore value comes from the `cantidad_original` field, not from the
                    // line's current quantity.
                    var cantidad = cantidad_original;
                    var amount = orden.totalAmount;

                    await validate.CompleteList(orden);
                    if (orden.cantidad == 0)
                    {
                        if (!await DeleteItem(orden))
                        {
                            orden.cantidad = cantidad;
                            orden.minus = "minus";
                            orden.plus = "plus";
                            orden.totalAmount = amount;
                        }


                    }
                    else
                    {
                        Task.Run(() => CompleteInfo(orden));

                    }

                    balance = promotion.calcularBalance(listCategoryOne);
                    // `status` is cleared on both the success and error paths. If either reset
                    // were skipped, every later guarded tap would be ignored.
                    status = 0;
                }
                catch (Exception err)
                {

                    await new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right").Show();
                    Crashes.TrackError(err);
                    status = 0;
                }
            }
        }

        async void ChangeSelection(object obj)
        {
            try
            {
                // Objects that are not an `Orden` are ignored.
                if (obj is Orden item)
                {
                    item.IsSelected = !item.IsSelected;

                }

            }
            catch (Exception e)
            {
                await new MessageBox("belneren_basic_icons_attention", ErrorRemoveItemMessage, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(e);
            }
        }
        async void RemoveItem(Orden item)
        {
            if (status == 0)
            {
                try
                {
                    status = 1;
                    // The bool result of `DeleteItem` is not used here. Only an exception triggers
                    // the error message.
                    await DeleteItem(item);
                    status = 0;
                }
                catch (Exception e)
                {
                    await new MessageBox("belneren_basic_icons_attention", ErrorRemoveItemMessage, "belneren_basic_icons_line_arrow_right").Show();
                    status = 0;
                    Crashes.TrackError(e);
                }
            }
        }
        private async void ShowLayout()
        {
            if (status == 0)
            {
                try
                {
                    status = 1;
                    await CoreMethods.PushPageModel<ProfilePageModel>(true);
                    status = 0;
                }
                catch (Exception ex)
                {
                    await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                    Crashes.TrackError(ex);

                    status = 0;
                }
            }
        }
        /// <summary>
        /// Opens product detail for the tapped line. The busy flag stays set until the navigation
        /// call completes.
        /// </summary>
        async void GoDetalleArticulo(Orden orden)
        {
            if (status == 0)
            {

                try
                {
                    status = 1;
                    await CoreMethods.PushPageModel<ProductDetailPageModel>

        (new Renmetor.ModelView.CheckOut
                    {
                        ProductSelected = listCategoryOne.Where(a => a.cantidad > 0).ToList(),
                        ProductList = listCategoryOne.ToList(),
                        producto = orden
                    });
                    status = 0;
                }
                catch (Exception er)
                {
                    await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                    Crashes.TrackError(er);
                    status = 0;

                }
            }
        }
    }
}
