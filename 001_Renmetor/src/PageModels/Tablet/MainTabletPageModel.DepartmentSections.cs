/*
 * Builds the department sections of the tablet main screen and handles a few user actions on that
 * screen. CreateDepartmentSections walks the grouped category products up to numberCategory. For
 * each group it looks up the department's catalog row for the connected tenant, picks a banner
 * image, and appends a button, a banner and an item list to body. OrderByList and
 * SerachSpecialItems re-filter listCategoryOne through helper_product.SearchDepartmentItem, then
 * write the result and its count into listViewProduct and quantityItem. The shared status field is
 * a busy flag for the popup and profile-image actions, and ValidateGuest stops guest users before
 * a profile change.
 */
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Renmetor.Datos;
using Renmetor.ModelView;
using Renmetor.Pages.ContentViews.PopupView;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using mo = Renmetor.Modelo.SQL;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        /// <summary>
        /// Always returns true once the alert closes, so callers can await it inside a boolean
        /// expression.
        /// </summary>
        async Task<bool> ShowAlert(string message)
        {
            await CoreMethods.DisplayAlert(stringTitleMessage, message, stringAccept);
            return true;
        }

        async void CreateDepartmentSections()
        {
            // Runs numberCategory times, but the bounds check below skips indexes past the number
            // of product groups; for example, numberCategory 5 with 3 groups builds 3 sections.
            for (int i = 0; i < numberCategory; i++)
            {
                if (i < categoryProducts.Count())
                {
                    // Only the first numberItem products of the group are shown, and the
                    // department id is read from the group's first item.
                    ProductListOne = new ObservableCollection<Orden>(categoryProducts[i].Take(numberItem).ToList());
                    departmentOneId = categoryProducts[i].FirstOrDefault().DepartamentoId;

                    // The catalog row must be active, belong to the connected user's tenant and
                    // match the department; when no row is found, the whole section is skipped.
                    mo.vw_Catalogo catalog = db.Get<mo.vw_Catalogo>(a => a.activeDepartamento == true
                        && a.tenantId == userConnected.tenantId
                        && a.genDepartamentoId == departmentOneId);

                    if (catalog != null)
                    {
                        if (string.IsNullOrEmpty(catalog.URLImagen))
                        {
                            imageBannerDepartment_1 = fill_object.convertToImage(variablesGlobal.notImageTablet);
                        }
                        else
                        {
                            try
                            {
                                // Caching is disabled and this source's cache entries are
                                // invalidated, so the banner is fetched again rather than shown
                                // from an earlier copy.
                                imageBannerDepartment_1 = new UriImageSource
                                {
                                    Uri = new Uri(catalog.URLImagen),
                                    CachingEnabled = false,
                                    CacheValidity = TimeSpan.FromSeconds(1)
                                };
                                await CachedImage.InvalidateCache(imageBannerDepartment_1, CacheType.All, true);
                            }
                            catch (Exception)
                            {
                                // If building the Uri or invalidating the cache throws, the image
                                // stored in the catalog row is used instead.
                                imageBannerDepartment_1 = fill_object.convertToImage(catalog.imagenDepartamento);
                            }
                        }

                        title_department1 = catalog.Departamento;
                        // Appended to body in this order, so each section reads as header button,
                        // banner, then items.
                        CreateAllViewButton(body, departmentOneId, title_department1);
                        CreateBanner(body, imageBannerDepartment_1);
                        CreateItemListView(body);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for users who are not guests. For guests it offers registration, opening
        /// the creation form only when a connection is available, and always returns false so the
        /// calling action stops.
        /// </summary>
        async Task<bool> ValidateGuest()
        {
            if (userConnected.isGuest)
            {
                MessageBoxQuestion ms = new MessageBoxQuestion(ValidateGuestUserMain);
                if (await ms.Show())
                {
                    if (await ValidateConnection())
                    {
                        await CoreMethods.PushPageModel<Security.CreationFormPageModel>(true);
                    }
                    else
                    {
                        MessageBox ms1 = new MessageBox("belneren_basic_icons_attention",
                            NoConexioToRegister, "belneren_basic_icons_line_arrow_right");
                        await ms1.Show();
                    }
                }
                return false;
            }
            return true;
        }

        async Task OrderByList()
        {
            try
            {
                // status is a busy flag shared with UserChangeImageProfile; a call made while it
                // is 1 does nothing.
                if (status == 0)
                {
                    status = 1;

                    MenuOptionPoupView PopupMeUsersOrders = new MenuOptionPoupView(new List<PopupMenuModel>()
                        {new PopupMenuModel{ nameIcon="",text=Name_Order},
                            new PopupMenuModel { nameIcon="", text=HIGHER_PRICE },
                            new PopupMenuModel { nameIcon="", text=LOWER_PRICE }}, OrderByTitle);

                    status = 0;

                    string action = await PopupMeUsersOrders.Show();

                    // A null popup result is treated the same as cancel.
                    if (action == null)
                    {
                        action = stringCancel;
                    }
                    if (action != stringCancel)
                    {
                        // The chosen option text is passed to OrderListBy, and then the visible
                        // list is rebuilt from listCategoryOne.
                        OrderListBy(action);

                        // When a specific category is selected, the search text q is applied; when
                        // no category or the all-items filter is selected, null is passed and only
                        // the special filter applies.
                        if (CategorySelected != null && CategorySelected != TODOS_FILTRO)
                        {
                            List<Orden> list1 = helper_product.SearchDepartmentItem(listCategoryOne, q, filterSpecial);
                            listViewProduct.FlowItemsSource = list1;
                            quantityItem = listViewProduct.FlowItemsSource.Count;
                        }
                        else
                        {
                            List<Orden> list2 = helper_product.SearchDepartmentItem(listCategoryOne, null, filterSpecial);
                            listViewProduct.FlowItemsSource = list2;
                            quantityItem = listViewProduct.FlowItemsSource.Count;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // Clearing the flag on failure keeps later actions from being blocked.
                status = 0;
            }
        }

        //Ordenar
        async Task SerachSpecialItems(string option)
        {
            try
            {
                // "special" toggles filterSpecial and rebuilds the list, "all" only clears the
                // flag without rebuilding, and any other option does nothing.
                switch (option)
                {
                    case "special":

                        List<Orden> a = new List<Orden>();
                        if (CategorySelected != null && CategorySelected != TODOS_FILTRO)
                        {
                            filterSpecial = !filterSpecial;
                            a = helper_product.SearchDepartmentItem(listCategoryOne, q, filterSpecial);
                            quantityItem = a.Count;
                        }
                        else
                        {
                            filterSpecial = !filterSpecial;

                            a = helper_product.SearchDepartmentItem(listCategoryOne, null, filterSpecial);
                            quantityItem = a.Count;
                        }

                        if (a.Count() > 0)
                        {
                            // When the main view is showing, the screen switches to the medium
                            // layout before the filtered list replaces the current one; the top
                            // popup is then closed.
                            if (IsMain)
                            {
                                IsMain = false;
                                IsLarge = false;
                                IsDetail = false;
                                IsMedium = true;
                            }
                            listViewProduct.FlowItemsSource = a;
                            await PopupNavigation.Instance.PopAsync();
                        }
                        else
                        {
                            // With no matches the flag is reset, so the next "special" choice
                            // turns it on again; a message is shown and the popup stays open.
                            filterSpecial = false;
                            MessageBox ms2 = new MessageBox("belneren_basic_icons_attention",
                            MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                            await ms2.Show();
                        }
                        break;
                    case "all":
                        filterSpecial = false;
                        break;
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                Crashes.TrackError(ex);
                filterSpecial = false;
            }
        }

        /// <summary>
        /// Command handler; exceptions inside OrderByList are already caught and tracked there.
        /// </summary>
        private async void OrderEvent(object obj)
        {
            await OrderByList();
        }

        async void UserChangeImageProfile(object obj)
        {
            try
            {
                // Prevents a second image change from starting while one is running.
                if (status == 0)
                {
                    status = 1;

                    if (await ValidateGuest())
                    {
                        await mainHelpers.ChangeImageProfile(imageUser, customer, db);

                        // After the image changes, the user info is reloaded and the customer
                        // record is updated.
                        GetInfoUser();

                        //actualizar en la base
                        mainHelpers.UpdateCustomerInfo(customer, userConnected);
                    }

                    status = 0;
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is tracked, a message is shown and the busy flag is
                // cleared.
                Crashes.TrackError(ex);
                MessageBox ms = new MessageBox("belneren_basic_icons_attention",
                  NoChangeImagenProfile, "belneren_basic_icons_line_arrow_right");
                await ms.Show();
                status = 0;
            }
        }
    }
}
