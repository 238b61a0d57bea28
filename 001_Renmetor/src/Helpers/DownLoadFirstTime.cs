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
    public class DownLoadFirstTime : BasePageModel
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

        public async Task<bool> DownLoadAndSyncClients(ProgressBar progressBar, 
            Label progresslb, UserLog userConnected)
        {
            bool response = false;

            string parametro = $"/{userConnected.userLoginRoleId}/{userConnected.userLoginId}/{userConnected.contactId}";

            // map picker function
            List<LookupItem> api_getlookup = await
                RestClient
                    .GetListado<LookupItem>($"Suppliapi/lookup/clienteMapPicker/{userConnected.contactId}",
                    userConnected.userName, userConnected.password);
            try
            {
                foreach (LookupItem item in api_getlookup)
                {
                    LookupItem finditem = db.Get<LookupItem>(a => a.ID == item.ID);
                    if (finditem == null)
                    {
                        db.Insert(new LookupItem
                        {
                            ID = item.ID,
                            Text = item.Text,
                            dateMemberStamp = item.dateMemberStamp,
                            typeName = item.typeName,
                            value = item.value
                        });
                    }
                    else
                    {
                        finditem.Text = item.Text;
                        finditem.dateMemberStamp = item.dateMemberStamp;
                        finditem.typeName = item.typeName;
                        finditem.value = item.value;
                        db.Update<LookupItem>(finditem);
                    }
                }
            }
            catch { }

            // client
            List<clienteModel> clientes = await
                RestClient
                    .GetListado<clienteModel>($"{Constants.DeltaClients}{parametro}" +
                    $"&userLoginRoleId={userConnected.userLoginRoleId}&userLoginId={userConnected.userLoginId}" +
                    $"&contactId={userConnected.contactId}&lastSyncDate={userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy")}",
                    userConnected.userName, userConnected.password);
            int clientes_count = 0;
            foreach (clienteModel item in clientes)
            {
                clientes_count++;
                Device.BeginInvokeOnMainThread(() => {
                    progresslb.Text = $"Descarga de Clientes: {clientes_count.ToString()}/{clientes.Count.ToString()}";
                });

                clienteModel clienteModel = db.GetClientID(item.accountId, item.tenantId);

                if (clienteModel == null)
                    db.AddClient(item);
                else if (clienteModel != null) {
                    item.Id = clienteModel.Id;
                    db.UpdateClient(item);
                }
            }
            Device.BeginInvokeOnMainThread(() => {
                progressBar.Progress = 0.33;
            });
            
            return response;
        }

        public async Task<bool> DownLoadProducts(ProgressBar progressBar, Label progresslb, UserLog userConnected) {
            bool response = false;

            string parametro = $"/{userConnected.userLoginRoleId}/{userConnected.userLoginId}/{userConnected.contactId}";

            // producto
            List<productosModel> products = await
                RestClient
                    .GetListado<productosModel>($"{Constants.DeltaProduct}{parametro}&userLoginRoleId={userConnected.userLoginRoleId}&" +
                    $"userLoginId={userConnected.userLoginId}&contactId={userConnected.contactId}&" +
                    $"lastSyncDate={userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy")}",
                    userConnected.userName, userConnected.password);
            List<LookupItem> lookup = await
                RestClient
                    .GetListado<LookupItem>($"Suppliapi/lookup/productMapPicker/{userConnected.pricingTemplateId}",
                    userConnected.userName, userConnected.password);

            int products_count = 0;
            foreach (productosModel item in products)
            {
                products_count++;
                Device.BeginInvokeOnMainThread(() => {
                    progresslb.Text = $"Descarga de Productos: {products_count.ToString()}/{products.Count.ToString()}";
                });

                productosModel productosModel = db.GetProductID(item.productId, item.tenantId);
                if (productosModel == null) {
                    db.AddProduct(item);
                }
                else if (productosModel != null)
                {
                    item.Id = productosModel.Id;
                    db.UpdateProduct(item);
                }
                    
            }

            try
            {
                await db.InsertUpdateMigrate(lookup);
            }
            catch {
                foreach (LookupItem item in lookup)
                {
                    LookupItem finditem = db.Get<LookupItem>(a => a.ID == item.ID);
                    if (finditem == null)
                    {
                        db.Insert(new LookupItem
                        {
                            ID = item.ID,
                            Text = item.Text,
                            dateMemberStamp = item.dateMemberStamp,
                            typeName = item.typeName,
                            value = item.value
                        });
                    }
                    else
                    {
                        finditem.Text = item.Text;
                        finditem.dateMemberStamp = item.dateMemberStamp;
                        finditem.typeName = item.typeName;
                        finditem.value = item.value;
                        db.Update<LookupItem>(finditem);
                    }
                }
            }

            Device.BeginInvokeOnMainThread(() => {
                progressBar.Progress = 0.66;
            });

            return response;
        }

        public async Task<bool> DownLoadLogs(ProgressBar progressBar, Label progresslb, UserLog userConnected) {
            bool response = false;

            string parametro = $"/{userConnected.userLoginRoleId}/{userConnected.userLoginId}/{userConnected.contactId}";

            // logs
            List<accountLogXref> logs;
            if (variablesGlobal.firstTime_logs == 1)
            {
                logs = await
                    RestClient
                        .GetListado<accountLogXref>($"Suppliapi/logType/GetDeltaSyncLog{parametro}&userLoginRoleId=" +
                        $"{userConnected.userLoginRoleId}&userLoginId={userConnected.userLoginId}&contactId={userConnected.contactId}&" +
                        $"lastSyncDate={userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy")}",
                        userConnected.userName, userConnected.password);
            }
            else {
                logs = await
                    RestClient
                        .GetListado<accountLogXref>($"Suppliapi/logType/GetLogsFromBeforeDay{parametro}&beforeDay=" +
                        $"{beforeDaysLogs.ToString()}",
                        userConnected.userName, userConnected.password);
                variablesGlobal.firstTime_logs = 1;
            }

            int logs_count = 0;
            foreach (accountLogXref item in logs)
            {
                logs_count++;
                Device.BeginInvokeOnMainThread(() => {
                    progresslb.Text = $"Descarga de Logs: {logs_count.ToString()}/{logs.Count.ToString()}";
                });

                clienteCliolog client_id = db.Get<clienteCliolog>(a =>
                    a.accountId == item.accountId && a.tenantId == item.tenantId);
                if (client_id != null)
                {
                    item.sqlAccountId = client_id.acountSQLId;
                    item.accountNumber = client_id.accountNumber;
                }

                accountLogXref log_id = db.Get<accountLogXref>(a =>
                    a.accountLogXrefId == item.accountLogXrefId);
                if (log_id == null)
                    db.Insert(item);
                else {
                    item.Id = log_id.Id;
                    db.Update(item);
                }
                    
            }

            return response;
        }

        /// <summary>
        /// Siempre devuelve True
        /// </summary>
        public async Task<bool> UpdateItemDelta(UserLog userConnected) {
            bool forzar = CrossSettings.Current.GetValueOrDefault(Constants.forzarSincronizacion, false);

            bool response = true;

            try
            {
                string parametro = $"/{userConnected.userLoginRoleId}/{userConnected.userLoginId}/{userConnected.contactId}";
                Renmetor.Modelo.SQL.intUrlWebServices configAlwaysRun = db.Get<Renmetor.Modelo.SQL.intUrlWebServices>(a => a.Id == 1);

                if (configAlwaysRun.forzarStartSync == true || forzar == true)
                {
                    await sync.OpenOrders();

                    List<SyncModel> getitemsync = db.GetList<SyncModel>(a => a.sincro == false);

                    RestAPI syncItems = new RestAPI
                    {
                        UserLoginRoleID = userConnected.userLoginRoleId,
                        UserLoginID = userConnected.userLoginId,
                        DeviceID = "Crash_Report",
                        Item = getitemsync
                    };

                    await
                        AppCenterHelper.SendReport(syncItems);
                }

                if (configAlwaysRun.orderEliminados == true && forzar == false)
                {
                    // eliminar en server
                    List<orderHeader> api_header_id =
                        db.GetList<orderHeader>(a => a.sincroString == Renmetor.Datos.variablesGlobal.sync_server);
                    RestAPI orderEliminadas = new RestAPI
                    {
                        Canceled_Orders = api_header_id
                    };
                    await
                        RestClient
                            .SendObject($"{Constants.SyncEliminate}{parametro}",
                            userConnected.userName, userConnected.password, orderEliminadas);

                    // eliminar en sqlite
                    sync.Backup_Orders(new RestAPI
                    {
                        Canceled_Orders = api_header_id
                    });

                    //eliminar orderdetail en sqlite
                    var headerId = api_header_id.Select(x => x.orderHeaderId).ToList();
                    db.DeleteRows<orderDetail>(a => headerId.Contains(a.orderHeaderId));
                    db.DeleteRows<orderHeader>(a => headerId.Contains(a.orderHeaderId));
                }
                else if (forzar == false)
                {
                    List<accountLogXref> logs =
                        await RestClient
                            .GetListado<accountLogXref>($"logType/GetDeltaSyncLog{parametro}&" +
                            $"userLoginRoleId={userConnected.userLoginRoleId}&userLoginId={userConnected.userLoginId}&" +
                            $"contactId={userConnected.contactId}&" +
                            $"lastSyncDate={userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy")}",
                            userConnected.userName, userConnected.password);


                    List<clienteCliolog> clients = await
                        RestClient
                            .GetListado<clienteCliolog>($"{Constants.DeltaClients}{parametro}" +
                            $"&userLoginRoleId={userConnected.userLoginRoleId}&userLoginId={userConnected.userLoginId}" +
                            $"&contactId={userConnected.contactId}&lastSyncDate={userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy")}",
                            userConnected.userName, userConnected.password);

                    // producto
                    List<productosModel> products = await
                        RestClient
                            .GetListado<productosModel>($"{Constants.DeltaProduct}{parametro}&userLoginRoleId=" +
                            $"{userConnected.userLoginRoleId}&userLoginId={userConnected.userLoginId}&contactId={userConnected.contactId}&" +
                            $"lastSyncDate={userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy")}",
                            userConnected.userName, userConnected.password);

                    LogFunctions log = new LogFunctions();
                    foreach (accountLogXref item in logs)
                        log.addLog(item);

                    foreach (clienteCliolog item in clients)
                        db.UpdateClientDelta(item);

                    foreach (productosModel item in products)
                        db.UpdateProduct(item);
                }
            }
            catch { }

            return response;
        }

        public async void FillNotification(PushNotificationReceivedEventArgs _push)
        {
            UserLog userConnected = db.Get<UserLog>(a => a.loginStatus == true);

            await DownLoadAndSyncOrders(new ProgressBar(), new Label(), userConnected);
            await DownLoadAndSyncClients(new ProgressBar(), new Label(), userConnected);
        }

        public async Task<bool> DescargaAranceles() {
            bool response = false;

            try
            {
                var getUserLogin = db.Get<UserLog>(a => a.loginStatus == true);
                UserLog userConnected = getUserLogin;
                string parametro = $"/{userConnected.userLoginRoleId}";

                List<tax> api_gettax =
                    await RestClient
                        .GetListado<tax>($"Suppliapi/tax/GetTaxtForIslandForUserLogin{parametro}", userConnected.userName, userConnected.password);
                db.DeleteRows<tax>(a => a.tax_id > 0);

                foreach (tax item in api_gettax)
                {
                    try
                    {
                        item.firstName = item.firstName.ToString().ToUpper();
                        item.lastName = item.lastName.ToString().ToUpper();
                    }
                    catch { }
                    if (item.Type == "OPERACIONES")
                        db.Insert(item);
                }

                response = true;
            }
            catch { }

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
