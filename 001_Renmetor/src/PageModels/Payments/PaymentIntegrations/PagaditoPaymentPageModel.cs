/*
 * Runs a screen that shows a Pagadito web payment and settles it when the user leaves. Init takes
 * a PaymentOrder, finds the page's WebView and image, and keeps the order and URL. It must run
 * before the exit command, which reads both. The exit command asks Pagadito for the status named
 * by the token in the WebView's URL. When the payment is complete, it posts the order, its lines,
 * an invoice with lines and a receivable transaction with one detail, copying server ids into
 * local records. Otherwise, once the user confirms, it deletes the local order.
 */
using Humanizer;
using Renmetor.Datos;
using Renmetor.Helpers.PaymentAccount;
using Renmetor.Modelo;
using Renmetor.Modelo.Pagadito;
using Renmetor.Modelo.SQL.Payments;
using Renmetor.ModelView;
using Renmetor.PageModels.Ecommerce;
using Renmetor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Renmetor.PageModels.Payments.PaymentIntegrations
{
    public class PagaditoPaymentPageModel : BasePageModel
    {
        Command exitCommand;
        /// <summary>
        /// The exit action bound to the page. The setter raises PropertyChanged only when a
        /// different command is assigned, so assigning the same instance again raises nothing.
        /// </summary>
        public Command ExitCommand
        {
            get { return exitCommand; }

            set
            {
                if (object.Equals(exitCommand, value))
                    return;

                exitCommand = value;
                RaisePropertyChanged("ExitCommand");
            }
        }

        PaymentOrder _payment_pagadito;
        /// <summary>
        /// The PaymentOrder handed to Init. The exit command reads its order and its line list from
        /// here. The setter skips notification when the same object is assigned again.
        /// </summary>
        public PaymentOrder payment_pagadito
        {
            get { return _payment_pagadito; }

            set
            {
                if (object.Equals(_payment_pagadito, value))
                    return;

                _payment_pagadito = value;
                RaisePropertyChanged("payment_pagadito");
            }
        }

        WebView _webView_pagadito;
        /// <summary>
        /// A private handle to the page's WebView, set in Init. isCompletePayment reads the URL of
        /// its Source, not url_pagadito, to find the payment token.
        /// </summary>
        WebView webView_pagadito
        {
            get { return _webView_pagadito; }

            set
            {
                if (object.Equals(_webView_pagadito, value))
                    return;

                _webView_pagadito = value;
                RaisePropertyChanged("webView_pagadito");
            }
        }

        public List<DetailTransPagadito> listDetail;
        public List<invoicesDetail> listInvoicesDetail;

        string _url_pagadito;
        /// <summary>
        /// The starting address of the payment page, copied from the PaymentOrder in Init. The
        /// setter compares ordinally, so only a change in the exact characters raises
        /// PropertyChanged.
        /// </summary>
        public string url_pagadito
        {
            get { return _url_pagadito; }

            set
            {
                if (String.Equals(_url_pagadito, value, StringComparison.Ordinal))
                    return;

                _url_pagadito = value;
                RaisePropertyChanged("url_pagadito");
            }
        }

        Image imagePopup;
        /// <summary>
        /// The page image found by name in Init. The setter notifies only when a different instance
        /// is assigned.
        /// </summary>
        public Image ImageLoad
        {
            get { return imagePopup; }

            set
            {
                if (object.Equals(imagePopup, value))
                    return;

                imagePopup = value;
                RaisePropertyChanged("ImageLoad");
            }
        }

        /// <summary>
        /// Starts as an empty orderHeader and is replaced in Init by the PaymentOrder's own order.
        /// After that, the command's edits and the local delete act on the same object.
        /// </summary>
        orderHeader order;
        /// <summary>
        /// A helper that Init uses to load the splash logo from the local database.
        /// </summary>
        Helpers.FillObject fill;
        public PagaditoPaymentPageModel()
        {
            order = new orderHeader();
            fill = new Helpers.FillObject();

            listDetail = new List<DetailTransPagadito>();

            #region Metodos De Botones / Comandos
            // Checking and then setting status makes a second tap return at once while a run is
            // still awaiting. Every path out, including the catch, sets status back to 0 so the
            // button works again.
            ExitCommand = new Command<string>(async (obj) =>
            {
                if (status != 0)
                    return;

                status = 1;
                try
                {
                    // Everything inside this branch runs only for a COMPLETED status. The posts
                    // are awaited one after another, because each later record takes ids from the
                    // earlier server replies.
                    if (isCompletePayment(payment_pagadito.connectModel))
                    {
                        // The order is posted with status 2. When the server replies, its id and
                        // number are copied back, the local row is updated as synced, and each
                        // line gets the new header id before its own post.
                        order.orderStatusId = 2;
                        orderHeader orderResult = await RestClient.Post<orderHeader>("Suppliapi/orderHeader/PostorderHeader", order, userConnected.userName, userConnected.password);
                        if (orderResult != null)
                        {
                            order.orderHeaderId = orderResult.orderHeaderId;
                            order.orderNumber = orderResult.orderNumber;
                            order.FechaCreacion = DateTime.Now.ToString("dd/MM/yyyy");
                            order.sincro = true;
                            order.sincroString = "Pagada";
                            BasePageModel.db.Update(order);

                            foreach (var item in payment_pagadito.listDetail)
                            {
                                item.orderHeaderId = orderResult.orderHeaderId;
                                await RestClient.Post<Modelo.SQL.orderDetail>("Suppliapi/orderDetail/PostorderDetail", item, userConnected.userName, userConnected.password);
                            }
                        }

                        // The invoice is built from the order's fields whether or not the order
                        // post returned. It uses the tenant's active account term, and it is kept
                        // locally only if the server hands back an invoice number.
                        invoicesHeader invoice = new invoicesHeader();
                        accountTerm term = BasePageModel.db.Get<accountTerm>(a => a.tenantId == userConnected.tenantId && a.active == true);
                        invoice.genTipoDocumentoId = 2;
                        invoice.orderTypeId = order.orderTypeId;
                        invoice.orderSourceId = order.orderSourceId;
                        invoice.orderStatusId = order.orderStatusId;
                        invoice.orderProcessId = order.orderProcessId;
                        invoice.warehouseId = order.warehouseId;
                        invoice.impOrderId = order.impOrderId;
                        invoice.qouteId = order.qouteId;
                        invoice.accountId = order.accountId;
                        invoice.contactId = order.contactId;
                        invoice.accountRepId = order.accountRepId;
                        invoice.accountTermId = term.accountTermId;
                        invoice.orderDate = DateTime.Now;
                        invoice.shipDate = null;
                        invoice.refNumber = "";
                        invoice.accountName = order.accountName;
                        invoice.accountRepName = order.accountRepName;
                        invoice.contactName = order.contactName;
                        invoice.customerPO = order.customerPO;
                        invoice.addressLine = order.addressLine;
                        invoice.addressLine2 = order.addressLine2;
                        invoice.addressLine3 = order.addressLine3;
                        invoice.city = order.city;
                        invoice.state = order.state;
                        invoice.country = order.country;
                        invoice.postalCode = order.postalCode;
                        invoice.latitude = order.latitude;
                        invoice.longitude = order.longitude;
                        invoice.freightAmount = order.freightAmount;
                        invoice.shippingAmount = order.shippingAmount;
                        invoice.taxAmount1 = order.taxAmount1;
                        invoice.taxAmount2 = order.taxAmount2;
                        invoice.miscAmount1 = order.miscAmount1;
                        invoice.miscAmount2 = order.miscAmount2;
                        invoice.discountAmount = order.discountAmount;
                        invoice.totalAmount = order.totalAmount;
                        invoice.totalGrossWeight = order.totalGrossWeight;
                        invoice.memo = null;
                        invoice.emailTo = order.emailTo;
                        invoice.faxTo = null;
                        invoice.toFax = false;
                        invoice.toPrint = false;
                        invoice.tenantId = order.tenantId;
                        invoice.updatedById = null;
                        invoice.createdById = order.createdById;
                        invoice.modifyDateTime = null;
                        invoice.insertDateTime = DateTime.Now;
                        invoice.sincro = false;
                        invoice.dateOrden = DateTime.Now;
                        invoice.FechaCreacion = DateTime.Now.ToString("dd/MM/yyyy");
                        invoice.sincroString = "Pendiente";

                        invoicesHeader invoiceResult = await RestClient.Post<invoicesHeader>("Suppliapi/Invoices/PostInvoiceHeader", invoice, userConnected.userName, userConnected.password);
                        // Without a returned invoice number, the header is not saved and no lines
                        // are posted or saved.
                        if (invoiceResult != null && invoiceResult.invoicesNumber != null)
                        {
                            invoice.sincro = true;
                            invoice.invoicesNumber = invoiceResult.invoicesNumber;
                            invoice.invoicesHeaderId = invoiceResult.invoicesHeaderId;
                            BasePageModel.db.Insert(invoice);

                            // Lines are numbered from 1 in list order, so three items get 1, 2 and
                            // 3. Each line is inserted locally even when its post returns null; in
                            // that case it simply has no server detail id.
                            int lineNumber = 0;
                            foreach (var item in payment_pagadito.listDetail)
                            {
                                invoicesDetail detail = new invoicesDetail();
                                lineNumber++;
                                detail.itemStatusId = 1;
                                detail.impOrderDetailId = 0;
                                detail.itemId = item.itemId;
                                detail.itemUMId = 0;
                                detail.warehouseLocationId = 1;
                                detail.itemCode = item.itemCode;
                                detail.upcCode = item.upcCode;
                                detail.lotNo = "";
                                detail.serialNo = "";
                                detail.lineNumber = lineNumber;
                                detail.itemName = item.itemName;
                                detail.quantity = item.quantity;
                                detail.qtySent = 0;
                                detail.price = item.price;
                                detail.discount = item.discount;
                                detail.miscAmount = 0;
                                detail.totalAmount = item.totalAmount;
                                detail.packSize = 0;
                                detail.itemUMCode = "";
                                detail.unitWeight = 0;
                                detail.grossWeight = 0;
                                detail.memo = "";
                                detail.isCredit = false;
                                detail.@void = false;
                                detail.tenantId = item.tenantId;
                                detail.updatedById = 0;
                                detail.createdById = userConnected.userLoginId;
                                detail.modifyDateTime = null;
                                detail.insertDateTime = DateTime.Now;
                                detail.totalAmount = item.totalAmount;
                                detail.invoicesHeaderId = invoiceResult.invoicesHeaderId;

                                invoicesDetail detailResult = await RestClient.Post<invoicesDetail>("Suppliapi/InvoicesDetail/PostInvoiceDetail", detail, userConnected.userName, userConnected.password);
                                if (detailResult != null)
                                    detail.invoicesDetailId = detailResult.invoicesDetailId;
                                BasePageModel.db.Insert(detail);
                            }
                        }

                        // This second term lookup filters by the order's tenant only, without the
                        // active flag. Its nDays sets both the credit days and the due date; for
                        // example, 30 gives a due date 30 days from now.
                        accountTerm orderTerm = BasePageModel.db.Get<accountTerm>(a => a.tenantId == order.tenantId);
                        cxcTransaccionesH transaction = new cxcTransaccionesH();
                        transaction.accountRepId = order.accountRepId;
                        transaction.accountId = order.accountId;
                        transaction.Anulado = false;
                        transaction.tenantId = order.tenantId;
                        transaction.genSucursalId = 1;
                        transaction.posCajasId = 1;
                        transaction.NumeroZeta = 1;
                        transaction.genTipoDocumentoId = 1;
                        transaction.FechaTransaccion = DateTime.Now;
                        transaction.NumeroDocumento = "";
                        // The opening balance is the order total converted to decimal, while the
                        // current balance starts at zero.
                        transaction.SaldoInicial = Convert.ToDecimal(order.totalAmount);
                        transaction.TasaInteres = decimal.Zero;
                        transaction.Concepto = "";
                        transaction.NumeroLiquidacion = "";
                        transaction.genTipoTransaccionIdCancelacion = 1;
                        transaction.NumeroDocumentoCancelacion = "";
                        transaction.FechaCancelacion = DateTime.Now;
                        transaction.FechaVencimiento = DateTime.Now.AddDays(orderTerm.nDays);
                        transaction.DiasCredito = orderTerm.nDays;
                        transaction.genUsuarioIdCreacion = userConnected.userLoginId;
                        transaction.FechaCreacion = DateTime.Now;
                        transaction.iHeader = invoice.Id;
                        transaction.sincronizado = false;
                        transaction.SaldoActual = decimal.Zero;
                        // The transaction is linked to the server invoice id only when the invoice
                        // post returned a result.
                        if (invoiceResult != null)
                            transaction.invoicesHeaderId = invoiceResult.invoicesHeaderId;

                        cxcTransaccionesH transactionResult = await RestClient.Post<cxcTransaccionesH>("Suppliapi/cxcTransaccionesH/PostTrasaccionesH", transaction, userConnected.userName, userConnected.password);
                        // The transaction is stored locally, and its single detail posted, only
                        // after the server accepts the header. The detail takes the server's
                        // dates, uses the server's current balance as its previous balance, and
                        // uses the full order total as its amount.
                        if (transactionResult != null)
                        {
                            transaction.cxcTransaccionesHId = transactionResult.cxcTransaccionesHId;
                            transaction.sincronizado = true;
                            transaction.CodigoCXC = transactionResult.CodigoCXC;
                            BasePageModel.db.Insert(transaction);

                            cxcTransaccionesD transactionDetail = new cxcTransaccionesD();
                            transactionDetail.tenantId = userConnected.tenantId;
                            transactionDetail.cxcTransaccionesHId = transactionResult.cxcTransaccionesHId;
                            transactionDetail.genSucursalId = 1;
                            transactionDetail.posCajasId = 1;
                            transactionDetail.NumeroZeta = 1;
                            transactionDetail.NumeroDocumento = "1";
                            transactionDetail.FechaDocumento = transactionResult.FechaTransaccion;
                            transactionDetail.FechaCreacion = transactionResult.FechaCreacion;
                            transactionDetail.FechaModificacion = null;
                            transactionDetail.Monto = Convert.ToDecimal(order.totalAmount);
                            transactionDetail.SaldoAnterior = transactionResult.SaldoActual;
                            transactionDetail.accountId = order.accountId;
                            transactionDetail.CobradorId = order.createdById;
                            transactionDetail.genFormasDePagoId = 1;
                            transactionDetail.NumeroPago = "";
                            transactionDetail.banBancosId = 0;

                            await RestClient.Post<cxcTransaccionesD>("Suppliapi/cxcTransaccionesD/PostTrasaccionesD", transactionDetail, userConnected.userName, userConnected.password);
                        }

                        await CoreMethods.DisplayAlert("Aviso", "Transacción Finalizada.", "Aceptar");
                        // Null-conditional reads let a failed post show as an empty number in this
                        // message instead of throwing.
                        await CoreMethods.DisplayAlert("Números de referencia", "Orden # " + orderResult?.orderNumber + " - Factura # " + invoiceResult?.invoicesNumber + " - Transacción # " + transactionResult?.CodigoCXC + ".", "Aceptar");
                        // After success the user is taken on to the main ecommerce page.
                        await CoreMethods.PushPageModel<MainEcommercePageModel>(true);
                    }
                    else
                    {
                        // Returns true for Aceptar. Choosing Cancelar leaves both the order and
                        // the page as they are.
                        bool value = await CoreMethods.DisplayAlert("Aviso", "El pago no ha sido realizado, si sale de esta pantalla, se eliminara la orden realizada.", "Aceptar", "Cancelar");
                        if (value)
                        {
                            // The DataAcces instance is disposed right after the delete. The page
                            // is then popped with the order passed as return data.
                            using (DataAcces dataAcces = new DataAcces())
                            {
                                dataAcces.Delete(payment_pagadito.order);
                            }
                            await CoreMethods.PopPageModel(order);
                            status = 0;
                        }
                    }

                    status = 0;
                }
                catch (Exception ex)
                {
                    // Records posted before the failure are not undone here, and the user sees
                    // only this generic message.
                    await CoreMethods.DisplayAlert("Aviso", "No se pudo completar la transacción.", "Aceptar");
                    status = 0;
                }
            });

            #endregion
        }

        #region Eventos de las Paginas

        /// <summary>
        /// Expects a PaymentOrder; any other initData type throws an InvalidCastException at the
        /// cast. CurrentPage must already hold elements named webViewPagadito and ImageLoad,
        /// because the exit command reads the WebView's Source.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            payment_pagadito = (PaymentOrder)initData;

            webView_pagadito = CurrentPage.FindByName<WebView>("webViewPagadito");
            ImageLoad = CurrentPage.FindByName<Image>("ImageLoad");

            order = payment_pagadito.order;
            url_pagadito = payment_pagadito.url;

            // The splash logo is filled from the local database for the connected user.
            LogoSplash = fill.FillLogoSplash(BasePageModel.db, userConnected);

        }

        /// <summary>
        /// Reads the payment token from the WebView's URL. The URL is split on '&amp;', the first
        /// piece containing '?' is split on '=', and element 1 is the token. For
        /// page?token=T&amp;x=1 the pieces are page?token=T and x=1, so the token is T. A URL with
        /// no '?', or a first piece with no '=', throws before any request is made.
        /// </summary>
        public bool isCompletePayment(ResultPagadito connectModel)
        {
            // A lookup that throws or gives no status leaves the payment unknown, not unpaid: the
            // exception goes to the exit command, which keeps the order.
            string[] urlResult = ((UrlWebViewSource)webView_pagadito.Source).Url.Split('&').Where(a => a.Contains("?")).FirstOrDefault().Split('=');
            string valorString = urlResult[1];
            PagaditoAccount pagadito = new PagaditoAccount();
            // The token is the only input to the status request. A reply with a null value carries
            // its message into the thrown exception.
            ResultStatusPagadito statusPagadito = pagadito.GetStatusPagadito(valorString);
            if (statusPagadito.value == null)
                throw new System.Net.WebException(statusPagadito.message);

            // Only the exact, case-sensitive text COMPLETED counts as paid. Any other status,
            // including empty or null, returns false and sends the user to the delete prompt.
            if (!string.IsNullOrEmpty(statusPagadito.value.status) && statusPagadito.value.status.Equals("COMPLETED"))
                return true;
            else
                return false;
        }
        #endregion
    }
}
