/*
 * Uploads the connected user's unsynced orders for their tenant to the server, then sends each
 * order's detail lines and its GPS and account logs. If an external endpoint is configured, it
 * also forwards each order with its matching active customer. Progress label and bar updates are
 * marshaled to the main thread as each order is processed. After the loop it awaits PostInvoices
 * on a background task and hides the progress controls. It returns true when the query found
 * pending orders.
 */
using Xamarin.Forms;
using Renmetor.Datos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renmetor.Modelo;
using Renmetor.PageModels;
using Renmetor.Modelo.BELNEREN;
using Renmetor.Modelo.SQL;
using Renmetor.Services;
using Renmetor.DataBaseModel;

namespace Renmetor.Helpers
{
    public partial class DownLoadFirstTime : BasePageModel
    {
        public async Task<bool> SyncOrders(Modelo.UserLog userConnected, Label progresslb, ProgressBar progressBar)
        {
            LogFunctions log = new LogFunctions();
            var acctLog = new accountLogXref();
            var invs = new invoicesDetail();
            var fsells = new SyncFirstTime();
            List<orderDetail> ordenDet = new List<orderDetail>();

            var parametro = "?tenantId=" + userConnected.tenantId;
            var confBeforeDays = db.Get<vw_Config>(a => a.active == true && a.tenantId == userConnected.tenantId && a.code.Equals("SM102"));
            int beforeDaysOrders = Convert.ToInt32(confBeforeDays.parameter);
            // Only headers still flagged as unsynced and created by this user in this tenant are
            // uploaded.
            List<orderHeader> ordenes = db.GetList<orderHeader>(a => (a.sincro == false && a.tenantId == userConnected.tenantId && a.createdById == userConnected.userLoginId));

            List<orderHeader> orderH = new List<orderHeader>();

            //Obtener la url para API externa
            intUrlWebServices urlApi = db.Get<intUrlWebServices>(a => a.tenantId == userConnected.tenantId && a.intUrlModuleTypeId == 4);

            //Orderes Que se crearon en el cliente
            int order_count = 0;
            foreach (var orden in ordenes)
            {
                order_count++;
                // Reset per order so the external call only receives this order's details; it
                // stays empty when the header post fails.
                ordenDet = new List<orderDetail>();
                // For example, the third of five orders shows "3/5" and a progress of 0.6.
                Device.BeginInvokeOnMainThread(() =>
                {
                    progresslb.Text = "Envio de Ordenes: " + order_count.ToString() + "/" + ordenes.Count.ToString();
                    progressBar.Progress = (double)order_count / ordenes.Count;
                });

                var ordH = await RestClient.Post<orderHeader>("Suppliapi/orderHeader/PostorderHeader", orden, userConnected.userName, userConnected.password);
                // A null response leaves the order unsynced locally so a later run picks it up
                // again, and its details and logs are not sent.
                if (ordH != null)
                {
                    orden.orderHeaderId = ordH.orderHeaderId;
                    orden.orderNumber = ordH.orderNumber;
                    // The stored date is the upload date in day/month/year form, not the server's.
                    orden.FechaCreacion = DateTime.Now.ToString("dd/MM/yyyy");
                    orden.sincro = true;
                    orden.sincroString = "Enviado";
                    db.Update(orden);

                    // Details are linked by the local row Id, not by the server-assigned header
                    // id.
                    List<orderDetail> detHeadList = db.GetList<orderDetail>(a => a.headerId == orden.Id);

                    //Obtener la lista de detales de la orden cabecera
                    int Ln = 0;
                    foreach (var orderDet in detHeadList)
                    {
                        // Line numbers are reassigned from 1 in query order before each detail is
                        // posted.
                        orderDet.lineNumber = ++Ln;
                        orderDet.orderHeaderId = ordH.orderHeaderId;

                        //Enviar el detalle de la orden
                        var det = await RestClient.Post<ordenDetail>("Suppliapi/orderDetail/PostorderDetail", orderDet, userConnected.userName, userConnected.password);
                        // If the detail post returns null, the existing local id is kept.
                        orderDet.orderDetailId = det?.orderDetailId ?? orderDet.orderDetailId;
                        orderDet.accountId = ordH.accountId;

                        db.Update(orderDet);
                        ordenDet.Add(orderDet);
                    }

                    //Enviar el log de gps
                    genGPSData _gps = db.GetGenGPSDataById(orden.genDataGPSId);

                    var gPS = await log.SyncLogGPS(_gps, userConnected);

                    // The account log's GPS link is replaced with the server id returned by
                    // SyncLogGPS, so the GPS log must be sent first.
                    acctLog = db.GetAccountLogById(_gps.Id);
                    acctLog.genGPSDataId = gPS.genGPSDataId;

                    var resultGPS = await log.SyncLogAccount(acctLog, userConnected);
                }

                if (urlApi != null)
                {
                    //Enviar la orden via api externa
                    var customer = db.Get<clienteModel>(a => a.accountId == orden.accountId && a.tenantId == userConnected.tenantId && a.active == true);

                    // Orders without a matching active customer are not forwarded.
                    if (customer != null)
                    {
                        BELNERENResponsePostOrder BELNERENOrd = await fsells.BELNERENOrders(urlApi, orden, customer, ordenDet, userConnected);
                    }
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                progresslb.Text = "Envio de Ordenes: Sincronizando...";
                // Held just below full while invoices are posted.
                progressBar.Progress = 0.99;
            });

            // Awaited so the progress controls are hidden only after invoices finish posting.
            Task task = Task.Run(() => PostInvoices(userConnected));
            await task;

            Device.BeginInvokeOnMainThread(() =>
            {
                progresslb.IsVisible = false;
                progressBar.IsVisible = false;
            });

            if (ordenes.Count > 0 || orderH.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
