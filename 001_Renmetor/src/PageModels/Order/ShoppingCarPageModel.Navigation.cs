using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Renmetor.Datos;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Products;
using Renmetor.PageModels.Setting;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using ZXing.Mobile;
using Plugin.Messaging;
using Humanizer;
using Rg.Plugins.Popup.Services;
using Plugin.DeviceInfo;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {
        #region CarView Events

        /// <summary>
        /// Opens the notifications list only when the connected user has at least one stored push
        /// notification; otherwise it shows a notice. While it runs, status is 1, so repeated taps
        /// return at once until status goes back to 0 on either path.
        /// </summary>
        private async void ShowPushNotifications()
        {
            if (status != 0)
                return;

            try
            {
                status = 1;

                // The local query filters on both tenantId and userLoginId, so notifications
                // stored for another login in the same tenant do not count.
                var query = db.GetList<PushNotifications>(a => a.tenantId == this.userConnected.tenantId && a.userLoginId == this.userConnected.userLoginId);

                if (query.Count > 0)
                    await CoreMethods.PushPageModel<ListPushNotificationsPageModel>(true);
                else
                {
                    MessageBox errorMsg = new MessageBox("belneren_basic_icons_attention", ValidateEmptyListNotification, "belneren_basic_icons_line_arrow_right");
                    await errorMsg.Show();
                }
                status = 0;
            }
            catch (Exception E)
            {
                // Status is reset to 0 after any exception too, so the command can be tried again.
                MessageBox errorMsg = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await errorMsg.Show();
                Crashes.TrackError(E);
                status = 0;
            }
        }

        /// <summary>
        /// The id argument is not read here; the method navigates to the wish list page and passes
        /// listCategoryOne.
        /// </summary>
        async void EditItem(int id)
        {
            if (status != 0)
                return;

            try
            {
                // The inner finally resets status even when ValidateGuest or the navigation
                // throws, before the outer catch reports the error and resets it again.
                try
                {
                    status = 1;

                    // Nothing further happens when ValidateGuest returns false.
                    if (await ValidateGuest())
                    {
                        var wishListDefault = db.GetList<WishList>(a => a.active &&
                                                                         a.tenantId == this.customerModel.tenantId &&
                                                                         a.accountId == this.customer.accountId);
                        // Two things are required: an active wish list for this customer's account
                        // and at least one entry in listCategoryOne. An existing wish list with an
                        // empty listCategoryOne still shows the ValidateWishlist message.
                        if (wishListDefault.Count > 0 && listCategoryOne.ToList().Count > 0)
                        {
                            await CoreMethods.PushPageModel<WishListPageModel>(listCategoryOne);
                            // menu is cleared only after the wish list page has been pushed.
                            menu = false;
                        }
                        else
                        {
                            MessageBox errorMsg = new MessageBox("belneren_basic_icons_attention", ValidateWishlist, "belneren_basic_icons_line_arrow_right");
                            await errorMsg.Show();
                        }
                    }
                }
                finally
                {
                    status = 0;
                }
            }
            catch (Exception E)
            {
                MessageBox errorMsg = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await errorMsg.Show();
                Crashes.TrackError(E);
                status = 0;
            }

        }

        /// <summary>
        /// Builds the image gallery for one cart line and opens it full screen; unlike the other
        /// handlers it neither checks nor sets status.
        /// </summary>
        async void showImageByItemId(Orden product)
        {
            // The product's default image is excluded because it is added first from
            // product.source.
            List<Modelo.SQL.vw_ImagenesProducto> list = db.GetList<Modelo.SQL.vw_ImagenesProducto>(a => a.tenantId == this.userConnected.tenantId
                                                                                                  && a.itemId == product.itemId
                                                                                                  && a.genImagenesProductoId != product.defaultImageId
                                                                                                  && a.active);

            ObservableCollection<Carrete> listCarrete = new ObservableCollection<Carrete>();

            // Example: three active extra images, one with a URL that is not absolute, give a
            // gallery of three entries: the product's own source plus the two valid ones.
            if (list.Count > 0)
            {
                listCarrete.Add(new Carrete
                {
                    source = product.source
                });

                foreach (var item in list)
                {
                    // Entries whose URLImagen is not a well-formed absolute URI are skipped rather
                    // than added.
                    if (!Uri.TryCreate(item.URLImagen, UriKind.Absolute, out var imageUri))
                        continue;
                    ImageSource source = ImageSource.FromUri(imageUri);
                    listCarrete.Add(new Carrete
                    {
                        source = source
                    });
                }
            }
            else
            {
                // With no extra images, the gallery holds only the product's own image.
                listCarrete.Add(new Carrete
                {
                    source = product.source
                });
            }

            // Position 0 opens the viewer on the first entry, which in both branches is the
            // product's own source.
            int position = 0;
            await CoreMethods.PushPageModel<FullScreenImagePageModel>(new ParameterCarrete
            {
                position = position,
                Images = listCarrete,
                product = product
            });
        }

        /// <summary>
        /// Narrows the visible cart list to products whose genCatalogoId appears in list_itemId.
        /// Example: five products, two of them with ids in list_itemId, set ItemsSource to those
        /// two and quantityItem to 2.
        /// </summary>
        async void FilterProductList()
        {
            if (status != 0)
                return;

            try
            {
                status = 1;

                if (orderInfo.ProductList.Where(c => list_itemId.Contains(c.genCatalogoId)).Count() > 0)
                {
                    // ItemsSource receives a deferred LINQ query rather than a list, so it is
                    // evaluated against orderInfo.ProductList and list_itemId each time it is
                    // enumerated.
                    listViewProduct.ItemsSource = orderInfo.ProductList.Where(c => list_itemId.Contains(c.genCatalogoId));
                    quantityItem = orderInfo.ProductList.Where(c => list_itemId.Contains(c.genCatalogoId)).Count();
                }
                else
                {
                    // When nothing matches, ItemsSource and quantityItem keep their previous
                    // values and only a message is shown.
                    MessageBox errorMsg = new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                    await errorMsg.Show();
                }
                status = 0;
            }
            catch (Exception E)
            {
                MessageBox errorMsg = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await errorMsg.Show();
                Crashes.TrackError(E);
                status = 0;
            }
        }

        /// <summary>
        /// The ecommerce page gets a new ObservableCollection built from orderInfo.ProductList, so
        /// adding or removing items there leaves the cart's own list unchanged, though the Orden
        /// objects are shared.
        /// </summary>
        async void ShowEcommerce()
        {
            if (status != 0)
                return;

            status = 1;
            try
            {
                await CoreMethods.PushPageModel<MainEcommercePageModel>(new ObservableCollection<Orden>(orderInfo.ProductList));
            }
            catch (Exception E)
            {
                Crashes.TrackError(E);
                MessageBox errorMsg = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await errorMsg.Show();
            }
            // Status is reset after the try/catch, so it returns to 0 whether the navigation
            // succeeded or failed.
            status = 0;
        }

        #endregion Product Events
    }
}
