/*
 * Commands for the customer's order history screen: delete a selected order, filter the shown
 * orders by text, download and sync orders from the server, and open tracking. Each command that
 * changes what is shown rebuilds both list views (listOrders and listOrdersTablet) from the shared
 * Orders collection, sorted by descending orderHeaderId, and sets quantityItem to the number of
 * rows shown. Every command catches its own exceptions, shows a MessageBox and reports the error
 * to App Center Crashes, because an exception thrown from an async void method cannot be caught by
 * its caller.
 */
using System;
using System.Linq;
using Renmetor.Modelo;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Pages.Ecommerce;
using Renmetor.Services;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class HistoryOrdersPageModel : BasePageModel
    {
        async void DeleteOrder()
        {
            try
            {
                // Only the first selected order is taken, even if several rows have IsSelected
                // set.
                OrderSelected = Orders.Where(a => a.IsSelected).FirstOrDefault();

                if (OrderSelected != null)
                {
                    // Orders marked sincro are not deleted; the user only sees the
                    // ValidateDeleteOrder notice.
                    if (OrderSelected.sincro)
                    {
                        var messageAttention = await new MessageBox("belneren_basic_icons_attention", ValidateDeleteOrder,
                                                           "belneren_basic_icons_line_arrow_right").Show();
                    }
                    else
                    {
                        var question = await new MessageBoxQuestion(DeleteOrderMessage).Show();
                        if (question)
                        {
                            var delete = db.Delete(OrderSelected);
                            // Item1 of the tuple returned by db.Delete is treated as the number of
                            // affected rows, so zero counts as a failed delete.
                            if (delete.Item1 > 0)
                            {
                                await CoreMethods.DisplayAlert(stringTitleMessage, DeleteSuccessMessage, stringAccept);
                                // After a delete, the list is reloaded with only the last 30 days
                                // of orders for this account and tenant. For example, if today is
                                // the 31st, an order dated the 1st is still shown, but an order
                                // dated the previous month's last day is not.
                                DateTime mounth = DateTime.Now.AddDays(-30);
                                Orders = db.GetList<orderHeader>(a => a.accountId == customer.accountId && a.tenantId == customer.tenantId &&
                                                                                     a.orderDate >= mounth);
                                listOrders.ItemsSource = Orders.OrderByDescending(c => c.orderHeaderId);
                                listOrdersTablet.ItemsSource = Orders.OrderByDescending(c => c.orderHeaderId);
                                quantityItem = Orders.Count;
                            }
                            else
                            {
                                var messageAttention = await new MessageBox("belneren_basic_icons_attention", ErrorDeleteMessage,
                                                           "belneren_basic_icons_line_arrow_right").Show();
                            }
                        }
                    }
                }
                else
                {
                    var messageAttention = await new MessageBox("belneren_basic_icons_attention", MessageValidateSelectOrder,
                                                           "belneren_basic_icons_line_arrow_right").Show();
                }
            }
            catch (Exception ex)
            {
                var messageAttention = await new MessageBox("belneren_basic_icons_attention", ErrorDeleteMessage,
                                           "belneren_basic_icons_line_arrow_right").Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        async void FilterOrders()
        {
            try
            {
                // An empty search shows the whole Orders collection again.
                if (SearchText.Length == 0)
                {
                    listOrders.ItemsSource = Orders.OrderByDescending(c => c.orderHeaderId);
                    listOrdersTablet.ItemsSource = Orders.OrderByDescending(c => c.orderHeaderId);
                    quantityItem = Orders.Count;
                }
                else
                {
                    // The text is copied into a local so the lazy filter below uses this value
                    // even if SearchText changes before the query is enumerated.
                    var text = SearchText;
                    // The order number must match the upper-cased text exactly, so "ab12" finds
                    // "AB12" but not "AB123". The date only has to contain the text, and
                    // DateTime.ToString uses the current culture, so partial text such as "/03/"
                    // matches any order whose date string contains it.
                    var filter = Orders.Where(c => c.orderNumber.Equals(text.ToUpper()) || c.orderDate.ToString().
                                               Contains(text.ToUpper()));
                    // The filter is not materialized, so it is evaluated once for each list view
                    // and once more for Count.
                    listOrders.ItemsSource = filter.OrderByDescending(c => c.orderHeaderId);
                    listOrdersTablet.ItemsSource = filter.OrderByDescending(c => c.orderHeaderId);
                    quantityItem = filter.Count();
                }
            }
            catch (Exception ex)
            {
                var messageAttention = await new MessageBox("belneren_basic_icons_attention", MessageErrorSearch,
                                           "belneren_basic_icons_line_arrow_right").Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        async void DownLoadOrders()
        {
            try
            {
                // status acts as a busy flag: 0 means idle, and 1 makes repeated taps do nothing
                // while a download is in progress. Every exit path sets it back to 0, including
                // the catch below.
                if (status == 0)
                {
                    status = 1;
                    var question = await new MessageBoxQuestion(DownloadOrdersMessage).Show();
                    if (question)
                    {
                        conex = await cn.CheckConnect();
                        if (conex)
                        {
                            // Both credentials are URL-escaped, so characters such as & or = in a
                            // password cannot split the query string.
                            string uri = "?username=" + Uri.EscapeDataString(userConnected.userName) + "&pass=" + Uri.EscapeDataString(userConnected.password);
                            var userLogin = await RestClient.Get<userLogin>("Suppliapi/Login/GetExistUserLogin" + uri,
                                                                            userConnected.userName, userConnected.password);
                            var existuser = db.ExistUser(userLogin.userLoginId);
                            // The download runs only when the server reports the user as active;
                            // otherwise the user sees MessageUserInactive.
                            if (userLogin.useractive)
                            {
                                // progressBar and progresslb are passed in so the download can
                                // report its progress on this page.
                                var download = await downLoad.DownLoadAndSyncOrders(progressBar, progresslb, userConnected);
                                if (download)
                                {
                                    var downloadSucces = await new MessageBox("belneren_basic_icons_ok", MessageDownloadSuccess,
                                                                           "belneren_basic_icons_line_arrow_right").Show();
                                    // Unlike the reload after a delete, this one has no 30-day
                                    // date limit, so every stored order for the account and tenant
                                    // is shown.
                                    Orders = db.GetList<orderHeader>(a => a.accountId == customer.accountId &&
                                                                     a.tenantId == customer.tenantId);
                                    listOrders.ItemsSource = Orders.OrderByDescending(c => c.orderHeaderId);
                                    listOrdersTablet.ItemsSource = Orders.OrderByDescending(c => c.orderHeaderId);
                                    quantityItem = Orders.Count;
                                    status = 0;
                                }
                                else
                                {
                                    var MessageErrorConection = await new MessageBox("belneren_basic_icons_attention", MessageWithOutInfoDownload,
                                                                                     "belneren_basic_icons_line_arrow_right").Show();
                                    status = 0;
                                }
                            }
                            else
                            {
                                var MessageErrorConection = await new MessageBox("belneren_basic_icons_attention", MessageUserInactive,
                                                                                 "belneren_basic_icons_line_arrow_right").Show();
                                status = 0;
                            }
                        }
                        else
                        {
                            var MessageErrorConection = await new MessageBox("belneren_basic_icons_attention", MessageErrorConexion,
                                                                             "belneren_basic_icons_line_arrow_right").Show();
                            status = 0;
                        }
                    }
                    // This reset also covers the case where the user declines the confirmation
                    // question.
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                var messageAttention = await new MessageBox("belneren_basic_icons_attention", ErrorDownloadMessage,
                                           "belneren_basic_icons_line_arrow_right").Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                status = 0;
            }
        }

        /// <summary>
        /// The Order argument is not read; the method only awaits SeeTracking.
        /// </summary>
        private async void OrderTracking(orderHeader Order)
        {
            await SeeTracking();
        }
    }
}
