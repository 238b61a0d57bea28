/*
 * Prepares the tablet main page each time it opens. It shows a loading overlay and fills the
 * header values. It finds the page's named layouts and gets the product list, either from initData
 * or, when none is passed and a connection exists, by refreshing data, fetching items and
 * converting their prices to the stored currency. From that list it builds ordered department
 * groups, the item count, the balance and cart flags, the banners and the department sections,
 * then hides the overlay and clears the social login state. The layouts must be found before the
 * helpers that draw into them run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using FreshMvvm;
using MvvmHelpers;
using Renmetor.Modelo;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Plugin.Geolocator.Abstractions;
using Renmetor.Services;
using Renmetor.Datos;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Acr.UserDialogs;
using Plugin.Settings;
using System.Net.Http;
using Newtonsoft.Json;
using Plugin.Messaging;
using Humanizer;
using Plugin.Media;
using Plugin.SecureStorage;
using Renmetor.ModelView;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        public override async void Init(object initData)
        {
            base.Init(initData);

            Device.BeginInvokeOnMainThread(
            () => {
                // The overlay is marshalled to the main thread because Init is async and work
                // after the first await may resume elsewhere; it is hidden only once every section
                // has been built.
                UserDialogs.Instance.ShowLoading (wait_info_product, MaskType.Black);
            }
            );

            LogoSplash = objectFill.FillLogoSplash(db, userConnected);
            TitleHeader = Device.Idiom == TargetIdiom.Tablet ? Main : objectFill.FillMainTitle(db, userConnected);
            TitleHeaderMain = Main;

            catalogo = CurrentPage.FindByName<StackLayout>("Catalogo");
            departamento = CurrentPage.FindByName<StackLayout>("Departamento");
            body = CurrentPage.FindByName<StackLayout>("body");

            carouselBanners = CurrentPage.FindByName<Xamarin.Forms.CarouselView>("carousel");
            scrollCategories = CurrentPage.FindByName<StackLayout>("ScrollCategories");

            // Any initData that is not an ObservableCollection of Orden yields null here, which
            // triggers the load below.
            listCategoryOne = initData as ObservableCollection<Orden>;
            checklb = stringTotalOrder;
            totalOrder = 0.0M;
            Icon = "";
            PendingNotification = PendingNotifications();
            IsNotifications = PendingNotification > 0 ? true : false;

            GetInfoUser();

            SetTitle();

            try
            {
                if (listCategoryOne == null)
                {
                    bool coneccion = await conexion.CheckConnect();
                    if (coneccion)
                    {
                        await syncInfo.RefreshDataMain(userConnected);

                        stringSymbol = CrossSecureStorage.Current.GetValue("currency");

                        listCategoryOne = await listFill.GetItems(customer, userConnected, isShowItemCode, iva);
                        Ecommerce.MainEcommercePageModel.ConvertCurrency(listCategoryOne, convert, stringSymbol);

                    }
                    else
                    {
                        // Offline, the currency symbol is still read, but the list stays empty, so
                        // the page shows no products.
                        stringSymbol = CrossSecureStorage.Current.GetValue("currency");
                        listCategoryOne = new ObservableCollection<Orden>();
                    }
                }

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // This keeps whatever list was already obtained, or an empty one, so the grouping
                // below never runs on null.
                listCategoryOne = listCategoryOne ?? new ObservableCollection<Orden>();
            }


            // The Idioma property must already hold a string. "Ingles" or "en" selects the English
            // special tag, and any other value selects the Spanish one.
            extension = Xamarin.Forms.Application.Current.Properties["Idioma"] as string;
            if (extension.Equals("Ingles") || extension.Equals("en"))
            {
                IconEspecial = "specialtagEN.png";
            }
            else
            {
                IconEspecial = "especialtagES.png";
            }


            // Departments with priority above zero come first, in priority order, and departments
            // with priority zero are appended after them. For example, priorities 2, 1 and 0 give
            // the order 1, 2, 0. Items with DepartamentoId 0 or an inactive department are left
            // out.
            categoryProducts = listCategoryOne.Where(a => a.DepartamentoId != 0 && a.activeDepartamento && a.priority > 0).OrderBy(a => a.priority).GroupBy(a => a.DepartamentoId).ToList();
            categoryProducts.AddRange(listCategoryOne.Where(a => a.DepartamentoId != 0 && a.activeDepartamento && a.priority == 0).GroupBy(a => a.DepartamentoId).ToList());
            listConfig = db.GetList<vw_Config>(
                a => a.active == true
                && a.tenantId == userConnected.tenantId);

            enablePushNotification = fill_object.FillEnablePushNotification(listConfig);
            CategorySelected = TODOS_FILTRO;

            quantityItem = listCategoryOne.Count;
            balance = promotion.calcularBalance(listCategoryOne);

            shoppingCarItem = ShoppingCarItem();

            // The pending flag is set whenever the cart holds at least one item.
            isPending = shoppingCarItem > 0 ? true : false;

            ArbolCatalogo = new ObservableCollection<vw_Catalogo>();
            CreateBanner();
            // The department tree is built into the Departamento layout found above, and its
            // entries use SearchDepartment and DepartamentoCommand.
            ArbolCatalogo = helper_product.CreateViewDeparment(
                departamento,
                stringAll,
                SearchDepartment,
                DepartamentoCommand,
                db,
                userConnected);
            CreateDepartmentSections();
            mainHelpers.ScrolledBanners(carouselBanners);
            Device.BeginInvokeOnMainThread(() =>
            {
                UserDialogs.Instance.HideLoading();
            });
            SocialAuth.User = null;
            variablesGlobal.ProviderName = null;
        }
    }
}
