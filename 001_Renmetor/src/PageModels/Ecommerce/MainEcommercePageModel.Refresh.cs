/*
 * Handles three user actions on the main shop page: confirmed logout, reloading the product
 * catalog, and changing the profile image. LoadDataDB and ShowMessageVerificationImage share the
 * status field as a busy guard. They run only when it is 0, set it to 1 while working, and reset
 * it to 0 on each exit path, so a second call made meanwhile does nothing. BackPage also clears
 * the guard. LoadDataDB first offers to send the user to the cart when the cart counts disagree.
 * Otherwise, with a connection, it refetches items and rebuilds categories, the grid, the totals
 * and the cart state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Renmetor.Services;
using FreshMvvm;
using Renmetor.PageModels.Login;
using Xamarin.Forms;
using Xamarin.Auth;
using Renmetor.Pages;
using Renmetor.PageModels.Order;
using Renmetor.Pages.Ecommerce;
using Renmetor.Pages.Order;
using Renmetor.Modelo.SQL;
using Renmetor.Datos;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Helpers;
using Renmetor.Pages.ContentViews.PopupView;
using Xamarin.Essentials;
using Acr.UserDialogs;
using Renmetor.Pages.ContentViews;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using Xamarin.CustomControls;
using PCLStorage;
using Refractored.XamForms.PullToRefresh;
using Xamarin.Forms.GoogleMaps;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        /// <summary>
        /// Calls CloseSession only when the user confirms the question; any exception shows an
        /// error box and is reported to App Center.
        /// </summary>
        async void OnLogOutTapped(object sender, EventArgs e)
        {
            try
            {
                var message_choice = new MessageBoxQuestion(stringMessageCloseSession);
                if (await message_choice.Show())
                {

                    await CloseSession();
                }
            }
            catch (Exception ex)
            {
                var message_choice = new MessageBox("belneren_basic_icons_attention", stringErrorCloseSession,
                    "belneren_basic_icons_line_arrow_right");
                await message_choice.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// A type of "1" uses a blocking loading dialog, while any other value drives the
        /// pull-to-refresh indicators, and each exit path undoes whichever one was shown.
        /// </summary>
        async void LoadDataDB(string type)
        {

            //status = 0 nada 
            //status = 1 refresh
            try
            {


                // When a refresh is already running (status 1) the call returns at once without
                // touching the UI.
                if (status == 0)
                {
                    status = 1;
                    pullcontrol = CurrentPage.FindByName<PullToRefreshLayout>("pullcontrol");
                    if (type != "1")
                    {
                        IsDisconect = false;
                        IsRefresh = true;
                    }
                    else
                    {
                        UserDialogs.Instance.ShowLoading(wait_info_product, MaskType.Black);
                    }
                    
                    // Counts the locally stored cart rows for the current customer's tenant and
                    // account.
                    var shoppicar_local = db.GetList<ShoppingCar>(item => item.tenantId == customer.tenantId && item.accountId  == customer.accountId).Count();

                    // For example, shoppingCarItem 3 with 2 local rows prompts the user, while
                    // shoppingCarItem 0 never prompts, whatever the local count.
                    if ((shoppingCarItem != shoppicar_local && shoppingCarItem > 0))
                    {
                        var test = false;
                        // When Constants.tenantData equals 127 a different question text is shown;
                        // either way only an affirmative answer sets test.
                        if (Constants.tenantData == 127)
                        {
                            var message_choice = new MessageBoxQuestion(question_shoppincar_confirm_message);
                            if (await message_choice.Show())
                                test = true;
                        }
                        else {

                            var message_choice = new MessageBoxQuestion(QUESTION_REFRESH);
                            if (await message_choice.Show())
                                test = true;
                        }
                        // If the user declines, execution falls through to the normal refresh
                        // below.
                        if (test)
                            {
                            	if (type != "1")
								Device.BeginInvokeOnMainThread(RefreshList);
                            else
                                    UserDialogs.Instance.HideLoading();

                            // The CheckOut passed on carries only products with cantidad above 0
                            // as the selection, plus the full list and the customer.
                            AddItemInShoppingCar();
                                await CoreMethods.PushPageModel<ShoppingCarPageModel>(new CheckOut()
                                {
                                    ProductSelected = listCategoryOne.Where(x => x.cantidad > 0).ToList(),
                                    ProductList = listCategoryOne.ToList(),
                                    CustomerInfo = this.customer
                                }, false, true);
                                // The guard must be released before this early return, or every
                                // later refresh would be ignored.
                                status = 0;
                                return;
                            
                        }

                    }
                    if (await conexion.CheckConnect())
                    {
                        InfoItems result;
                        // Replaces the whole product list with fresh data and applies the currency
                        // conversion and symbol to it.
                        result = await listFill.FillItemFromRefresh(customer, userConnected, db, isShowItemCode);
                        listCategoryOne = result.orden;
                        ConvertCurrency(listCategoryOne, convert, stringSymbol);

                        // Search text and category filter are cleared so the new list is shown
                        // unfiltered.
                        SearchText = "";
                        genCategory = null;
                        CategorySelected = TODOS_FILTRO;
                        listViewProduct.ItemsSource = listCategoryOne;
                        // Active departments with a positive priority come first, ordered by
                        // priority, and priority 0 groups are appended after them; DepartamentoId
                        // 0 is left out. For example, priorities 2, 1 and 0 give the groups for 1,
                        // then 2, then 0.
                        categoryProducts = listCategoryOne.Where(a => a.DepartamentoId != 0 && a.activeDepartamento == true && a.priority > 0).OrderBy(a => a.priority).GroupBy(a => a.DepartamentoId).ToList();
                        categoryProducts.AddRange(listCategoryOne.Where(a => a.DepartamentoId != 0 && a.activeDepartamento == true && a.priority == 0).GroupBy(a => a.DepartamentoId).ToList());

                        // Config rows, logo, title, user info and banner are reloaded only when
                        // the fetch returned a config result.
                        if (result.ResultConfig != null)
                        {
                            listConfig = db.GetList<vw_Config>(a => a.active == true && a.tenantId == userConnected.tenantId);
                            LogoSplash = fill_object.FillLogoSplash(db, userConnected);
                            TitleHeader = fill_object.FillMainTitle(db, userConnected);
                            GetInfoUser();
                            SetTitle();
                            CreateBanner();
                        }
                        // The body is emptied before the item grid and department tree are
                        // rebuilt, so the old views are not kept.
                        body.Children.Clear();
                        CreateGridForItems();
                        ArbolCatalogo = helper_product.CreateViewDeparment(departamento, stringAll, SearchDepartment, DepartamentoCommand, db, userConnected);
                        ValidarCategorias(body);
                        quantityItem = listCategoryOne.Count();
                        balance = promotion.calcularBalance(listCategoryOne);
                        // Recounts the cart after the reload; isPending follows it, being true
                        // only when the count is above 0.
                        shoppingCarItem = ShoppingCarItem();
                        isPending = shoppingCarItem > 0 ? true : false;

                        status = 0;
                        if (type != "1")
                        {
                        IsRefresh = false;
                        pullcontrol.IsRefreshing = false;
                        }else{
                             UserDialogs.Instance.HideLoading();
                        }
                        // Both refresh flags end up false here, whichever type was used.
                        IsRefresh = false;
                        pullcontrol.IsRefreshing = false;
						GC.Collect();
                       
                    }
                    else
                    {
                        // Without a connection, pull-to-refresh shows the disconnected state,
                        // while the dialog path asks the user and, on confirmation, opens a web
                        // page in the browser.
                        if (type != "1")
                        {
                            IsDisconect = true;
                            Device.BeginInvokeOnMainThread(Error);

                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            var message_choice = new MessageBoxQuestion(VALIDATE_CONEXION);
                            if (await message_choice.Show())
                                Device.OpenUri(new Uri("https://www.google.com/"));
                        }


                        status = 0;
                    }
            }

        }
            catch (Exception e)
            {
                // On any failure the categories are revalidated, the indicator matching the type
                // is cleared and the guard is released before the error is reported.
                ValidarCategorias(body);
                if (type != "1")
                {
                    IsRefresh = false;
                    pullcontrol.IsRefreshing = false;
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                }

                status = 0;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);

				GC.Collect();

			}



		}

        /// <summary>
        /// Releases the busy guard so a later refresh or image change can run.
        /// </summary>
        void BackPage()
        {
            status = 0;
        }
        async void LoadVoid()
        {
            //status = 0 nada 
            //status = 1 refresh
            try
            {
                if (status == 0)
                {
                    status = 1;
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                status = 0;
            }

        }

        /// <summary>
        /// Runs under the same busy guard; the image is changed, and the user info redrawn and
        /// saved, only when ValidateGuest returns true.
        /// </summary>
        async void ShowMessageVerificationImage()
        {
            try
            {
                if (status == 0)
                {
                    status = 1;
                    if (await ValidateGuest())
                    {
                        await mainHelpers.ChangeImageProfile(imageUser, customer, db);
                        GetInfoUser();
                        mainHelpers.UpdateCustomerInfo(customer, userConnected);
                    }
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                // On failure the user sees an error box, and the guard is reset afterwards so the
                // action can be retried.
                var message_choice = new MessageBox("belneren_basic_icons_attention", NoChangeImagenProfile,
                    "belneren_basic_icons_line_arrow_right");
                await message_choice.Show();
                status = 0;
            }
        }

    }
}
