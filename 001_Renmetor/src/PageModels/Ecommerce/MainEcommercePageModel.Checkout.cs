using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renmetor.ModelView;
using Renmetor.Helpers;
using Renmetor.PageModels.Products;
using Renmetor.PageModels.Ecommerce;
using Xamarin.Forms;
using Renmetor.PageModels.Order;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

#if AppStore
using Humanizer;
#endif
using Rg.Plugins.Popup.Extensions;
using Renmetor.Pages.ContentViews.PopupView;
using Microsoft.AppCenter.Crashes;

namespace Renmetor.PageModels.Ecommerce
{
   public partial class MainEcommercePageModel : BasePageModel
    {
        private async void ViewDetail(Orden orden)
        {
            try
            {
                if (status != 0) return;
                status = 1;
                await CoreMethods.PushPageModel<ProductDetailPageModel>(new CheckOut
                {
                    ProductSelected = listCategoryOne.Where(a => a.cantidad > 0).ToList(),
                    ProductList = listCategoryOne.ToList(),
                    producto = orden
                });
                status = 0;
            }
            catch (Exception e)
            {
                var error = new MessageBox(
                               "belneren_basic_icons_attention",
                               MessageErrorShowLayout,
                               "belneren_basic_icons_line_arrow_right");
                await error.Show();
                Crashes.TrackError(e);
                status = 0;
            }
        }

        private async void PayShoppingCart()
        {
            try
            {
                if (status != 0) return;
                try
                {
                    status = 1;
                    userConnected = db.GetLog();
                    if (validate.IsShowElement(db, "SEM1") && listCategoryOne.Where(a => a.totalAmount <= 0 && a.cantidad > 0).Any())
                    {
                        var minItemMessage = new MessageBox(
                            "belneren_basic_icons_attention",
                            this.MessageMinItemOrder,
                            "belneren_basic_icons_line_arrow_right"
                            );
                        await minItemMessage.Show();
                        status = 0;
                        return;
                    }

                    if (listCategoryOne.Where(a => a.cantidad > 0).ToList().Count > 0)
                    {
                        var validateInventory = validate.IsShowElement(db, "SM104");
                        var outStock = listCategoryOne.Where(a => (a.outStocklb) && a.cantidad > 0);
                        if (validateInventory && outStock.Count() > 0)
                        {
                            var MessageValidateInventoryOrder = new MessageBox(
                                "belneren_basic_icons_attention",
                                this.MessageValidateInventoryOrder,
                                "belneren_basic_icons_line_arrow_right"
                                );
                            await MessageValidateInventoryOrder.Show();
                            status = 0;
                            return;
                        }

                        if (!validateInventory && outStock.Count() > 0 && Constants.tenantData != 104)
                        {
                            var MessageValidateInventoryOrder2 = new MessageBox(
                                "belneren_basic_icons_attention",
                                this.MessageValidateInventoryOrder2,
                                "belneren_basic_icons_line_arrow_right"
                                );
                            await MessageValidateInventoryOrder2.Show();
                        }
                        if (customer.montoMinimoEnOrden == null) customer.montoMinimoEnOrden = 0;
                        if (balance >= (decimal)customer.montoMinimoEnOrden)
                        {
                            AddItemInShoppingCar();

                            if (userConnected.isGuest)
                            {
                                await CoreMethods.PushPageModel<LoginGuestPageModel>(new CheckOut
                                {
                                    ProductSelected = listCategoryOne.Where(a => a.cantidad > 0).ToList(),
                                    ProductList = listCategoryOne.ToList(),
                                    CustomerInfo = customer,
                                    validateIsGuest = true

                                });
                            }
                            else
                            {
                                await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(new CheckOut
                                {
                                    ProductSelected = listCategoryOne.Where(a => a.cantidad > 0).ToList(),
                                    ProductList = listCategoryOne.ToList(),
                                    CustomerInfo = customer
                                });

                            }
                        }
                        else
                        {
                            var MessageValidateMinPriceOrder = new MessageBox(
                                "belneren_basic_icons_attention",
                                this.MessageValidateMinPriceOrder + stringSymbol + customer.montoMinimoEnOrden.ToString(),
                                "belneren_basic_icons_line_arrow_right"
                                );
                            await MessageValidateMinPriceOrder.Show();
                            return;
                        }
                    }
                    else
                    {
                        var MessageMinItemOrder = new MessageBox(
                            "belneren_basic_icons_attention",
                            this.MessageMinItemOrder,
                            "belneren_basic_icons_line_arrow_right"
                            );
                        await MessageMinItemOrder.Show();
                        return;
                    }
                }
                finally
                {
                    status = 0;
                }
            }
            catch (Exception e)
            {
                var error = new MessageBox(
                               "belneren_basic_icons_attention",
                               MessageErrorShowLayout,
                               "belneren_basic_icons_line_arrow_right");
                await error.Show();
                Crashes.TrackError(e);
            }
        }

        private async void openAllCategories()
        {
            if (status != 0) return;
            status = 1;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new CategoriesViewTablet(allcategories, SearchDepartment, DepartamentoCommand, db, userConnected, new List<bool>() { filterSpecial }, ChangeFilterStatusCommand));
            status = 0;
        }

        private async void SearchItemBy(string val)
        {
            try
            {
                if (SearchText.Length == 0)
                {
                    listViewProduct.ItemsSource = listCategoryOne;
                    quantityItem = listCategoryOne.Count;
                }
                else
                {
                    var searchText = SearchText;
                    var listSearch = fill_object.SearchItem(listCategoryOne, searchText);
                    listViewProduct.ItemsSource = listSearch;
                    quantityItem = listSearch.Count();
                }
            }
            catch (Exception e)
            {
                var error = new MessageBox(
                               "belneren_basic_icons_attention",
                               MessageErrorSearch,
                               "belneren_basic_icons_line_arrow_right");
                await error.Show();
                Crashes.TrackError(e);
            }
        }

        private async void IsBackCategories()
        {
            try
            {
                if (IsMain)
                {
                    IsMain = false;
                    IsMedium = true;
                }
            }
            catch (Exception e)
            {
                var error = new MessageBox(
                               "belneren_basic_icons_attention",
                               MessageErrorSearch,
                               "belneren_basic_icons_line_arrow_right");
                await error.Show();
                Crashes.TrackError(e);
            }
        }
    }
}
