/*
 * Handles product actions on the order-edit page: showing a product's images in a full-screen
 * carousel, narrowing the product list to items in list_itemId, adding or removing a product's
 * wish-list entry, and going back to the main ecommerce page. SearchProductsWithOutItems,
 * ChangeWishList and CancelOrder share the status field as a busy flag. Each returns at once
 * unless status is 0, sets it to 1 while working, and resets it to 0 when done or after an error
 * has been shown and sent to Crashes. Wish-list changes update the local db and the Orden's flag
 * and icon straight away, while the server post and the reload of active wish-list rows run on a
 * background task.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using Plugin.Permissions.Abstractions;
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.PageModels.Products;
using Renmetor.Helpers;
using Renmetor.Services;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class EditOrderPageModel : BasePageModel
    {
        // This page shows no wish list; the list refreshed below stays detached.
        ListView listWishList = new ListView();

        public async void OpenImageFullScreen(Orden product)
        {
            // The query takes only active images of this item for the user's tenant and leaves out
            // the default image, because product.source is added separately.
            var resulProductImages = db.GetList<vw_ImagenesProducto>(a => a.tenantId == userConnected.tenantId && a.itemId == product.itemId
                                                                           && a.genImagenesProductoId != product.defaultImageId && a.active == true);

            var imagesCarousel = new ObservableCollection<Carrete>();

            if (resulProductImages.Count > 0)
            {
                // The product's own image goes first, and index 0 below opens the full-screen page
                // on it; with two extra rows the carousel holds three images.
                imagesCarousel.Add(new Carrete { source = product.source });

                foreach (var item in resulProductImages)
                {
                    // A URL that does not parse as an absolute URI is skipped, so the carousel can
                    // hold fewer images than rows returned.
                    if (!Uri.TryCreate(item.URLImagen, UriKind.Absolute, out var imageUri))
                        continue;
                    var source = ImageSource.FromUri(imageUri);
                    imagesCarousel.Add(new Carrete { source = source });
                }
            }
            else
                imagesCarousel.Add(new Carrete { source = product.source });

            var index = 0;

            await CoreMethods.PushPageModel<FullScreenImagePageModel>(
                new ParameterCarrete { position = index, Images = imagesCarousel, product = product });
        }

        public async void SearchProductsWithOutItems()
        {
            try
            {
                // Busy guard: a second tap while a call is running is ignored.
                if (status != 0)
                    return;

                status = 1;

                // Only products whose genCatalogoId appears in list_itemId are kept. For example,
                // with five products of which two match, the list shows two and quantityItem
                // becomes 2.
                if (orderInfo.ProductList.Where(a => list_itemId.Contains(a.genCatalogoId)).Count() > 0)
                {
                    listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => list_itemId.Contains(a.genCatalogoId));
                    quantityItem = orderInfo.ProductList.Where(a => list_itemId.Contains(a.genCatalogoId)).Count();
                }
                else
                    await new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems,
                        "belneren_basic_icons_line_arrow_right").Show();

                // Reached only after the message box is dismissed, so the flag stays set while the
                // message is open.
                status = 0;
            }
            catch (Exception ex)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout,
                "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
                status = 0;
            }
        }

		public async void ChangeWishList(Orden productSelected)
		{
			try
			{
                if (status != 0)
                    return;

                status = 1;

                // The current flag picks the direction: true removes the entry, false adds it.
                if (productSelected.isWishList)
                {
                    // Removal touches only the local database. If no row matches the item and
                    // tenant, nothing is deleted, but the flag is still cleared below.
                    var result = db.Get<WishList>(a => a.itemId == productSelected.itemId && a.tenantId == userConnected.tenantId);

                    if (result != null)
                        db.Delete(result);

                    // The reload is not awaited, so it runs alongside the message box. ItemsSource
                    // is assigned through BeginInvokeOnMainThread because the task runs off the UI
                    // thread.
                    Task.Run(async () =>
                    {
                        var resultWishList = db.GetList<WishList>(a => a.active == true);

                        if (resultWishList != null)
                        {
                            Device. BeginInvokeOnMainThread(() =>
                            {
                                listWishList.ItemsSource = resultWishList;
                            });
                        }
                    });

                    productSelected.isWishList = false;
                    productSelected.iconWishList = "heart";

                    await new MessageBox("belneren_basic_icons_ok", RemoveItemInWishList,
                        "belneren_basic_icons_line_arrow_right").Show();
                    
                }   
                else
                {
                    // The local row copies the product's name, price, image and category fields,
                    // and takes its accountId from customerModel.
                    var wishList = new WishList
                    {
                        active = true,
                        code = productSelected.code,
                        genCatalogoId = productSelected.genCatalogoId,
                        imageDefault = productSelected.FotoProducto64,
                        itemId = productSelected.itemId,
                        listPrice = productSelected.precio,
                        tenantId = productSelected.tenantId,
                        accountId = customerModel.accountId,
                        name = productSelected.name,
                        Departamento = productSelected.Departamento,
                        Familia = productSelected.Familia,
                        Linea = productSelected.Linea,
                        SubLinea = productSelected.SubLinea
                    };
                    // The local insert happens before the server post, so the row stays even if
                    // the post fails.
                    db.Insert(wishList);

                    // The server payload carries only ids, the creating user and a timestamp, not
                    // the product details.
                    var item_server = new WishListServer
                    {
                        accountId = customerModel.accountId,
                        active = true,
                        createdById = userConnected.userLoginId,
                        insertDateTime = DateTime.Now,
                        itemId = productSelected.itemId,
                        tenantId = productSelected.tenantId
                    };

                    Task.Run(async () =>
                    {
                        // Exceptions inside the un-awaited task cannot reach the outer catch, so
                        // they are tracked here and the user sees no message.
                        try
                        {
                            await RestClient.Post<WishList>(Constants.PostWishtList, item_server, userConnected.userName, userConnected.password);

                            var resultWishList = db.GetList<WishList>(a => a.active == true);

                            if (resultWishList != null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    listWishList.ItemsSource = resultWishList;
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                        }
                    });

                    // The flag and icon change at once, without waiting for the server call.
                    productSelected.isWishList = true;
                    productSelected.iconWishList = "heartRed";

                    await new MessageBox("belneren_basic_icons_ok", AddItemInWishList,
                        "belneren_basic_icons_line_arrow_right").Show();
                }

                status = 0;
			}
            catch(Exception ex)
            {
                // Any exception before the reset lands here, and status is cleared so the page
                // does not stay locked.
                await new MessageBox("belneren_basic_icons_attention", ErrorWishList,
                                     "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
                status = 0;
            }
        }

        public async void CancelOrder()
        {
            if (status != 0)
                return;

            status = 1;

            try
            {
                // The main ecommerce page model receives a new collection built from the current
                // product list.
                await CoreMethods.PushPageModel<MainEcommercePageModel>(
                    new ObservableCollection<Orden>(orderInfo.ProductList));
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout,
                                     "belneren_basic_icons_line_arrow_right").Show();
            }

            // Runs after both success and failure, because the catch does not return.
            status = 0;
        }
    }
}
