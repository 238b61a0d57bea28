/*
 * Refreshes and filters the tablet product catalog and opens the category picker. ViewByLine
 * narrows the product grid to one line by using ArbolCatalogo to map the line to catalog ids.
 * SelectProductsTablet reloads every product from the server and then rebuilds the departments,
 * banner and totals. Before reloading, it can send the user to checkout when the in-memory cart
 * count differs from the stored one. SelectProductsTablet, ReturntoMainProducts and
 * SelectCategories share the status field as a busy flag: 0 means idle, 1 means busy, and while it
 * is 1 further calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Xamarin.Forms;
using Renmetor.Modelo;
using System.Net.Http;
using ModernHttpClient;
using Newtonsoft.Json;
using MvvmHelpers;
using System.Collections.ObjectModel;
using FreshMvvm;
using Renmetor.Pages;
using Renmetor.ModelView;
using Renmetor.PageModels.Order;
using Plugin.Messaging;
using Renmetor.Helpers;
using Renmetor.Datos;
using Renmetor.Pages.ContentViews.PopupView;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Renmetor.Modelo.SQL;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Xamarin.Auth;
using Humanizer;
using Plugin.Settings;
using Renmetor.Pages.ContentViews;
using Xamarin.Essentials;

using CarouselView.FormsPlugin.Abstractions;

using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms.PlatformConfiguration;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        /// <summary>
        /// Shows only the products whose catalog id belongs to the given line. The matched products
        /// are sorted by sortId, and the layout switches from the main view to the medium view.
        /// </summary>
        private async void ViewByLine(int id)
        {
            try
            {
                // genCategory is set to "Line" before the match is checked, so it stays "Line"
                // even when no product matches.
                genCategory = "Line";
                // catalogo and s are deferred LINQ queries, so they are evaluated again at each
                // use: Count, FirstOrDefault, OrderBy, and the count on the next lines.
                var catalogo = ArbolCatalogo
                    .Where(x => x.genLineaId == id)
                    .Select(c => c.genCatalogoId);

                var s = listCategoryOne
                    .Where(c => catalogo.Contains(c.genCatalogoId));

                if (s.Count() > 0)
                {
                    // The heading comes from the Linea value of the first matching product.
                    CategorySelected = s.FirstOrDefault().Linea;
                    listViewProduct.FlowItemsSource = s.OrderBy(a => a.sortId).ToList();

                    // This gives the same number as s.Count(), which is the number of products in
                    // the line.
                    quantityItem = listCategoryOne
                        .Where(c => catalogo.Contains(c.genCatalogoId))
                        .Count();

                    menuCategory = false;

                    // The layout flags change only when the main view is showing; any other layout
                    // stays as it is.
                    if (IsMain)
                    {
                        IsMain = false;
                        IsLarge = false;
                        IsDetail = false;
                        IsMedium = true;
                    }

                    // Closes the topmost popup on the Rg.Plugins stack, but only after a line has
                    // matched. When nothing matches, the popup stays open and a message is shown
                    // on top of it.
                    await PopupNavigation.Instance.PopAsync(true);
                }
                else
                {
                    var popup = new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                    await popup.Show();
                }
            }
            catch (Exception ex)
            {
                var popup = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await popup.Show();

                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Reloads the catalog. When type is "1", a black loading mask is shown; any other value
        /// drives the pull-to-refresh indicator and the IsRefresh flag instead.
        /// </summary>
        private async void SelectProductsTablet(string type)
        {
            try
            {
                // A call made while status is 1 does nothing. Every exit path below sets status
                // back to 0.
                if (status == 0)
                {
                    status = 1;
                    // Looks up the PullToRefreshLayout by name on the current page each time, so
                    // it can be stopped later.
                    pullcontrol = this.CurrentPage.FindByName<Refractored.XamForms.PullToRefresh.PullToRefreshLayout>("pullcontrol");
                    if (type == "1")
                    {
                        UserDialogs.Instance.ShowLoading(wait_info_product, MaskType.Black);
                    }
                    else
                    {
                        IsDisconect = false;
                        IsRefresh = true;
                    }
                    var countShoppincart = 0;
                    // Counts the cart rows stored locally for this customer's tenant and account.
                    countShoppincart = db.GetList<ShoppingCar>(item => item.tenantId == customer.tenantId && item.accountId == customer.accountId).Count();
                    // Example: shoppingCarItem is 3 and the stored count is 1, so the user is
                    // asked what to do. A count of 0 in memory never triggers the question.
                    if (!shoppingCarItem.Equals(countShoppincart) && shoppingCarItem > 0)
                    {
                        var isask = false;
                        // Tenant 104 sees a different confirmation text; the flow that follows is
                        // the same.
                        if (Constants.tenantData == 104)
                        {
                            MessageBoxQuestion cart = new MessageBoxQuestion(question_shoppincar_confirm_message);
                            isask = await cart.Show();
                        }
                        else
                        {
                            MessageBoxQuestion cartmessage = new MessageBoxQuestion(QUESTION_REFRESH);
                            isask = await cartmessage.Show();
                        }

                        // If the user accepts, the cart is saved, the app goes to checkout, and
                        // the method returns without refreshing. If the user declines, the catalog
                        // is reloaded as normal.
                        if (isask)
                        {
                            if (type == "1")
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    IsRefresh = false;
                                    pullcontrol.IsRefreshing = false;
                                });
                            }

                            AddItemInShoppingCar();
                            if (userConnected.isGuest)
                            {
                                // Guests go through the guest login page with validateIsGuest set.
                                // ProductSelected holds only the items with a positive
                                // totalAmount, and ProductList holds all items.
                                await CoreMethods.PushPageModel<LoginGuestPageModel>(new CheckOut()
                                {
                                    ProductSelected = listCategoryOne.Where(a => a.totalAmount > 0).ToList(),
                                    ProductList = listCategoryOne.ToList(),
                                    CustomerInfo = customer,
                                    validateIsGuest = true
                                });
                            }
                            else
                            {
                                await CoreMethods.PushPageModel<CheckoutCatalogoPageModel>(new CheckOut()
                                {
                                    ProductSelected = listCategoryOne.Where(a => a.totalAmount > 0).ToList(),
                                    ProductList = listCategoryOne.ToList(),
                                    CustomerInfo = customer,
                                });
                            }
                            status = 0;
                            return;
                        }
                    }

                    // The catalog is reloaded only when CheckConnect reports a connection;
                    // otherwise the current list is kept.
                    if (await conexion.CheckConnect())
                    {
                        InfoItems itemsInfo = await listFill.FillItemFromRefresh(customer, userConnected, db, isShowItemCode);

                        // The new list is sorted by sortId, and its prices are then converted in
                        // place with the current rate and symbol.
                        listCategoryOne = new ObservableCollection<Orden>(itemsInfo.orden.OrderBy(x => x.sortId));
                        Ecommerce.MainEcommercePageModel.ConvertCurrency(listCategoryOne, convert, stringSymbol);

                        // Clears the search text and the line or category filter, so the grid
                        // shows all products.
                        SearchText = "";
                        genCategory = null;
                        CategorySelected = TODOS_FILTRO;
                        listViewProduct.FlowItemsSource = listCategoryOne;
                        // Departments with a positive priority come first, in priority order,
                        // followed by those with priority 0. Items with DepartamentoId 0 or an
                        // inactive department are left out. Example: priorities 2, 0 and 1 give
                        // the group order 1, 2, 0.
                        categoryProducts = listCategoryOne.Where(a => a.DepartamentoId != 0 && a.activeDepartamento && a.priority > 0).OrderBy(a => a.priority).GroupBy(a => a.DepartamentoId).ToList();
                        categoryProducts.AddRange(listCategoryOne.Where(a => a.DepartamentoId != 0 && a.activeDepartamento && a.priority == 0).GroupBy(a => a.DepartamentoId).ToList());

                        // Config, logo, titles and the page body are rebuilt only when the server
                        // returns a config. The body must be cleared before the banner and
                        // department sections are added again.
                        if (itemsInfo.ResultConfig != null)
                        {
                            listConfig = db.GetList<vw_Config>(a => a.active == true && a.tenantId == userConnected.tenantId);
                            LogoSplash = objectFill.FillLogoSplash(db, userConnected);
                            TitleHeader = Main;
                            TitleHeaderMain = Main;
                            GetInfoUser();
                            SetTitle();

                            body.Children.Clear();

                            CreateBanner();
                            CreateDepartmentSections();
                        }
                        // Runs on every successful reload, and also in the catch block with the
                        // body as it is then.
                        ValidarCategorias(body);


                        categoryProduct = stringAll;
                        quantityItem = listCategoryOne.Count;
                        // Recomputes the balance and the cart count from the new list; isPending
                        // is true when the cart is not empty.
                        balance = promotion.calcularBalance(listCategoryOne);
                        shoppingCarItem = ShoppingCarItem();
                        isPending = shoppingCarItem > 0;

                        status = 0;
                        if (type == "1")
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            IsRefresh = false;
                            pullcontrol.IsRefreshing = false;
                        }
                        // These clear the pull-to-refresh indicator again for both types, after
                        // the branch above.
                        IsRefresh = false;
                        pullcontrol.IsRefreshing = false;
                        GC.Collect();
                    }
                    else
                    {
                        // When offline with type "1", the user is offered to open a browser before
                        // the mask is hidden. A pull-to-refresh instead sets IsDisconect and stops
                        // the indicator on the main thread.
                        if (type == "1")
                        {
                            var accept = await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OPEN_BROWSER, stringCancel);
                            if (accept)
                            {
                                Device.OpenUri(new Uri("https://www.google.com/"));
                            }
                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            IsDisconect = true;
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                IsRefresh = false;
                                pullcontrol.IsRefreshing = false;
                            });
                        }
                        status = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any error, the indicator is cleared and status is reset so that later
                // refreshes can run, and the exception is reported to App Center.
                ValidarCategorias(body);
                if (type == "1")
                {
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    IsRefresh = false;
                    pullcontrol.IsRefreshing = false;
                }
                status = 0;
                Crashes.TrackError(ex);
                GC.Collect();
            }
        }
        /// <summary>
        /// Goes back to the main product list and hides the return button, with status guarding
        /// against a second call running at the same time.
        /// </summary>
        private async void ReturntoMainProducts()
        {
            if (status == 0)
            {
                status = 1;
                ViewListBy(Main);
                visibleReturntoMain = false;
                status = 0;
            }
        }

        /// <summary>
        /// Opens the tablet categories popup with the category data, the department and filter
        /// commands, and the special filter wrapped in a one-item list. Status returns to 0 when
        /// PushAsync completes, not when the popup is closed.
        /// </summary>
        private async void SelectCategories()
        {
            if (status == 0)
            {
                status = 1;
                await PopupNavigation.Instance.PushAsync(new CategoriesViewTablet(allcategories, SearchDepartment,
                DepartamentoCommand, db, userConnected, new List<bool>() { filterSpecial },
                ChangeFilterStatusCommand));
                status = 0;
            }
        }
    }
}
