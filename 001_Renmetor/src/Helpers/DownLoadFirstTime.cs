using System;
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

            string parametro = $"/{userConnected.userLoginRoleId}/{userConnected.userLoginId}/{userConnected.contactId}";

            List<orderHeader> orderH;
            if (variablesGlobal.firstTime_order == 1) {
                orderH = await RestClient
                    .GetListado<orderHeader>($"{Constants.DeltaOrder}{parametro}" +
                    $"&userLoginRoleId={userConnected.userLoginRoleId}&userLoginId={userConnected.userLoginId}" +
                    $"&contactId={userConnected.contactId}&lastSyncDate={userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy")}",
                    userConnected.userName, userConnected.password);
            } else
            {
                orderH = await RestClient
                    .GetListado<orderHeader>($"Suppliapi/orderHeader/GetorderHeader" +
                    $"{parametro}&beforeDay={beforeDaysOrders.ToString()}",
                    userConnected.userName, userConnected.password);
                variablesGlobal.firstTime_order = 1;
            }
            
            int order_count = 0;
            foreach (orderHeader item in orderH)
            {
                order_count++;
                Device.BeginInvokeOnMainThread(() => {
                    progresslb.Text = $"Descarga de Ordenes: {order_count.ToString()}/{orderH.Count.ToString()}";
                });

                clienteModel clienteModel = db.Get<clienteModel>(a => 
                    a.accountId == item.accountId && a.tenantId == item.tenantId);
                if (clienteModel != null)
                {
                    item.accountNumber = clienteModel.accountNumber;
                    item.accountSqliteId = clienteModel.Id;
                }
                else
                    item.accountSqliteId = 0;

                item.FechaCreacion = item.insertDateTime.ToString("dd/MM/yyyy");
                item.sincro = true;
                item.sincroString = "Enviado";
                item.totalAmountString = item.totalAmount.ToString();

                db.UpdateOrder(item);
            }
            Device.BeginInvokeOnMainThread(() => {
                progressBar.Progress = 0.66;
            });

            List<orderDetail> OrderDetail =
                await RestClient
                .GetListado<orderDetail>($"{Constants.GetorderDetail}{parametro}&beforeDay={beforeDaysOrders.ToString()}",
                userConnected.userName, userConnected.password);
            int orderD_count = 0; 
            foreach (orderDetail detail in OrderDetail)
            {
                orderD_count++;
                Device.BeginInvokeOnMainThread(() => {
                    progresslb.Text = $"Descarga de Detalle de Ordenes: {orderD_count.ToString()}/{OrderDetail.Count.ToString()}";
                });
                var head = db.Get<orderHeader>(a => a.orderHeaderId == detail.orderHeaderId);
                if (head != null)
                {
                    detail.headerId = head.Id;
                    db.UpdateOrderDetail(detail);
                }
            }

            return response;
        }







        public void VoidShoppingCar(OrderInfo order) {
            var allShopping = db.GetList<ShoppingCar>(a => a.accountId == order.Header.accountId && a.tenantId == order.Header.tenantId);
            if (allShopping != null)
            {
                foreach (var itemCar in allShopping)
                {
                    var delete = db.Delete(itemCar);
                }
            }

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

        public async void UpdateShoppingCarServer(OrderInfo order) {

            List<clienteCliolog> responsecliolog =
                await RestClient
                .GetListado<clienteCliolog>(
                $"Suppliapi/accountClioReal/getClientFromAccountIdLocal/{order.Header.accountId}/{order.Header.tenantId}");

            if (responsecliolog.Count == 0) {

                var getUserLogin = db.Get<UserLog>(a => a.loginStatus == true);
                UserLog changed = getUserLogin;
                string parametro = $"/{changed.userLoginRoleId}/{changed.userLoginId}/{changed.contactId}";

                List<clienteCliolog> api_getclient =
                    await RestClient
                        .GetListado<clienteCliolog>($"{Constants.DeltaClients}{parametro}" +
                        $"&userLoginRoleId={changed.userLoginRoleId}&userLoginId={changed.userLoginId}" +
                        $"&contactId={changed.contactId}&lastSyncDate={changed.lastLoginDateTime.Value.ToString("MM/dd/yyyy")}" +
                        $"&accountId={order.Header.accountId}&tenantId={order.Header.tenantId}",
                        changed.userName, changed.password);

                clienteModel itemclient = new clienteModel
                {
                    accountId = api_getclient[0].accountId,
                    tenantId = api_getclient[0].tenantId,

                    accountNumber = api_getclient[0].accountNumber,

                    iD15_Code = api_getclient[0].iD15_Code,
                    accountName = api_getclient[0].accountName,

                    Latitude = api_getclient[0].Latitude,
                    Longitude = api_getclient[0].Longitude,

                    objrowid = api_getclient[0].objrowid,
                    crmRowId = api_getclient[0].crmRowId,
                    companyName = api_getclient[0].companyName,

                    HasChildren = api_getclient[0].HasChildren,
                    LetraCliente = api_getclient[0].iD15_Code.Substring(0, 1).Replace(" ", ""),

                    formSalesCode = api_getclient[0].formSalesCode,
                    formSalesCodeName = api_getclient[0].formSalesCodeName,
                    formSalesDescription = api_getclient[0].formSalesDescription,
                    formSubSalesCode = api_getclient[0].formSubSalesCode,
                    formSubSalesCodeName = api_getclient[0].formSubSalesCodeName,
                    pricePlanId = api_getclient[0].pricePlanId,
                    pricePlanCurrency = api_getclient[0].pricePlanCurrency,
                    letraCliente = api_getclient[0].letraCliente
                };

                db.AddClient(itemclient);
            }
            else
            {
                clienteModel clienteSQL = db.Get<clienteModel>(a =>
                    a.accountId == order.Header.accountId && a.tenantId == order.Header.tenantId);
                order.Header.sqlAccountId = clienteSQL.Id;

                order.HeaderStore.pricePlanId = responsecliolog[0].pricePlanId;
                order.Header.pricePlanId = responsecliolog[0].pricePlanId;
            }

            if (order.HeaderStore.pricePlanId != 0) { // hasta que se haya descargado el precioplanid
                var resultOrder = 
                    await RestClient
                    .PostObject<OrderInfo, BELNERENResponsePostOrder>(Constants.CreateOrder, order);
                
                orderHeader order_responsecs =
                    await RestClient
                        .GetValue<orderHeader>($"Suppliapi/orderHeader/GetDeltaorderHeaderPostorder/" +
                        $"{(long)resultOrder.resultData.orderHeaderId}/{(long)resultOrder.resultData.accountId}",
                        $"{(long)resultOrder.resultData.tenantId}");

                SaveOrderToDB(order_responsecs, order);
                VoidShoppingCar(order);
            }
        }

        public void SaveOrderToDB(orderHeader resp, OrderInfo order)
        {
            resp.FechaCreacion = DateTime.Now.ToString("dd/MM/yyyy");
            resp.sincro = true;
            resp.sincroString = "Enviado";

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
