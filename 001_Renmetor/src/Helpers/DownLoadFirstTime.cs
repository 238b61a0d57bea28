/*
 * Downloads the signed-in user's orders from the REST server and stores them in the local
 * database, then empties an account's shopping cart and saves a newly posted order locally. Order
 * headers are fetched and stored before order details, because each detail is attached by looking
 * up its header in the local database by orderHeaderId. The global flag
 * variablesGlobal.firstTime_order decides between a full download and a delta download. Progress
 * is reported through a label and progress bar, updated on the UI thread.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renmetor.Modelo;
using Xamarin.Forms;
using Renmetor.PageModels;
using Renmetor.Datos;
using Renmetor.Modelo.SQL;
using Renmetor.Services;
using Renmetor.ModelView;
using Plugin.Settings;
using Renmetor.Modelo.BELNEREN;
using Microsoft.AppCenter.Push;

namespace Renmetor.Helpers
{
    public partial class DownLoadFirstTime : BasePageModel
    {
        private SyncServerModel sync = new SyncServerModel();

        /// <summary>
        /// Funcion para Descargar las ordenes en caso de reinstalar 
        /// la aplicacion o que el equipo tenga el usuario ligado a
        /// la aplicacion.
        /// </summary>
        public async Task<bool> DownLoadAndSyncOrders(ProgressBar progressBar,
            Label progresslb, UserLog userConnected)
        {
            bool response = false;

            // Role, login and contact ids as path segments shared by the header and detail
            // requests; ids 3, 10 and 7 give "/3/10/7".
            string parametro = $"/{userConnected.userLoginRoleId}/{userConnected.userLoginId}/{userConnected.contactId}";
            // Config code SM102 sets how many days back to download; without that row or its
            // parameter the value is "0", and non-numeric text makes Convert.ToInt32 throw.
            var confBeforeDays = db.Get<vw_Config>(a => a.active == true && a.tenantId == userConnected.tenantId && a.code.Equals("SM102"));
            int beforeDaysOrders = Convert.ToInt32(confBeforeDays?.parameter ?? "0");

            List<orderHeader> orderH;
            // The delta request is used only after a full download has set the flag and the user
            // has a last login time; that time is sent as invariant MM/dd/yyyy, escaped so its
            // slashes survive in the query string.
            if (variablesGlobal.firstTime_order == 1 && userConnected.lastLoginDateTime.HasValue) {
                orderH = await RestClient
                    .GetListado<orderHeader>($"{Constants.DeltaOrder}{parametro}" +
                    $"&userLoginRoleId={userConnected.userLoginRoleId}&userLoginId={userConnected.userLoginId}" +
                    $"&contactId={userConnected.contactId}&lastSyncDate={Uri.EscapeDataString(userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture))}",
                    userConnected.userName, userConnected.password);
            } else
            {
                orderH = await RestClient
                    .GetListado<orderHeader>($"Suppliapi/orderHeader/GetorderHeader" +
                    $"{parametro}&beforeDay={beforeDaysOrders.ToString()}",
                    userConnected.userName, userConnected.password);
                // Sets the flag so later calls take the delta branch.
                variablesGlobal.firstTime_order = 1;
            }
            
            int order_count = 0;
            foreach (orderHeader item in orderH)
            {
                order_count++;
                // Copies the counter so each queued UI update shows its own position, not the
                // value the loop ends with.
                int shownOrders = order_count;
                Device.BeginInvokeOnMainThread(() => {
                    progresslb.Text = $"Descarga de Ordenes: {shownOrders.ToString()}/{orderH.Count.ToString()}";
                });

                // Links the order to the local client for the same account and tenant;
                // accountSqliteId 0 means no local client was found.
                clienteModel clienteModel = db.Get<clienteModel>(a => 
                    a.accountId == item.accountId && a.tenantId == item.tenantId);
                if (clienteModel != null)
                {
                    item.accountNumber = clienteModel.accountNumber;
                    item.accountSqliteId = clienteModel.Id;
                }
                else
                    item.accountSqliteId = 0;

                // Display fields: the server insert date as dd/MM/yyyy, and the order marked as
                // already sent.
                item.FechaCreacion = item.insertDateTime.ToString("dd/MM/yyyy");
                item.sincro = true;
                item.sincroString = "Enviado";
                item.totalAmountString = item.totalAmount.ToString();

                db.UpdateOrder(item);
            }
            Device.BeginInvokeOnMainThread(() => {
                // Progress jumps to a fixed 0.66 once headers are done, not per item.
                progressBar.Progress = 0.66;
            });

            // Details always use the beforeDay request, even when headers came from the delta
            // branch.
            List<orderDetail> OrderDetail =
                await RestClient
                .GetListado<orderDetail>($"{Constants.GetorderDetail}{parametro}&beforeDay={beforeDaysOrders.ToString()}",
                userConnected.userName, userConnected.password);
            int orderD_count = 0; 
            foreach (orderDetail detail in OrderDetail)
            {
                orderD_count++;
                int shownDetails = orderD_count;
                Device.BeginInvokeOnMainThread(() => {
                    progresslb.Text = $"Descarga de Detalle de Ordenes: {shownDetails.ToString()}/{OrderDetail.Count.ToString()}";
                });
                // Details whose header is not stored locally are skipped and not saved.
                var head = db.Get<orderHeader>(a => a.orderHeaderId == detail.orderHeaderId);
                if (head != null)
                {
                    // headerId holds the local database Id of the header, not the server's
                    // orderHeaderId.
                    detail.headerId = head.Id;
                    db.UpdateOrderDetail(detail);
                }
            }
            // Returns true whenever both downloads finish; a failing request surfaces as an
            // exception, not false.
            response = true;

            return response;
        }







        public void VoidShoppingCar(OrderInfo order) {
            // Deletes every cart row stored for the order's account and tenant.
            var allShopping = db.GetList<ShoppingCar>(a => a.accountId == order.Header.accountId && a.tenantId == order.Header.tenantId);
            if (allShopping != null)
            {
                foreach (var itemCar in allShopping)
                {
                    var delete = db.Delete(itemCar);
                }
            }

            // Resets the in-memory product list so each item shows zero quantity, zero total and
            // gray buttons.
            if (variablesGlobal.StorageListProducto != null)
            {
                foreach (var itemCar in variablesGlobal.StorageListProducto)
                {
                    itemCar.cantidad = 0;
                    itemCar.minus = "minuGray";
                    itemCar.plus = "plusGray";
                    itemCar.totalAmount = 0;
                }
            }
        }

        /// <summary>
        /// Tells the server whether the account still has a cart (account/PostAccounts), once the
        /// order is paid and the cart emptied.
        /// </summary>
        public void UpdateShoppingCarServer(OrderInfo order) {
            AddAccountShoppingCar(order);
        }

        public void SaveOrderToDB(orderHeader resp, OrderInfo order)
        {
            // The creation date comes from the device clock at save time, not from the server.
            resp.FechaCreacion = DateTime.Now.ToString("dd/MM/yyyy");
            resp.sincro = true;
            resp.sincroString = "Enviado";

            // The header is inserted first because each detail takes its local Id and server
            // orderHeaderId.
            db.Insert(resp);

            foreach (orderDetail item in order.ListDetail)
            {
                item.orderHeaderId = resp.orderHeaderId;
                item.headerId = resp.Id;
                db.Insert(item);
            }
        }
    }
}
