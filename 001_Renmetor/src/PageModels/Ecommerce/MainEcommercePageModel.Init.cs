/*
 * Sets up the main e-commerce page. It shows a loading overlay, finds named controls on the
 * current page, and loads the active configuration and the current customer from the local
 * database. It takes the order list from the init data; if none was passed, it refreshes and
 * fetches the list when a connection exists. With a non-empty list it groups items by department
 * and builds the banners, department view and item grid. It then works out the item count,
 * balance, cart and notification indicators before hiding the overlay. Any exception clears the
 * social-login user and provider name, shows a message and pushes the login page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Plugin.SecureStorage;
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Login;
using Renmetor.Pages.ContentViews.PopupView;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);

                Device.BeginInvokeOnMainThread(() =>
                {
                    UserDialogs.Instance.ShowLoading(wait_info_product, MaskType.Black);
                });

                departamento = (StackLayout)CurrentPage.FindByName("Departamento");

                body = (StackLayout)CurrentPage.FindByName("body");

                carouselBanners = (Xamarin.Forms.CarouselView)CurrentPage.FindByName("carousel");

                // The list the handlers fill before a view turns visible (the page then hands over the visible view's list).
                listViewProduct = ((Pages.ContentViews.ViewMediumEcommerce)CurrentPage.FindByName("viewMedium")).listProduct;
                // The init data is cast directly, so anything other than null or an
                // ObservableCollection<Orden> throws and ends in the catch block.
                listCategoryOne = (ObservableCollection<Orden>)initData;

                listConfig = new List<vw_Config>(db.GetList<vw_Config>((a) => a.active == true && a.tenantId == userConnected.tenantId));

                customer = db.Get<clienteModel>((a) => a.contactId == userConnected.contactId);

                enablePushNotification = fill_object.FillEnablePushNotification(listConfig);
                // Data is fetched only when no list was passed in; a passed list is used as it is,
                // without the currency conversion applied below.
                if (listCategoryOne == null)
                {
                    if (await conexion.CheckConnect())
                    {
                        await syncInfo.RefreshDataMain(userConnected);

                        stringSymbol = CrossSecureStorage.Current.GetValue("currency", null);

                        listCategoryOne = await listFill.GetItems(customer, userConnected, isShowItemCode, iva);
                        ConvertCurrency(listCategoryOne, convert, stringSymbol);
                    }
                    else
                    {
                        // When offline, an empty collection keeps the later Count and balance
                        // steps off null, and the page opens with no departments or items.
                        stringSymbol = CrossSecureStorage.Current.GetValue("currency", null);

                        listCategoryOne = new ObservableCollection<Orden>();
                    }

                }

                LogoSplash = fill_object.FillLogoSplash2(listConfig);
                TitleHeader = fill_object.FillMainTitle(db, userConnected);

                GetInfoUser();

                SetTitle();

                if (listCategoryOne.Count > 0)
                {
                    // Groups whose items have a positive priority come first, in ascending
                    // priority, and groups with priority zero follow in source order. Items with
                    // DepartamentoId 0 or an inactive department are dropped; for example,
                    // priorities 2, 1, 0 give groups in the order 1, 2, then 0.
                    categoryProducts = listCategoryOne.Where(a => a.DepartamentoId != 0 && a.activeDepartamento == true && a.priority > 0).OrderBy(a => a.priority).GroupBy(a => a.DepartamentoId).ToList();
                    categoryProducts.AddRange(listCategoryOne.Where(a => a.DepartamentoId != 0 && a.activeDepartamento == true && a.priority == 0).GroupBy(a => a.DepartamentoId).ToList());

                    ArbolCatalogo = new ObservableCollection<vw_Catalogo>();

                    CreateBanner();

                    ArbolCatalogo = ((ObservableCollection<vw_Catalogo>)helper_product.CreateViewDeparment(departamento, stringAll, SearchDepartment, DepartamentoCommand, db, userConnected));

                    CreateGridForItems();

                    mainHelpers.ScrolledBanners(carouselBanners);
                }

                quantityItem = listCategoryOne.Count;

                balance = promotion.calcularBalance(listCategoryOne);

                shoppingCarItem = ShoppingCarItem();

                isPending = shoppingCarItem > 0;

                PendingNotification = PendingNotifications();

                IsNotifications = PendingNotification > 0;

                ValidarCategorias(body);

                Device.BeginInvokeOnMainThread(() =>
                {
                    UserDialogs.Instance.HideLoading();
                });

                // Both the success path and the catch path clear these values, so no social-login
                // state remains after initialization.
                SocialAuth.User = null;
                variablesGlobal.ProviderName = null;
            }
            catch (Exception ex)
            {
                SocialAuth.User = null;
                variablesGlobal.ProviderName = null;

                UserDialogs.Instance.HideLoading();

                await new MessageBox("belneren_basic_icons_attention", NoDownloadInfoSesion, "belneren_basic_icons_line_arrow_right").Show();

                await CoreMethods.PushPageModel<LoginEcommercePageModel>();
                // The error is reported only after the message box and the navigation to the login
                // page have been awaited.
                Crashes.TrackError(ex);
            }
        }
    }
}
