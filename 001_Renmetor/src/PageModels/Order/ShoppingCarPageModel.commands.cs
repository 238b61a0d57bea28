/*
 * Delegate targets for the shopping cart page: search text, the sort menu and toggling a product
 * in the wish list. Wish-list changes are written to the local db first, then sent to the server
 * through Services.RestClient. The product's isWishList and iconWishList are updated so the row
 * shows the new state. The status field shared with the sort code blocks a second tap while a
 * toggle is still running.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Renmetor.Datos;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Pages.ContentViews.PopupView;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {
        #region Methods and Metods for Invoke Delegate
        /// <summary>
        /// Passes the search text on to FilterListProduct.
        /// </summary>
        private async void NewSearchResult(string obj)
        {
            FilterListProduct(obj);
            return;
        }

        /// <summary>
        /// Show options of Orders
        /// </summary>
        /// <returns></returns>
        private Task Order()
        {
            // OrderList runs inside Task.Run, so the returned task completes once the menu has
            // been handled or cancelled.
            return Task.Run(async () =>
            {
                await OrderList();
            });
        }

        /// <summary>
        /// Event Product Selected 
        /// </summary>
        /// <param name="productSelected"></param>
        private async void ProductSelected(Orden productSelected)
        {
            try
            {
                // Taps that arrive while status is 1 are ignored until the current toggle
                // finishes.
                if(status == 0)
                {
                    status = 1;

                    // The toggle continues only when ValidateGuest returns true; either way status
                    // is reset afterwards.
                    if (await ValidateGuest())
                    {
                        if (productSelected.isWishList)
                        {
                            // Only the local row for this item and the connected user's tenant is
                            // removed. A missing row is skipped, and the server delete is sent
                            // anyway.
                            WishList itemWish = db.Get<WishList>(a => a.itemId == productSelected.itemId && a.tenantId == userConnected.tenantId);


                            if (itemWish != null)
                            {
                                db.Delete(itemWish);//Se borra un item de la lista de seguimiento 
                            }

                            Services.RestClient.Get<string>($"{Helpers.Constants.DeleteWishList}?itemId={productSelected.itemId}&accountId={Client.accountId}&tenantId={userConnected.tenantId}", userConnected.userName, userConnected.password);
                           
                            productSelected.isWishList = false;
                            productSelected.iconWishList = "heart";

                            MessageBox message1 = new MessageBox("belneren_basic_icons_ok", RemoveItemInWishList, "belneren_basic_icons_line_arrow_right");
                            await message1.Show();
                        }
                        else
                        {
                            // The local record copies the product's price, image and category
                            // fields so the wish list can show it without the product data.
                            var itemWishList = new WishList
                            {
                                active = true,
                                code = productSelected.code,
                                genCatalogoId = productSelected.genCatalogoId,
                                imageDefault = productSelected.FotoProducto64,
                                itemId = productSelected.itemId,
                                listPrice = productSelected.precio,
                                tenantId = productSelected.tenantId,
                                accountId = Client.accountId,
                                name = productSelected.name,
                                Departamento = productSelected.Departamento,
                                Familia = productSelected.Familia,
                                Linea = productSelected.Linea,
                                SubLinea = productSelected.SubLinea
                            };
                            db.Insert(itemWishList);

                            var item_server = new Renmetor.Modelo.SQL.WishListServer()
                            {
                                accountId = Client.accountId,
                                active = true,
                                createdById = userConnected.userLoginId,
                                insertDateTime = DateTime.Now,
                                itemId = productSelected.itemId,
                                tenantId = productSelected.tenantId
                            };

                            // The post to the server runs in the background and is not awaited.
                            // The heart icon and the confirmation appear without waiting for the
                            // server.
                            Task.Run(new Func<Task>(async () =>
                            {
                                await Services.RestClient.Post<WishList>(Helpers.Constants.PostWishtList, item_server, userConnected.userName, userConnected.password);

                            }));

                            productSelected.isWishList = true;
                            // "heartRed" marks an item in the wish list and "heart" an item that
                            // is not.
                            productSelected.iconWishList = "heartRed";

                            MessageBox message = new MessageBox("belneren_basic_icons_ok", AddItemInWishList, "belneren_basic_icons_line_arrow_right");
                            await message.Show();
                        }
                    }

                    status = 0;
                }
               
            }catch(Exception ex)
            {
                // The error message is shown before the exception is logged, and status is cleared
                // so the user can try again.
                MessageBox messageError = new MessageBox("belneren_basic_icons_attention", ErrorWishList, "belneren_basic_icons_line_arrow_right");
                await messageError.Show();

                Crashes.TrackError(ex);

                status = 0;
            }
        }



        #endregion

    }
}
