/*
 * Handles removing a product from the order being edited and re-sorting the visible product list.
 * Item_Delete zeroes an item's quantity and promotion fields and deletes its matching ShoppingCar
 * row from db. It then rebuilds the list view, the balance, the item count and the pending flag
 * from the products whose cantidad is above zero. The tap handlers pass the tapped control to the
 * family, line and sub-line commands. OnSortTapped reorders the same filtered list by the option
 * picked in an action sheet.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using Renmetor;
using Xamarin.Forms;
using Renmetor.Modelo;
using System.Collections.ObjectModel;
using Renmetor.ModelView;
using Renmetor.Modelo.SQL;
using Renmetor.Datos;
using Renmetor.Services;
using Renmetor.Helpers;
using Renmetor.Controls;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class EditOrderPageModel : BasePageModel
    {
        private async Task<bool> Item_Delete(Orden item)
        {
            // Gray icons and empty promotion text put the item back to its unselected look.
            item.minus = "minusGray";
            item.plus = "plusGray";
            item.promString = "";
            item.totalPromString = "";

            item.cantidad = 0;
            item.totalAmount = 0;
            item.prom = 0;
            item.IsSelected = false;

            // The cart row must match both itemId and tenantId; when none exists, only the
            // in-memory item is reset.
            var item_server = db.Get<ShoppingCar>(q => q.itemId == item.itemId && q.tenantId == item.tenantId);

            if (item_server != null)
            {
                db.Delete(item_server);
            }

            // Because cantidad was set to 0 above, the removed item drops out of this filter and
            // out of listCategoryOne, so balance and quantityItem no longer count it.
            listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0).OrderBy(p => p.name);
            listCategoryOne = new ObservableCollection<Orden>(orderInfo.ProductList.Where(a => a.cantidad > 0));

            balance = promotion.calcularBalance(listCategoryOne);
            quantityItem = orderInfo.ProductList.Where(a => a.cantidad > 0).Count();

            shoppingCarItem = ShoppingCarItem();
            // isPending stays true while ShoppingCarItem still reports at least one cart item.
            isPending = shoppingCarItem > 0 ? true : false;

            return true;
        }

        bool OtxtSearch_func(Orden c)
        {
            // Matches products whose genCatalogoId is in list_itemId; the two variants below run
            // the same check.
            return list_itemId.Contains(c.genCatalogoId);
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
            // The cast throws if the sender is not a ButtonImageControl.
            ButtonImageControl btn = (ButtonImageControl)sender;

            FamiliaCommand?.Execute(btn);
        }

        void Handle_Tapped1(object sender, System.EventArgs e)
        {
            ButtonImageControl btn = (ButtonImageControl)sender;

            LineaCommand?.Execute(btn);
        }

        void Handle_Tapped2(object sender, System.EventArgs e)
        {
            StackLayout btn = (StackLayout)sender;

            SubLineaCommand?.Execute(btn);
        }

        bool OtxtSearch_func1(Orden c)
        {
            return list_itemId.Contains(c.genCatalogoId);
        }

        bool OtxtSearch_func2(Orden c)
        {
            return list_itemId.Contains(c.genCatalogoId);
        }

        async void OnSortTapped(object sender, EventArgs e)
        {
            // A null result, or the cancel text, matches no branch and leaves the list as it was.
            var ret = await CoreMethods.DisplayActionSheet(OrderByTitle, stringCancel, null, Most_sold, Alphabetical_order, ImagesTitle, Priority);

            if (ret != null)
            {
                if (ret.Equals(Alphabetical_order))
                {
                    listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0).OrderBy(p => p.name);
                }
                else if (ret.Equals(Most_sold))
                {
                    listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0).OrderByDescending(p => p.lastQuantity);
                }
                else if (ret.Equals("Imagenes") || ret.Equals("Images"))
                {
                    listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0).OrderBy(p => p.defaultImageId);
                }
                else if (ret.Equals("Prioridad") || ret.Equals("Priority"))
                {
                    listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0).OrderBy(p => p.priority);
                }
            }
        }
    }
}
