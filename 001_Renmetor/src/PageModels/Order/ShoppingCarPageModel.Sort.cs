using Acr.UserDialogs;
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using Plugin.SecureStorage;
using Rg.Plugins.Popup.Services;
using Renmetor.Datos;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Pages.ContentViews;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.PageModels.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {

        #region Methods
        /// <summary>
        /// Counts lines with a positive cantidad and saves that count as text under "isShopping".
        /// For example, quantities 2, 0 and 1 give 2, stored as "2".
        /// </summary>
        public async Task<int> CountItem()
        {
            int count = listCategoryOne.Where(c => c.cantidad > 0).Count();

            CrossSecureStorage.Current.SetValue("isShopping", count.ToString());

            // An empty cart is sent to the server and the page is closed, returning orderInfo to
            // the previous page model.
            if (count == 0)
            {
                UpdateShoppingCarServer();

                await CoreMethods.PopPageModel(orderInfo);


            }
            return count;
        }

        /// <summary>
        /// Guests always get false, whatever they answer, so the caller stops its action. Other
        /// users get true.
        /// </summary>
        public async Task<bool> ValidateConnectionInMainAlert()
        {
            if (userConnected.isGuest)
            {
                MessageBoxQuestion message = new MessageBoxQuestion(ValidateGuestUserMain);
                if (await message.Show())
                {
                    // A guest who agrees to register reaches the creation form only with a
                    // connection. ValidateConnection already shows its own error when offline, so
                    // a second message follows it here.
                    if (await ValidateConnection())
                    {
                        await CoreMethods.PushPageModel<CreationFormPageModel>(true);

                    }
                    else
                    {
                        MessageBox message1 = new MessageBox("belneren_basic_icons_attention", "Necesita conexion a internet para poder registrarse.", "belneren_basic_icons_line_arrow_right");
                        await message1.Show();
                    }
                }

                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the result of cn.CheckConnect and warns with MessageErrorConexion when it fails.
        /// </summary>
        public async Task<bool> ValidateConnection()
        {

            if (await cn.CheckConnect())
            {

                return true;

            }
            else
            {
                MessageBox message = new MessageBox("belneren_basic_icons_attention", MessageErrorConexion, "belneren_basic_icons_line_arrow_right");
                await message.Show();
                return false;
            }
        }
        #endregion
        #region Sort and Order
        public async Task OrderList()
        {
            try
            {
                // status works as a busy flag, so the menu opens only when no other action holds
                // it.
                if (status == 0)
                {
                    status = 1;

                    MenuOptionPoupView message = new MenuOptionPoupView(new List<PopupMenuModel>() {
                                   new PopupMenuModel(){nameIcon="",text=Name_Order},
                                   new PopupMenuModel(){nameIcon="",text=HIGHER_PRICE},
                                   new PopupMenuModel(){nameIcon="",text=LOWER_PRICE}
                                 }
                                , OrderByTitle
                                );
                    status = 0;
                    string resul = await message.Show();

                    // A dismissed popup returns null, which is treated the same as the cancel
                    // text, so nothing is reordered.
                    if (resul == null)
                    {
                        resul = stringCancel;
                    }

                    if (resul != stringCancel)
                    {
                        // The chosen order is applied to the source data before the visible list
                        // is rebuilt from it.
                        OrderListBy(resul);

                        if (CategorySelected != null && CategorySelected != TODOS_FILTRO)
                        {
                            List<Orden> listOrder = helper_product.SearchDepartmentItem(listCategoryOne, list_itemId, filterSpecial); //Le quito los productos que no pertenecen al carro del usuario

                            listViewProduct.ItemsSource = listOrder;
                            quantityItem = listOrder.Count();
                        }
                        else
                        {
                            List<Orden> listOrder = helper_product.SearchDepartmentItem(listCategoryOne, null, filterSpecial);
                            listViewProduct.ItemsSource = listOrder;
                            quantityItem = listOrder.Count();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // status is cleared here as well, so an exception does not leave the menu blocked.
                Crashes.TrackError(ex);
                status = 0;
            }
        }

        public async Task OrderByList()
        {
            await OrderList();
        }


        /// <summary>
        /// "special" toggles the special filter and rebuilds the list. "all" only clears the flag
        /// and leaves the shown list as it is. Any other option is ignored.
        /// </summary>
        public async Task FilterSpecial(string option)
        {
            try
            {

                List<Orden> listOrder = new List<Orden>();
                switch (option)
                {
                    case "special":

                        if (CategorySelected != null && CategorySelected != TODOS_FILTRO)
                        {
                            filterSpecial = !filterSpecial;
                            listOrder = helper_product.SearchDepartmentItem(listCategoryOne, list_itemId, filterSpecial); //Le quito los productos que no pertenecen al carro del usuario

                            listViewProduct.ItemsSource = listOrder;
                            quantityItem = listOrder.Count;
                        }
                        else
                        {
                            filterSpecial = !filterSpecial;
                            listOrder = helper_product.SearchDepartmentItem(listCategoryOne, null, filterSpecial);
                            listViewProduct.ItemsSource = listOrder;
                            quantityItem = listOrder.Count;
                        }

                        // The popup closes only when the filter leaves items. On an empty result
                        // it stays open and the toggled flag is kept.
                        if (listOrder.Count() > 0)
                        {
                            await PopupNavigation.Instance.PopAsync();

                        }
                        else
                        {
                            MessageBox message = new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right"); ;
                            await message.Show();


                        }

                        break;
                    case "all":
                        filterSpecial = false;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // Any failure drops the special filter back to off.
                filterSpecial = false;
            }
        }

        /// <summary>
        /// async void, so its caller cannot await it. OrderList catches its own exceptions.
        /// </summary>
        private async void OrderBySelected()
        {
            await OrderByList();
        }
        #endregion
    }
}
