/*
 * Lets the user choose how to pay for an order and carries out the chosen payment. The constructor
 * copies the payment-method switches and grid positions from Constants for binding and wires each
 * command to a handler. Init must supply the OrderInfo that the handlers pass on or submit. Card
 * and Sinpe payments hand the order to their own page models, while cash and datafono payments are
 * settled here: the order is posted, optionally synced externally, saved locally, the cart is
 * emptied and the user returns to the main page. Every handler checks and sets the shared status
 * flag, so a second tap is ignored while one runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using Newtonsoft.Json;
using PropertyChanged;
using Xamarin.Forms;
using Renmetor.Modelo;
using Renmetor.Helpers;
using Renmetor.Services;
using Renmetor.Pages;
using Renmetor.ModelView;
using Renmetor.PageModels.Tablet;
using Renmetor.Modelo.BELNEREN;
using Renmetor.Datos;
using Acr.UserDialogs;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView.Integrations;
using Renmetor.PageModels.Ecommerce;
using Renmetor.Pages.ContentViews.PopupView;

namespace Renmetor.PageModels.Payments
{
    public class SelectPaymentTypePageModel : DownLoadFirstTime
    {
        public SelectPaymentTypePageModel()
        {
            IsOneTitle = true;

            activeCash = Constants.enablecash;
            activeCart = Constants.enablecreditcard;
            activeDatafono = Constants.enabledatafono;
            activeSnipe = Constants.enablesnipe;

            // Each label row is one past its icon row, so the text sits directly below the icon;
            // for example, positioncart 2 gives rowCart 2 and rowCartText 3.
            rowCart = Constants.positioncart;
            rowCartText= Constants.positioncart+1;
            rowCash = Constants.positioncash;
            rowCashText = Constants.positioncash+1;
            rowDatafono = Constants.positiondatafono;
            rowDatafonoText = Constants.positiondatafono+1;
            rowSnipe = Constants.positionsnipe;
            rowSnipeText = Constants.positionsnipe+1;

            TitleHeader = PAYMENTSMETHODS;
            CreditcardCommand = new Command( async () =>
            {
                await ProcessCreditCard();
            });

            SinpeCommand = new Command(async () =>
            {
                await ProcessSinpePayment();
            });

            // The command parameter names the method: "CASH" selects cash, and any other string is
            // treated as datafono by PayForCash.
            CashCommand = new Command<String>(async (type) =>
            {
                await PayForCash(type);
            });
            BackCommand = new Command(async () =>
            {
                await Back();
            });
        }

        public Command CreditcardCommand { get; set; }
        public Command CashCommand { get; set; }
        public Command SinpeCommand { get; set; }



        /// <summary>
        /// This starts as an empty order so the commands have an object before Init runs. Init
        /// replaces it with the order passed in.
        /// </summary>
        OrderInfo order = new OrderInfo();
        async Task ProcessCreditCard()
        {
            // status acts as a busy flag, where 0 is idle and 1 is running. A tap that arrives
            // while another handler is active is dropped.
            if (status == 0)
            {
                status = 1;
                UserDialogs.Instance.ShowLoading();
                // The same order instance is handed over, so the card page works on and changes
                // this object rather than a separate one.
                await CoreMethods.PushPageModel<CreditCardPageModel>(order, false, true);
                UserDialogs.Instance.HideLoading();
                status = 0;

            }
        }

        async Task ProcessSinpePayment()
        {
            if (status == 0)
            {
                status = 1;
                try
                {
                    
                    UserDialogs.Instance.ShowLoading();
                    await CoreMethods.PushPageModel<SipneFormPageModel>(order, false,true);
                    UserDialogs.Instance.HideLoading();
                    status = 0;
                }
                catch(Exception e)
                {
                    UserDialogs.Instance.HideLoading();
                    status = 0;
                }

            }
        }

        /// <summary>
        /// Runs the whole cash or datafono checkout in order: confirm, check the connection, post
        /// the transaction, run the optional external syncs, save locally, clear the cart, request
        /// the email, then navigate. Each failure hides the loader, shows a message, resets status
        /// and returns before any later step.
        /// </summary>
        private async Task PayForCash(string type)
        {
            if (status == 0)
            {
                status = 1;


                if (type.Equals("CASH"))
                {
                    var questionPaycash = new MessageBoxQuestion(QUESTION_PAY_CASH);
                    if (!await questionPaycash.Show())
                    {
                        status = 0;
                        return;
                    }
                    // qouteId is 1 for cash and 4 for datafono. This is set only after the user
                    // confirms, so cancelling leaves the order unchanged.
                    order.Header.qouteId = 1;
                }
                else
                {
                    var questionPaycash = new MessageBoxQuestion(QUESTION_PAY_DATAFONO);
                    if (!await questionPaycash.Show())
                    {
                        status = 0;
                        return;
                    }
                    order.Header.qouteId = 4;
                }


                UserDialogs.Instance.ShowLoading();
                // The order is sent only with a working connection, and nothing has been posted
                // yet at this point.
                if (!await cn.CheckConnect())
                {
                    UserDialogs.Instance.HideLoading();
                   
                    var myPopupMax = new MessageBox("belneren_basic_icons_attention", "Asegurate de tener conexión Wi-Fi o de datos para poder ver el mapa.", "belneren_basic_icons_line_arrow_right");
                    await myPopupMax.Show();
                    status = 0;
                    return;
                }
                order.paymentType = type;
                // The payment type and initial status are set just before posting, so the server
                // receives the values from this attempt.
                order.Header.orderStatusId = 1;


                // A null response is handled as a failed post. Otherwise the server's orderNumber
                // and orderHeaderId are copied back into the local header, and the later sync,
                // save, email and success message use them.
                OrderInfo orderResponseGockets = await RestClient.Post<OrderInfo>(Constants.SendTransaction, order, userConnected.userName, userConnected.password);
                if (orderResponseGockets == null)
                {
                    UserDialogs.Instance.HideLoading();
                    
                    var myPopupMax = new MessageBox("belneren_basic_icons_attention", SyncOrderWhitOutConexionMessage, "belneren_basic_icons_line_arrow_right");
                    await myPopupMax.Show();
                    status = 0;
                    return;

                }
                else
                {
                    //Actualizando OrderHeader **************************
                    order.Header.orderNumber = orderResponseGockets.Header.orderNumber;
                    order.Header.orderHeaderId = orderResponseGockets.Header.orderHeaderId;

                }

                //Necesitamos obtener los datos de tenant y url belneren
                //Llenamos el modelo del os con la lista de compras
                var user = db.Get<AppDevice>(a => a.userLoginId == userConnected.userLoginId && a.tenantId == userConnected.tenantId);
                // The external order sync runs only when this tenant has a web-service URL with
                // module type 4. Without one, the flow goes straight to the tenant check below.
                var UrlDataBELNEREN = db.Get<intUrlWebServices>(a => a.tenantId == userConnected.tenantId && a.intUrlModuleTypeId == 4);
                if (UrlDataBELNEREN!=null)
                {
                    var client = db.Get<clienteModel>(a => a.accountId == order.CustomerInfo.accountId && a.tenantId == order.CustomerInfo.tenantId && a.active == true);

                    BELNERENResponsePostOrder BELNERENOrderResult = await syncOrder.BELNERENOrders(UrlDataBELNEREN, order.Header, client, order.ListDetail, userConnected);
                    if (BELNERENOrderResult == null)
                    {
                        UserDialogs.Instance.HideLoading();
                        var myPopupMax = new MessageBox("belneren_basic_icons_attention", ErrorBELNERENSyncOrderMessage, "belneren_basic_icons_line_arrow_right");
                        await myPopupMax.Show();
                       
                        string urlapi = Constants.SendTransaction;
                        // false.ToString() is "False", so the order is posted again to
                        // SendTransaction with "?pay_order=False" appended after the external sync
                        // fails.
                        string urlsendtrans = "?pay_order=" + false.ToString();
                        RestClient.Post<orderHeader>(urlapi + urlsendtrans, order, userConnected.userName, userConnected.password);
                        status = 0;
                        return;
                    }
                    else
                    {
                        //Actualizmaos externalOrderId
                        if ((BELNERENOrderResult.SaveOrderResult.GetResultSetTransaction.FirstOrDefault()?.cTransactionId ?? 0) == 0)
                        {
                            UserDialogs.Instance.HideLoading();
                            var myPopupMax = new MessageBox("belneren_basic_icons_attention", SyncError, "belneren_basic_icons_line_arrow_right");
                            await myPopupMax.Show();
                            status = 0;
                            return;
                        }
                        else
                        {
                            // The transaction id is stored twice, as a number in impOrderId and as
                            // a string in externalOrderId. The header is then posted to
                            // UpdateOrderHeader so the server record holds both values.
                            order.Header.impOrderId= BELNERENOrderResult.SaveOrderResult.GetResultSetTransaction.FirstOrDefault().cTransactionId;
                            order.Header.externalOrderId= Convert.ToString(BELNERENOrderResult.SaveOrderResult.GetResultSetTransaction.FirstOrDefault().cTransactionId);
                            RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, order.Header, userConnected.userName, userConnected.password);
                        }
                    }

                }
                

                // This extra integration post happens only when tenantData is 93. Other tenants
                // skip straight to the local save.
                if (Renmetor.Helpers.Constants.tenantData == 93)              // Integracion externa
                {
                    Renmetor.ModelView.Integrations.Post_Invoice objFactura = fill_object.ModelPostJalsaTro( order);
                    List<Response_Post_Invoice> respuestaIntegracion = await RestClient.PostObjectByTenant<List<Response_Post_Invoice>>(Constants.PostJalsaTro, objFactura, "BELNEREN", "<password>");
                    // Both a null result and an empty list stop the checkout here, before the
                    // order is saved locally.
                    if(respuestaIntegracion == null || respuestaIntegracion.Count == 0)
                    {
                        UserDialogs.Instance.HideLoading();
                        await CoreMethods.DisplayAlert(stringTitleMessage, SyncOrderWhitOutConexionMessage, stringAccept);
                        status = 0;
                        return;
                    }

                    // The first result decides the outcome. When exito is false, its mensajes text
                    // is shown, and the order is posted again with pay_order=False, as in the
                    // earlier sync failure.
                    if (!respuestaIntegracion.FirstOrDefault().exito)
                    {
                        UserDialogs.Instance.HideLoading();
                        var myPopupMax = new MessageBox("belneren_basic_icons_attention", respuestaIntegracion.FirstOrDefault().mensajes, "belneren_basic_icons_line_arrow_right");
                        await myPopupMax.Show();
                        string urlapi = Constants.SendTransaction;
                        string urlsendtrans = "?pay_order=" + false.ToString();
                        RestClient.Post<orderHeader>(urlapi + urlsendtrans, order, userConnected.userName, userConnected.password);
                        status = 0;
                        return;
                    }
                }              // Integracion externa
              

                //save order on DB
                SaveOrderToDB(order.Header, order);

                VoidShoppingCar(order);

                //update shoppingcar in server if server router
                UpdateShoppingCarServer(order);

                //email, se puede abstraer en la restapi.
                String routeapi = "Suppliapi/Order/SendEmail?orderHeaderId="+orderResponseGockets.Header.orderHeaderId+"&subject=&email="+Uri.EscapeDataString(order.Header.emailTo ?? "");
                RestClient.Get<int>(routeapi, userConnected.userName, userConnected.password);

                UserDialogs.Instance.HideLoading();
                // The success message appends the order number that the server assigned in the
                // first post.
                var myPopupMax1 = new MessageBox("belneren_basic_icons_ok", SyncOrderSuccess + " "+ orderResponseGockets.Header.orderNumber, "belneren_basic_icons_line_arrow_right");
                await myPopupMax1.Show();

               


                // Phones return to the e-commerce main page and all other idioms go to the tablet
                // main page.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    await CoreMethods.PushPageModel<MainEcommercePageModel>(true);
                }
                else
                {
                    await CoreMethods.PushPageModel<MainTabletPageModel>(true);
                }

                orderResponseGockets = null;

            }
        }


        private async Task Back()
        {
            if (status == 0)
            {
                status = 1;
                // The status guard is also used here, so a back press is ignored while a payment
                // handler is running.
                await this.CoreMethods.PopPageModel(false,true);
                status = 0;

            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            
            // initData is cast directly to OrderInfo. A different type throws
            // InvalidCastException, and a null replaces the default empty order with null.
            order = (OrderInfo)initData;
        }

        public bool activeDatafono { get; set; }
        public bool activeCash { get; set; }
        public bool activeCart { get; set; }
        public bool activeSnipe { get; set; }

        public int rowCart { get; set; }
        public int rowCartText { get; set; }
        public int rowCash { get; set; }
        public int rowCashText { get; set; }
        public int rowDatafono { get; set; }
        public int rowDatafonoText { get; set; }
        public int rowSnipe { get; set; }
        public int rowSnipeText { get; set; }
    }
}
