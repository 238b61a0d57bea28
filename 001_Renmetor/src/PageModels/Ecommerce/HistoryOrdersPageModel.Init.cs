/*
 * Shows a customer's order history and lets the user open the selected order for tracking or for
 * editing. Init reads a ModelView.CheckOut passed in as initData, fills the header and binds its
 * orders, newest first, to a phone list and a tablet list. SeeTracking and GoLayoutCarOrder each
 * act on the first order marked IsSelected. They share the status field as a busy flag, so while
 * one of them is running, further taps on either are ignored. Failures are shown in a message box
 * and reported through Crashes.TrackError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FreshMvvm;
using Messier16.Forms.Controls;
using Microsoft.AppCenter.Crashes;
using Renmetor.Datos;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.PageModels.Order;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class HistoryOrdersPageModel : BasePageModel
    {
        /// <summary>
        /// Each call flips the search bar between shown and hidden.
        /// </summary>
        void ChangeStatusSeachBar()
        {
            ShowSearchBar = !ShowSearchBar;
        }

        /// <summary>
        /// Reads the config row whose code matches; when no row exists, a fixed fallback title is
        /// returned instead of null.
        /// </summary>
        public string FillTitle()
        {
            var title = db.Get<vw_Config>(a => a.code.Equals("SM109"));
            if (title == null)
            {
                return "Calrenor";
            }

            return title.parameter;
        }

        /// <summary>
        /// initData must be a ModelView.CheckOut whose CustomerInfo is set; another type makes the
        /// cast throw, and companyName is read from the customer.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            parameter_info = (ModelView.CheckOut) initData;

            customer = parameter_info.CustomerInfo;

            Icon = "";

            IsOneTitle = false;
            IsTwoTitles = true;

            // TitleHeader is overwritten by FillTitle a few steps later, so the title shown comes
            // from the config lookup.
            TitleHeader = OrderHistory;
            SubtitleHeader = customer.companyName;

            LogoSplash = FillImage();

            TitleHeader = FillTitle();
            ShowTrackingOrders = db.CheckTrakingOrderStatus();


            // Both list views are found by name on the current page and get the same source, so
            // phone and tablet layouts show the same orders.
            listOrders = CurrentPage.FindByName<ListView>("listOrders");
            listOrdersTablet = CurrentPage.FindByName<ListView>("listOrdersTablet");
            Orders = new List<orderHeader>();


            validate.GetFechaPasada(userConnected);

            // The orders passed in replace the empty list created above. They are sorted by
            // descending orderHeaderId, so ids 3, 7, 5 are listed as 7, 5, 3.
            Orders = parameter_info.orderHeaders;
            listOrders.ItemsSource = Orders.OrderByDescending(c => c.orderHeaderId);
            listOrdersTablet.ItemsSource = Orders.OrderByDescending(c => c.orderHeaderId);

            quantityItem = Orders.Count;

        }

        /// <summary>
        /// status 0 means idle and 1 means busy; a call made while another is busy returns at once
        /// without any message.
        /// </summary>
        public async Task SeeTracking()
        {
            try
            {
                if (status != 0)
                {
                    return;
                }
                status = 1;

                // If several orders are flagged, only the first is used.
                OrderSelected = Orders.Where(a => a.IsSelected).FirstOrDefault();


                if (OrderSelected != null)
                {

                    // Orders with orderStatusId 5 are not opened; the ErrorTrackingNotProcessed
                    // message is shown instead.
                    if (OrderSelected.orderStatusId != 5)
                    {
                        UserDialogs.Instance.ShowLoading(SendInfo, MaskType.Black);

                        // The connectivity check runs before navigation, and the loading overlay
                        // is hidden on both the connected and the offline path.
                        if (await cn.CheckConnect())
                        {
                            await
                                CoreMethods.PushPageModel<TrackingStatusPageModel>(
                                    OrderSelected,
                                    false);
                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            await
                                new MessageBox("belneren_basic_icons_attention", MessageErrorConexion, "belneren_basic_icons_line_arrow_right")
                                    .Show();
                        }

                        // Every branch resets status to 0 so that the next tap is accepted.
                        status = 0;
                    }
                    else
                    {
                        await
                            new MessageBox("belneren_basic_icons_attention", ErrorTrackingNotProcessed,
                                "belneren_basic_icons_line_arrow_right").Show();
                        status = 0;
                    }

                }
                else
                {
                    await new MessageBox("belneren_basic_icons_attention", MessageValidateSelectOrder, "belneren_basic_icons_line_arrow_right").Show();
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                // The overlay may still be up if the exception came during the connection check or
                // navigation, so it is hidden before the error is shown.
                UserDialogs.Instance.HideLoading();
                await
                    new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right")
                        .Show();
                Crashes.TrackError(ex);
                status = 0;
            }

        }

        /// <summary>
        /// This method is async void, so all errors are caught here; the inner finally resets
        /// status on every path, including the no-selection message.
        /// </summary>
        public async void GoLayoutCarOrder()
        {
            try
            {
                if (status != 0)
                {
                    return;
                }

                try
                {
                    status = 1;

                    OrderSelected = Orders.Where(a => a.IsSelected).FirstOrDefault();

                    if (OrderSelected != null)
                    {
                        // For a synced order a notice is shown first, and the edit still goes
                        // ahead whatever the dialog returns.
                        if (OrderSelected.sincro)
                        {
                            var result =
                                await
                                    new MessageBox("belneren_basic_icons_attention", MessageCreateSyncNewOrder,
                                        "belneren_basic_icons_line_arrow_right").Show();
                        }

                        // Both branches rebuild ProductSelected from this order's detail rows,
                        // matched by tenantId and orderHeaderId, and store the order in
                        // updateOrder. Phones open EditOrderPageModel; other idioms open
                        // ShoppingCarPageModel behind a loading overlay.
                        if (Device.Idiom == TargetIdiom.Phone)
                        {
                            parameter_info.ProductSelected = listFill.Fill_OrderDetail(db.GetList<orderDetail>(a=>a.tenantId == OrderSelected.tenantId && a.orderHeaderId == OrderSelected.orderHeaderId),parameter_info.ProductList,customer,userConnected,isShowItemCode,db);
                            parameter_info.updateOrder = OrderSelected;
                            await CoreMethods.PushPageModel<EditOrderPageModel>(parameter_info, false);
                        }
                        else
                        {
                            UserDialogs.Instance.ShowLoading(wait_info_product, MaskType.Black);
                            parameter_info.ProductSelected = listFill.Fill_OrderDetail(db.GetList<orderDetail>(a=>a.tenantId == OrderSelected.tenantId && a.orderHeaderId == OrderSelected.orderHeaderId),parameter_info.ProductList,customer,userConnected,isShowItemCode,db);
                            parameter_info.updateOrder = OrderSelected;
                            await CoreMethods.PushPageModel<ShoppingCarPageModel>(parameter_info, false);
                            UserDialogs.Instance.HideLoading();
                        }

                    }
                    else
                    {
                        await
                           new MessageBox("belneren_basic_icons_attention", MessageValidateSelectOrder, "belneren_basic_icons_line_arrow_right").Show();


                    }
                }
                finally
                {
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                // This catch runs after the inner finally has already reset status; it hides any
                // overlay left open before showing the error.
                UserDialogs.Instance.HideLoading();
                await
                        new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right")
                            .Show();
                Crashes.TrackError(ex);
                status = 0;
            }
        }
    }
}
