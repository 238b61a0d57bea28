using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Renmetor.ModelView;
using System.Linq;
using FreshMvvm;
using System.Collections.ObjectModel;
using Renmetor.Pages.ContentViews.PopupView;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Humanizer;
using Xamarin.Forms;
using FFImageLoading.Transformations;
using Rg.Plugins.Popup.Services;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Xamarin.CustomControls;
using Renmetor.Modelo.SQL;
using Renmetor.Modelo;
using Xamarin.Forms.Xaml;

namespace Renmetor.PageModels.Ecommerce
{
    /// <summary>
    /// Ecommerce page model.
    /// Here happen everything in the page 2.1
    /// </summary>
    public partial class MainEcommercePageModel : BasePageModel
    {
        #region methods
        ///  interface graphic methods

        /// <summary>
        /// Validates the Guest User before let the access to other Views or Register Checker
        /// </summary>
        /// <returns>true if is Valid or false is not valid or the answer was negative.</returns>
        public async Task<bool> ValidateGuest()
        {
            //Validation User type guest
            if (userConnected.isGuest)
            {
                // Guests get a yes/no question; a negative answer skips navigation and falls
                // through to the false return.
                MessageBoxQuestion ms = new MessageBoxQuestion(
                    ValidateGuestUserMain);
                if (await ms.Show())
                {
                    //Validation for internet connection
                    //If you not logged, you can make it if you connected to internet and you choose the option for register.
                    //If not is connected to the internet, a message will inform there is not conection
                    if (await cn.CheckConnect())
                    {
                        //Opcion 1 of connected to internet, will show the formulary for filled.
                        await CoreMethods.PushPageModel<PageModels.Security.CreationFormPageModel>(isModal:true);

                    }
                    else
                    {
                        // When offline, the guest only sees this message and no registration form
                        // is pushed.
                        await new MessageBox("belneren_basic_icons_attention",
                            NoConexioToRegister,
                            "belneren_basic_icons_line_arrow_right").Show();

                    }
                }
                // Every guest path returns false, even after the registration form was pushed, so
                // callers must not continue to the guarded view for a guest.
                return false;

            }
            // Only non-guest users reach this, so true means access is allowed without any prompt.
            return true;
        }

        /// <summary>
        /// Being async void, callers cannot await it, and an exception after the first await is not
        /// returned to them.
        /// </summary>
        public async void CreateGridForItems()
        {
            // It runs numberCategory times, but indexes beyond categoryProducts are skipped; with
            // numberCategory 5 and 3 groups, only 3 sections are built.
            for (int i = 0; i < numberCategory; i++)
            {
                if (i >= categoryProducts.Count())
                {
                    continue;
                }

                // ProductListOne is replaced on every pass, so it holds the current department's
                // first numberItem products when the views below are created.
                ProductListOne = new ObservableCollection<Orden>(categoryProducts[i].Take(numberItem).ToList());

                // The department id is read from the group's first entry, so each group is
                // expected to contain at least one item.
                departmentOneId = categoryProducts[i].FirstOrDefault().DepartamentoId;
                // The department row must be active and belong to the connected user's tenant;
                // otherwise the lookup yields null.
                var depatamento = db.Get<vw_Catalogo>(a => a.activeDepartamento == true
                    && a.tenantId == userConnected.tenantId
                    && a.genDepartamentoId == departmentOneId);
                // Without a matching department, no button, banner or item view is created for
                // this group.
                if (depatamento != null)
                {
                    if (!String.IsNullOrEmpty(depatamento.URLImagen))
                    {
                        try
                        {
                            // Caching is disabled with a one-second validity, and the
                            // FFImageLoading caches are invalidated, so the banner is fetched
                            // again rather than reused.
                            imageBannerDepartment_1 = new UriImageSource()
                            {
                                Uri = new Uri(depatamento.URLImagen),
                                CachingEnabled = false,
                                CacheValidity = new TimeSpan(0, 0, 1)
                            };
                            await FFImageLoading.Forms.CachedImage.InvalidateCache(imageBannerDepartment_1,
                                FFImageLoading.Cache.CacheType.All, true);
                        }
                        catch (Exception)
                        {

                            // A malformed URL makes the Uri constructor throw, and a failed
                            // invalidation also lands here; both fall back to the image stored in
                            // the department record.
                            imageBannerDepartment_1 = fill_object.convertToImage(depatamento.imagenDepartamento);
                        }
                    }
                    else
                    {
                        // With no URL, the stored department image is used directly.
                        imageBannerDepartment_1 = fill_object.convertToImage(depatamento.imagenDepartamento);
                    }

                    title_department1 = depatamento.Departamento;
                    // The button, banner and item views are created in this order for each
                    // department, all with the same body.
                    CreateAllViewButton(body, departmentOneId, title_department1);
                    CreateBannerCategory(body, imageBannerDepartment_1);
                    CreateItemView(body);
                }
            }
        }

        /// <summary>
        /// Validates the connection.
        /// Verified if the device is connected to the internet
        /// </summary>
        /// <returns><c>true</c>, if connection was validated, <c>false</c> otherwise.</returns>
        public async Task<bool> ValidateConnection()
        {
            // Reports true only when CheckConnect succeeds; the error message is shown just on the
            // false path.
            var o = await cn.CheckConnect();
            if (o)
            {

                return true;
            }
            else
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorConexion, "belneren_basic_icons_line_arrow_right").Show();

                return false;
            }

        }

        /// <summary>
        /// Show the Order options for the list.
        /// </summary>
        public async Task AsyncAlertOrderByDialog()
        {
            try
            {
                // The dialog is built only while status is 0, and any exception sets status back
                // to 0.
                if (status == 0)
                {
                    status = 1;

                    // Each option is identified by its text, which is what Show returns and what
                    // OrderListBy and the cancel check compare against.
                    var popupMenu = new MenuOptionPoupView(new List<PopupMenuModel>()
                    {
                        new PopupMenuModel { nameIcon = "", text = Name_Order },
                        new PopupMenuModel { nameIcon = "", text = HIGHER_PRICE },
                        new PopupMenuModel { nameIcon = "", text = LOWER_PRICE }
                        },
                        OrderByTitle); status = 0;

                    // By this point status is already back to 0, because the reset follows the
                    // popup's construction on the preceding line.
                    var option = await popupMenu.Show();
                    if (option == null)
                    {
                        // A dismissed popup returns null, which is treated the same as choosing
                        // cancel.
                        option = stringCancel;
                    }
                    if (option != stringCancel)
                    {
                        // The chosen order is applied before the list is rebuilt below, so the
                        // rebuilt list reflects it.
                        OrderListBy(option);
                        if (this.CategorySelected != null && this.CategorySelected != TODOS_FILTRO)
                        {
                            List<Orden> listOrdered = helper_product.SearchDepartmentItem(listCategoryOne, q, filterSpecial);
                            listViewProduct.ItemsSource = listOrdered;
                            quantityItem = listOrdered.Count;
                        }
                        else
                        {
                            List<Orden> listOrdered = helper_product.SearchDepartmentItem(listCategoryOne, null, filterSpecial);
                            listViewProduct.ItemsSource = listOrdered;
                            quantityItem = listOrdered.Count;
                        }
                    }

                }
            }
            catch (System.Exception ej)
            {
                // Errors are reported to App Center instead of being rethrown.
                Crashes.TrackError(ej);
                status = 0;
            }
        }

        /// <summary>
        /// Serachs the special items.
        /// </summary>
        /// <param name="option">Option.</param>
        public async Task SerachSpecialItems(string option)
        {
            try
            {
                List<Orden> listOrdered = new List<Orden>();
                // Only "special" changes the list; "all" just clears the flag, and any other value
                // does nothing.
                switch (option)
                {
                    case "special":
                        listOrdered = new List<Orden>();
                        if (this.CategorySelected != null && this.CategorySelected != TODOS_FILTRO)
                        {
                            // The flag is toggled, so a second "special" call turns the filter off
                            // and rebuilds the unfiltered list.
                            filterSpecial = !filterSpecial;
                            listOrdered = helper_product.SearchDepartmentItem(listCategoryOne, q, filterSpecial);
                            quantityItem = listOrdered.Count();
                        }
                        else
                        {
                            filterSpecial = !filterSpecial;
                            listOrdered = helper_product.SearchDepartmentItem(listCategoryOne, null, filterSpecial);
                            quantityItem = listOrdered.Count();
                        }
                        // If turning the filter on yields zero items, the flag is forced back to
                        // false and a message is shown, and the popup stays open.
                        if (listOrdered.Count() > 0)
                        {
                            // A non-empty result moves the main layout to the medium layout before
                            // the list is shown.
                            if (IsMain)
                            {
                                IsMain = false;
                                IsLarge = false;
                                IsDetail = false;
                                IsMedium = true;
                            }
                            listViewProduct.ItemsSource = listOrdered;
                            // The top popup is closed only after a non-empty result has been
                            // assigned.
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                        else
                        {
                            this.filterSpecial = false;
                            await new MessageBox("belneren_basic_icons_attention",
                                MessageSearchWithOutItems,
                                "belneren_basic_icons_line_arrow_right").Show();
                        }
                        break;
                    case "all":
                        // The flag is cleared without rebuilding listViewProduct, so the shown
                        // items update only on the next search or sort.
                        this.filterSpecial = false;
                        return;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                // Any failure leaves the special filter off.
                this.filterSpecial = false;
            }
        }

        /// <summary>
        /// Reloads the product list with the current order.
        /// </summary>
        public async void SetListMainOrLarge()
        {
            // Reloading the list means asking the user for an order again through the same popup;
            // as async void, it cannot be awaited.
            await AsyncAlertOrderByDialog();
        }

        #endregion
    }
}
