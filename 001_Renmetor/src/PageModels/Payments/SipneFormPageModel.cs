/*
 * Collects a payment reference and an attached image for an order, then submits the order and
 * forwards it to connected systems. Init receives the OrderInfo and shows its total. The image
 * commands keep imageOrder and the order header's sign in step. SendPayment checks connectivity
 * and that the form is complete, posts the order, and may pass it on to the BELNEREN provider and
 * an ERP endpoint depending on stored settings and tenant. It then saves the order locally,
 * empties the cart and navigates home. The shared status flag lets only one command run at a time:
 * a command works only while it is 0 and sets it to 1 during its work.
 */
using Acr.UserDialogs;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.BELNEREN;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.ModelView.Integrations;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Renmetor.PageModels.Payments
{
    public class SipneFormPageModel : DownLoadFirstTime
    {
        /// <summary>
        /// Bound to the form's reference entry. SendPayment requires it to be non-empty, copies it
        /// into the order and also sends it as the ERP document field.
        /// </summary>
        private String _payment_reference_number;
        public String payment_reference_number
        {
            get { return _payment_reference_number; }
            set
            {
                // Ordinal comparison means only a real text change raises PropertyChanged;
                // case-only changes still count as changes.
                if (String.Equals(_payment_reference_number, value, StringComparison.Ordinal))
                    return;
                _payment_reference_number = value;
                RaisePropertyChanged(nameof(payment_reference_number));
            }
        }
        /// <summary>
        /// Set in Init as the currency symbol followed directly by the amount's ToString output,
        /// with no space or extra formatting.
        /// </summary>
        private String _totalAmountCurrency;
        public String totalAmountCurrency
        {
            get { return _totalAmountCurrency; }
            set
            {
                if (String.Equals(_totalAmountCurrency, value, StringComparison.Ordinal))
                    return;
                _totalAmountCurrency = value;
                RaisePropertyChanged(nameof(totalAmountCurrency));
            }
        }
        /// <summary>
        /// Computed from imageOrder and has no backing field, so it updates only because the
        /// imageOrder setter raises its change.
        /// </summary>
        public Boolean IsEmptyImage
        {
            
            get
            {
                return imageOrder == null;
            }
            
        }
        /// <summary>
        /// Always the opposite of IsEmptyImage, so the view can toggle between the empty and filled
        /// image layouts.
        /// </summary>
        public Boolean IsFillImage
        {

            get
            {
                return imageOrder != null;
            }

        }
        private ImageSource _imageOrder;
        public ImageSource imageOrder
        {
            get { return _imageOrder; }
            set
            {
                if (Object.Equals(_imageOrder, value))
                    return;
                _imageOrder = value;
                // Both derived flags are raised along with imageOrder so bindings on either layout
                // refresh when an image is added or cleared.
                RaisePropertyChanged(nameof(IsEmptyImage));
                RaisePropertyChanged(nameof(IsFillImage));
                RaisePropertyChanged(nameof(imageOrder));
            }
        }
        /// <summary>
        /// Filled in Init from the navigation data. Every command mutates this same instance, so
        /// the header's sign, reference and server ids accumulate on it.
        /// </summary>
        private OrderInfo _current_order;
        public OrderInfo current_order
        {
            get { return _current_order; }
            set
            {
                if (object.Equals(_current_order, value))
                    return;
                _current_order = value;
                RaisePropertyChanged(nameof(current_order));
            }
        }
        private Command _UpDownImageCommand;
        public Command UpDownImageCommand
        {
            get { return _UpDownImageCommand; }
            set
            {
                if (object.Equals(_UpDownImageCommand, value))
                    return;
                _UpDownImageCommand = value;
                RaisePropertyChanged(nameof(UpDownImageCommand));
            }
        }
        private Command _ProcessPayment;
        public Command ProcessPayment
        {
            get { return _ProcessPayment; }
            set
            {
                if (object.Equals(_ProcessPayment, value))
                    return;
                _ProcessPayment = value;
                RaisePropertyChanged(nameof(ProcessPayment));
            }
        }
        private Command _EraseImageCommand;
        public Command EraseImageCommand
        {
            get { return _EraseImageCommand; }
            set
            {
                if (object.Equals(_EraseImageCommand, value))
                    return;
                _EraseImageCommand = value;
                RaisePropertyChanged(nameof(EraseImageCommand));
            }
        }
        /// <summary>
        /// Supplies the image pick or capture logic used by UpdownImage.
        /// </summary>
        private MainEcommerceHelpers mainHelpers = new MainEcommerceHelpers();
        /// <summary>
        /// Wires each command to its handler. BackCommand is assigned here as well, so the back
        /// action uses the same status guard.
        /// </summary>
        public SipneFormPageModel()
        {
            UpDownImageCommand = new Command(async () => await UpdownImage());
            ProcessPayment = new Command(async () => await SendPayment());
            EraseImageCommand = new Command(() => EraseImage());
            BackCommand = new Command(async () => await Back());

        }

        public override void Init(object initData)
        {

            base.Init(initData);

            // A null initData casts to null and the next line then throws. Any other type throws
            // on the cast itself.
            current_order = (OrderInfo)initData;
            totalAmountCurrency = stringSymbol + current_order.Header.totalAmount.ToString();
        }


        private async Task Back()
        {
            // Ignores taps while another command holds status at 1, so the page cannot be popped
            // twice.
            if (status == 0)
            {
                status = 1;
                await CoreMethods.PopPageModel();
                status = 0;
            }
        }

        private async Task UpdownImage()
        {
            if (status == 0)
            {
                status = 1;
                // The current image is passed in. Item1 becomes the header's sign data that is
                // later sent to the ERP, and Item2 becomes the image shown on the form.
                var result = await mainHelpers.UpdownImage(imageOrder);

                current_order.Header.sign = result.Item1;
                imageOrder = result.Item2;
                // Reached only when the helper returns normally; an exception there leaves status
                // at 1.
                status = 0;

            }
        }

        private void EraseImage()
        {
            if (status == 0)
            {
                status = 1;
                imageOrder = null;
                // Clearing sign together with the image keeps the header from carrying data for an
                // image the user removed.
                current_order.Header.sign = null;
                status = 0;
            }
        }
        private async Task SendPayment()
        {
            try
            {


                if (status == 0)
                {
                    status = 1;

                    // Every early return below hides this loading overlay before showing its
                    // message.
                    UserDialogs.Instance.ShowLoading("", MaskType.Black);

                    if (!await cn.CheckConnect())
                    {
                        UserDialogs.Instance.HideLoading();
                        var popup = new MessageBox("belneren_basic_icons_attention", AsegureteWifiToPay, "belneren_basic_icons_line_arrow_right");
                        await popup.Show();
                        status = 0;
                        return;
                    }

                    // Both fields are required. A reference made only of spaces passes, because
                    // only null or empty text is rejected.
                    if (imageOrder == null || string.IsNullOrEmpty(payment_reference_number))
                    {
                        UserDialogs.Instance.HideLoading();
                        var popup = new MessageBox("belneren_basic_icons_attention", CompleteFormAll, "belneren_basic_icons_line_arrow_right");
                        await popup.Show();
                        status = 0;
                        return;
                    }
                    // These fields are set before the post so the server receives the reference,
                    // payment type and the status and quote ids on the order.
                    current_order.payment_reference_number = payment_reference_number;
                    current_order.paymentType = "SINPE";
                    current_order.Header.orderStatusId = 1;
                    current_order.Header.qouteId = 3;
                    //Send the order to the server and get the order number
                    var result = await RestClient.Post<OrderInfo>(Constants.SendTransaction, current_order, userConnected.userName, userConnected.password);

                    // A null result is treated as the send failing, and the flow stops before any
                    // local save or cart change.
                    if (result == null)
                    {
                        UserDialogs.Instance.HideLoading();
                        var popup = new MessageBox("belneren_basic_icons_attention", SyncOrderWhitOutConexionMessage, "belneren_basic_icons_line_arrow_right");
                        await popup.Show();
                        status = 0;
                        return;
                    }

                    // The server-assigned number and id are copied onto the order; the order
                    // number appears in the success message and the header id is used for the
                    // email request.
                    current_order.Header.orderNumber = result.Header.orderNumber;
                    current_order.Header.orderHeaderId = result.Header.orderHeaderId;

                    var deviceInfo = db.Get<AppDevice>(a => a.userLoginId == this.userConnected.userLoginId && a.tenantId == this.userConnected.tenantId);
                  
                    // The BELNEREN step runs only when this tenant has a stored integration URL
                    // with module type 4. Otherwise it is skipped entirely.
                    var intUrl = db.Get<intUrlWebServices>(a => a.tenantId == this.userConnected.tenantId && a.intUrlModuleTypeId == 4);

                    if (intUrl != null)
                    {
                        var customer = db.Get<clienteModel>(a => a.accountId == this.current_order.CustomerInfo.accountId && a.tenantId == this.current_order.CustomerInfo.tenantId && a.active == true);


                        //send data to BELNEREN App Provider
                        var result_BELNEREN = await syncOrder.BELNERENOrders(intUrl, current_order.Header, customer, current_order.ListDetail, this.userConnected);
                        
                        if (result_BELNEREN == null)
                        {
                            UserDialogs.Instance.HideLoading();
                            var popup = new MessageBox("belneren_basic_icons_attention", ErrorBELNERENSyncOrderMessage, "belneren_basic_icons_line_arrow_right");
                            await popup.Show();
                            // Reports the failure by re-posting the order with pay_order=False
                            // (bool.ToString gives "False"). The returned task is not awaited, so
                            // the flow returns right away.
                            RestClient.Post<orderHeader>(Constants.SendTransaction + "?pay_order=" + false.ToString(), current_order, userConnected.userName, userConnected.password);
                            status = 0;
                            return;
                        }

                        // An empty result set or a transaction id of 0 both count as failure,
                        // because the null-conditional and ?? 0 turn either case into 0.
                        if ((result_BELNEREN.SaveOrderResult.GetResultSetTransaction.FirstOrDefault()?.cTransactionId ?? 0) == 0)
                        {
                            UserDialogs.Instance.HideLoading();
                            var popup = new MessageBox("belneren_basic_icons_attention", SyncError, "belneren_basic_icons_line_arrow_right");
                            await popup.Show();
                            RestClient.Post<orderHeader>(Constants.SendTransaction + "?pay_order=" + false.ToString(), current_order, userConnected.userName, userConnected.password);
                            status = 0;
                            return;
                        }

                        // The provider's transaction id is kept as a number in impOrderId and as
                        // text in externalOrderId. The updated header is then posted without
                        // waiting for the result.
                        current_order.Header.impOrderId = result_BELNEREN.SaveOrderResult.GetResultSetTransaction.FirstOrDefault().cTransactionId;
                        current_order.Header.externalOrderId = Convert.ToString(result_BELNEREN.SaveOrderResult.GetResultSetTransaction.FirstOrDefault().cTransactionId);
                        RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, current_order.Header, userConnected.userName, userConnected.password);

                    }

                    // The ERP branch runs only when Constants.tenantData equals 93.
                    if (Constants.tenantData == 93)
                    {
                        // Maps the order into the payload shape that the ERP post expects.
                        var upset = fill_object.ModelPostJalsaTro(current_order);

                        var result_ERP = await RestClient.PostObjectByTenant<List<Response_Post_Invoice>>(Constants.PostJalsaTro, upset, "erp_user", "<ERP_PASSWORD>");

                        // A null ERP reply shows a plain alert with the no-connection text. Unlike
                        // the other failures, it does not re-post the order with pay_order=False.
                        if (result_ERP == null)
                        {

                            UserDialogs.Instance.HideLoading();

                            await CoreMethods.DisplayAlert(stringTitleMessage, SyncOrderWhitOutConexionMessage, stringAccept);

                            status = 0;
                            return;

                        }

                        // An empty reply list makes FirstOrDefault return null, which throws here
                        // and ends in the catch block's NoPayMsg popup. A reported failure shows
                        // the ERP's own messages text.
                        if (result_ERP.FirstOrDefault().exito == false)
                        {
                            UserDialogs.Instance.HideLoading();
                            var popup = new MessageBox("belneren_basic_icons_attention", result_ERP.FirstOrDefault().mensajes, "belneren_basic_icons_line_arrow_right");
                            await popup.Show();
                            RestClient.Post<orderHeader>(Constants.SendTransaction + "?pay_order=" + false.ToString(), current_order, userConnected.userName, userConnected.password);
                            status = 0;
                            return;


                        }

                        if (result_ERP.FirstOrDefault().exito == true)
                        {

                            // Links the ERP's generated order number to the payment image, the
                            // reference and the payment type 'S'. The boolean reply is not
                            // checked.
                            var upsetDiga = new UpsetDiga();
                            upsetDiga.cod_factura = result_ERP.FirstOrDefault().numero_pedido_generado;
                            upsetDiga.imagen_comprobante = current_order.Header.sign;
                            upsetDiga.documento_pago = payment_reference_number;
                            upsetDiga.imagen_comprobante = current_order.Header.sign;
                            upsetDiga.tipo_pago = 'S';
                            var resultDIGA = await RestClient.PostObjectByTenant<bool>(Constants.PostJalsaTroUpsert, upsetDiga, "erp_user", "<ERP_PASSWORD>");

                        }

                    }

                    // Completion steps run only after every enabled integration has passed: the
                    // order is saved locally, the cart is emptied locally and on the server, and
                    // an email request is sent. A null emailTo is sent as an empty address.
                    SaveOrderToDB(current_order.Header, current_order);
                    VoidShoppingCar(current_order);
                    UpdateShoppingCarServer(current_order);
                    RestClient.Get<int>($"Suppliapi/Order/SendEmail?orderHeaderId={result.Header.orderHeaderId}&subject=&email={Uri.EscapeDataString(current_order.Header.emailTo ?? "")}", userConnected.userName, userConnected.password);
                    UserDialogs.Instance.HideLoading();

                    // With order number 1234 the text reads "{PaySusefullPart}. Orden #1234
                    // .{PaySusefull}".
                    var popupOK = new MessageBox("belneren_basic_icons_ok", $"{PaySusefullPart}. Orden #{result.Header.orderNumber} .{PaySusefull}", "belneren_basic_icons_line_arrow_right");
                    await popupOK.Show();


                    // Phones return to the ecommerce main page and other idioms go to the tablet
                    // main page.
                    if (Device.Idiom == TargetIdiom.Phone)
                        await CoreMethods.PushPageModel<Ecommerce.MainEcommercePageModel>(true);
                    else
                        await CoreMethods.PushPageModel<Tablet.MainTabletPageModel>(true);

                    status = 0;

                }


            }
            catch (Exception ex)
            {
                // Any exception in the flow ends here. Server posts that already went through stay
                // done, and status is reset so the user can retry.
                UserDialogs.Instance.HideLoading();
                var popup = new MessageBox("belneren_basic_icons_attention", NoPayMsg, "belneren_basic_icons_line_arrow_right");
                await popup.Show();
                status = 0;

            }


        }

    }
}
