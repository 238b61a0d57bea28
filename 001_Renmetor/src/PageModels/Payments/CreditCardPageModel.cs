/*
 * Drives a credit-card checkout screen. It validates the card fields, posts the order, registers
 * an invoice with JalsaTro for tenant 93, then asks for payment authorization with requests built
 * by BACHelper. Amex cards are authorized in one XML call. Visa and Mastercard get a 3DS request
 * whose HTML form opens on ConfirmBACPageModel, and the reference number that page returns arrives
 * in ReverseInit to finish the order. Both paths then sync the order through SendOrderBELNEREN,
 * update the header, save or forget the card, store the order locally, empty the cart and go to
 * the main page. A shared status flag (0 idle, 1 busy) keeps every command from re-entering, and
 * Init must run before any command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using FreshMvvm;
using Renmetor;
using Plugin.Messaging;
using Renmetor.Helpers;
using Renmetor.Helpers.PaymentAccount;
using Renmetor.Services;
using Renmetor.Modelo;
using Renmetor.Converters;
using Renmetor.ModelView;
using Acr.UserDialogs;
using Plugin.SecureStorage;
using Renmetor.Datos;
using System.Xml.Serialization;
using Renmetor.Pages.Payments;
using Renmetor.Pages.Ecommerce;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Renmetor.Modelo.BELNEREN;
using Renmetor.ModelView.Integrations;
using Renmetor.Modelo.SQL;
using ContentViews = Renmetor.Pages.ContentViews;

namespace Renmetor.PageModels.Payments
{
  /// <summary>
  /// Page model for card checkout, built on DownLoadFirstTime, which supplies db, status,
  /// userConnected, RestClient helpers and the message texts used below.
  /// </summary>
  public class CreditCardPageModel : DownLoadFirstTime
  {

    #region < Properties of the View Model >
    private string _CardNumber;
    /// <summary>
    /// Changing the number also raises MaskCardNumber and QuantityCvv, because both are worked out
    /// from CardNumber on each read. Without those notifications the view would keep a stale mask
    /// and CVV length. An equal value returns early and raises nothing.
    /// </summary>
    public string CardNumber
    {
      get => _CardNumber;
      set
      {
        if (string.Equals(_CardNumber, value))
          return;

        _CardNumber = value;
        RaisePropertyChanged(nameof(MaskCardNumber));
        RaisePropertyChanged(nameof(QuantityCvv));
        RaisePropertyChanged(nameof(CardNumber));
      }
    }
    /// <summary>
    /// Recomputed on every read; "4111-1111-1111-1111" reads as "XXXX-XXXX-XXXX-1111".
    /// </summary>
    public string MaskCardNumber => InsertMaskNumber(CardNumber);
    private string _CardCvv;
    public string CardCvv
    {
      get => _CardCvv;
      set
      {
        if (string.Equals(_CardCvv, value))
          return;

        _CardCvv = value;
        RaisePropertyChanged(nameof(CardCvv));
      }
    }
    /// <summary>
    /// 3 for numbers matching the Visa or Mastercard pattern, 4 for null, Amex or anything
    /// unmatched.
    /// </summary>
    public int QuantityCvv => InsertCVV(CardNumber);

    private string _CardExpirationDate;
    public string CardExpirationDate
    {
      get => _CardExpirationDate;
      set
      {
        if (string.Equals(_CardExpirationDate, value))
          return;

        _CardExpirationDate = value;
        RaisePropertyChanged(nameof(CardExpirationDate));
      }
    }

    private string _TotalPay;
    public string TotalPay
    {
      get => _TotalPay;
      set
      {
        if (string.Equals(_TotalPay, value))
          return;

        _TotalPay = value;
        RaisePropertyChanged(nameof(TotalPay));
      }
    }

    private string _payment_reference_number;
    public string payment_reference_number
    {
      get { return _payment_reference_number; }
      set
      {
        if (string.Equals(_payment_reference_number, value))
          return;

        _payment_reference_number = value;
        RaisePropertyChanged(nameof(payment_reference_number));
      }
    }

    private string _emailCS;
    public string emailCS
    {
      get { return _emailCS; }
      set
      {
        if (string.Equals(_emailCS, value))
          return;

        _emailCS = value;
        RaisePropertyChanged(nameof(emailCS));
      }
    }

    private string _phoneCS;
    public string phoneCS
    {
      get { return _phoneCS; }
      set
      {
        if (string.Equals(_phoneCS, value))
          return;

        _phoneCS = value;
        RaisePropertyChanged(nameof(phoneCS));
      }
    }

    /// <summary>
    /// Amount to charge, copied from the order header in Init and passed to both authorize
    /// requests.
    /// </summary>
    private decimal _totalAmount;
    public decimal totalAmount
    {
      get { return _totalAmount; }
      set
      {
        if (object.Equals(_totalAmount, value))
          return;

        _totalAmount = value;
        RaisePropertyChanged(nameof(totalAmount));
      }
    }

    private int _max;
    public int max
    {
      get { return _max; }
      set
      {
        if (_max == value)
          return;

        _max = value;
        RaisePropertyChanged(nameof(max));
      }
    }

    /// <summary>
    /// True when a stored card was loaded. SaveCreditCard reads it after a successful payment to
    /// decide between saving and deleting the stored card.
    /// </summary>
    private bool _isSaveCreditCard;
    public bool isSaveCreditCard
    {
      get { return _isSaveCreditCard; }
      set
      {
        if (_isSaveCreditCard == value)
          return;

        _isSaveCreditCard = value;
        RaisePropertyChanged(nameof(isSaveCreditCard));
      }
    }
    #endregion

    #region < Properties of Command >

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

    private Command _ViewTerms;
    public Command ViewTerms
    {
      get { return _ViewTerms; }
      set
      {
        if (object.Equals(_ViewTerms, value))
          return;

        _ViewTerms = value;
        RaisePropertyChanged(nameof(ViewTerms));
      }
    }

    private Command _CallNumberCommand;
    public Command CallNumberCommand
    {
      get { return _CallNumberCommand; }
      set
      {
        if (object.Equals(_CallNumberCommand, value))
          return;

        _CallNumberCommand = value;
        RaisePropertyChanged(nameof(CallNumberCommand));
      }
    }
    #endregion

    /// <summary>
    /// The tenant of the JalsaTro (Global Alimentos) ERP, 93 as the other Preventas callers test.
    /// </summary>
    static class TenantIdExist { public const int belneren_alimentos = 93; }

    #region < Members of CreditCardPageModel >
    /// <summary>
    /// Loads the single stored CreditCard (null when none) before Init runs, so Init can prefill
    /// the fields from it.
    /// </summary>
    public CreditCardPageModel() : base()
    {
      IsOneTitle = true;
      this.TitleHeader = this.CardTile;

      card = db.Get<CreditCard>();

      this.ProcessPayment = new Command(async () => await SendPayment());

      this.ViewTerms = new Command(async () => await ShowTerms());

      this.BackCommand = new Command(async () => await Back());

      // Dialer command: null or empty numbers are ignored, and the status guard blocks a second
      // tap while one is running. The catch resets status so a throwing dialer does not leave
      // every command locked, and it reports the error to App Center Crashes.
      this.CallNumberCommand = new Command<string>(async (obj) => {
        try
        {
          if (status == 0)
          {
            status = 1;
            if (obj != null && !obj.Equals(""))
            {
              var phoneCallTask = CrossMessaging.Current.PhoneDialer;
              if (phoneCallTask.CanMakePhoneCall)
                phoneCallTask.MakePhoneCall(obj.ToString());
            }
            status = 0;
          }
        }
        catch (Exception err)
        {
          status = 0;
          Crashes.TrackError(err);
        }
      });
    }
    /// <summary>
    /// Replaced by the OrderInfo passed to Init; every step below reads and changes its Header.
    /// </summary>
    private OrderInfo orderInfo = new OrderInfo();
    private clienteModel customer = new clienteModel();
    private intUrlWebServices url_exist = new intUrlWebServices();
    /// <summary>
    /// Filled by SendPayment from the JalsaTro invoice call and read again in ReverseInit, so the
    /// 3DS return path depends on SendPayment having set it first.
    /// </summary>
    List<Response_Post_Invoice> response_invoice = new List<Response_Post_Invoice>();
    private Helpers.PaymentAccount.BACHelper helper;
    /// <summary>
    /// One of "visa", "amex" or "master" once SendPayment passes validation.
    /// </summary>
    private string cardType = "";
    private string AuthorizeUrl3DS = "";
    private string AuthorizeUrl = "";
    /// <summary>
    /// initData must be an OrderInfo whose Header.totalAmount has a value; otherwise the cast or
    /// .Value throws.
    /// </summary>
    public override void Init(object initData)
    {
      base.Init(initData);
      orderInfo = (OrderInfo)initData;
      helper = new Helpers.PaymentAccount.BACHelper(orderInfo.Header);
      totalAmount = orderInfo.Header.totalAmount.Value;
      // The sandbox authorize URLs are chosen only when the customer's accountNumber equals a
      // fixed marker value; every other account uses the production URLs.
      bool IsEnviroment = !String.IsNullOrEmpty(orderInfo.CustomerInfo.accountNumber) && orderInfo.CustomerInfo.accountNumber == "$upL1";
       AuthorizeUrl = IsEnviroment? Constants.AuthorizeUrlSandBox: Constants.AuthorizeUrl;
       AuthorizeUrl3DS = IsEnviroment? Constants.AuthorizeUrl3DSSandBox: Constants.AuthorizeUrl3DS;
      customer = orderInfo.CustomerInfo;
      TotalPay = PAY;
      // SaveCreditCard always stores a null cvv, so a card saved by this screen prefills number
      // and expiry but leaves the CVV for the user to type.
      if (card != null)
      {
        this.CardNumber = card.cardNumber;
        this.CardExpirationDate = card.expiredDate;
        this.CardCvv = card.cvv;
        this.isSaveCreditCard = true;
      }
      max = 4;
      // Support email and phone come from the config keys COI01 and COI02.
      emailCS = validate.GetConfigValue<String>(db, "COI01");
      phoneCS = validate.GetConfigValue<String>(db, "COI02");
    }
    CreditCard card;
    /// <summary>
    /// Runs when ConfirmBACPageModel pops back after the Visa/Mastercard 3DS form. The returned
    /// object must be a string; a non-empty reference means the payment went through.
    /// </summary>
    public override async void ReverseInit(object returnedData)
    {
      base.ReverseInit(returnedData);
      payment_reference_number = (string)returnedData;
      if (!String.IsNullOrEmpty(payment_reference_number))
      {
        // For tenant 93, the JalsaTro upsert marks the invoice created in SendPayment as paid by
        // type 'T' with this reference.
        if (Constants.tenantData == TenantIdExist.belneren_alimentos && response_invoice.FirstOrDefault().exito)
        {
          UpsetDiga _upsetdiga = new UpsetDiga();
          _upsetdiga.cod_factura = response_invoice.FirstOrDefault().numero_pedido_generado;
          _upsetdiga.documento_pago = payment_reference_number;
          _upsetdiga.tipo_pago = 'T';
          await RestClient.PostObjectByTenant<bool>(Constants.PostJalsaTroUpsert, _upsetdiga, "BELNEREN", "<API_PASSWORD>");
        }
        // Mirrors the Amex finishing steps in SendPayment, except that the result of
        // SendOrderBELNEREN is not checked here.
        orderInfo.Header.TransactionReferenceNumber = payment_reference_number;
        orderInfo.Header.orderStatusId = (Int32)Constants.ShoppingCarStatus.order;
        await SendOrderBELNEREN();
        var resultPost = RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);
        SaveCreditCard();
        SaveOrderToDB(orderInfo.Header, orderInfo);
        VoidShoppingCar(orderInfo);
        UpdateShoppingCarServer(orderInfo);
        UserDialogs.Instance.HideLoading();

        await new ContentViews.PopupView.MessageBox("belneren_basic_icons_ok", PaySusefullPart + ". Orden #" + orderInfo.Header.orderNumber + " ." + PaySusefull, "belneren_basic_icons_line_arrow_right").Show();

        // Phones return to the e-commerce main page and other idioms to the tablet main page.
        if (Device.Idiom == TargetIdiom.Phone)
          await CoreMethods.PushPageModel<Ecommerce.MainEcommercePageModel>(true);
        else
          await CoreMethods.PushPageModel<Tablet.MainTabletPageModel>(true);
      }
      else
      {
        // An empty or null reference means the 3DS step did not complete. The order is marked
        // cancelated on the server and locally, and status returns to 0 so the user can try again.
        UserDialogs.Instance.HideLoading();
        orderInfo.Header.orderStatusId = (Int32)Constants.ShoppingCarStatus.cancelated;
        var post = RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);
        SaveOrderToDB(orderInfo.Header, orderInfo);
        await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", NoPayMsg, "belneren_basic_icons_line_arrow_right").Show();
        status = 0;
      }
    }

    /// <summary>
    /// Opens the terms page under the status guard, so repeated taps open it only once.
    /// </summary>
    private async Task ShowTerms()
    {
      if (status == 0)
      {
        status = 1;
        await CoreMethods.PushPageModel<TermsPageModel>(true);
        status = 0;
      }
    }

    /// <summary>
    /// Checks the inputs, creates the order and requests authorization. Each failed check hides the
    /// loader, shows a message, sets status back to 0 and returns, so the screen is ready for
    /// another attempt.
    /// </summary>
    private async Task SendPayment()
    {
      try
      {
        if (status == 0)
        {
          status = 1;
          UserDialogs.Instance.ShowLoading("", MaskType.Black);
          // Carries the JalsaTro invoice number for the deny call made when authorization fails;
          // cod_factura is set only for tenant 93.
          DenegarFactura upsetdiga = new DenegarFactura();
          var conn = await cn.CheckConnect();
          if (!conn)
          {
            UserDialogs.Instance.HideLoading();
            await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", CheckConeticionWifiShowMap, "belneren_basic_icons_line_arrow_right").Show();
            status = 0;
            return;
          }
          if (string.IsNullOrEmpty(CardNumber) || string.IsNullOrEmpty(CardCvv) || string.IsNullOrEmpty(CardExpirationDate))
          {
            UserDialogs.Instance.HideLoading();
            await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", CompleteFormCard, "belneren_basic_icons_line_arrow_right").Show();
            status = 0;
            return;
          }
          // An empty result means no card pattern matched, so the payment stops before anything is
          // sent.
          cardType = ValidateCreditCard(CardNumber);
          if (string.IsNullOrEmpty(cardType))
          {
            UserDialogs.Instance.HideLoading();
            await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", TypeCardNotFount, "belneren_basic_icons_line_arrow_right").Show();
            status = 0;
            return;
          }
          // Amex needs a 4-digit CVV; the next check requires 3 digits for Visa and Mastercard.
          if (CardCvv.Length != 4 && cardType.Equals("amex"))
          {
            UserDialogs.Instance.HideLoading();
            await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", CVVMUST4DIGIT, "belneren_basic_icons_line_arrow_right").Show();
            status = 0;
            return;
          }
          if (CardCvv.Length != 3 && (cardType.Equals("visa") || cardType.Equals("master")))
          {
            UserDialogs.Instance.HideLoading();
            await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", CVVMUST3DIGIT, "belneren_basic_icons_line_arrow_right").Show();
            status = 0;
            return;
          }
          // Only the length is checked: "08/27" passes, and the slash is later stripped to "0827"
          // for the authorize request.
          if (CardExpirationDate.Length != 5)
          {
            UserDialogs.Instance.HideLoading();
            await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", DateTimeFormatIncorrect, "belneren_basic_icons_line_arrow_right").Show();
            status = 0;
            return;
          }
          // Dashes are stripped before the number goes to the helper, so "4111-1111-1111-1111"
          // becomes "4111111111111111".
          var cc = CardNumber.Replace("-", "");
          var exp = CardExpirationDate.Replace("/", "");
          CrossSecureStorage.Current.SetValue("creditCard", cc);

          // Sets header fields before the order is sent. faxTo keeps the short card code, CardType
          // the display name from SetTypeCard, and cardNumber the lower-cased mask, e.g.
          // "xxxx-xxxx-xxxx-1111".
          orderInfo.Header.orderStatusId = (int)Constants.ShoppingCarStatus.order;
          orderInfo.Header.qouteId = 2;
          orderInfo.paymentType = "CARD";
          orderInfo.Header.addressLine2 = orderInfo.Header.addressLine;
          orderInfo.Header.faxTo = cardType;
          orderInfo.Header.accountRepName = orderInfo.Header.contactName;
          orderInfo.Header.customerPO = orderInfo.Header.id_customer;
          orderInfo.Header.accountName = orderInfo.Header.emailTo;
          orderInfo.Header.CardType = SetTypeCard(cardType);
          orderInfo.Header.cardNumber = MaskCardNumber.ToLower();
          // The order is created on the server before any charge. A null reply stops here, so no
          // authorization is attempted for an order the server never received.
          var vb = await RestClient.Post<orderHeader>(Constants.SendOrder, orderInfo, userConnected.userName, userConnected.password);
          if (vb == null)
          {
            UserDialogs.Instance.HideLoading();
            await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", SyncOrderWhitOutConexionMessage, "belneren_basic_icons_line_arrow_right").Show();
            status = 0;
            return;
          }
          // The server-assigned orderNumber becomes the order reference in both authorize
          // requests.
          orderInfo.Header.orderNumber = vb.orderNumber;
          orderInfo.Header.orderHeaderId = vb.orderHeaderId;
          // Tenant 93 also creates a JalsaTro invoice. A null reply or exito false stops before
          // payment, and in the second case the service's mensajes text is shown.
          if (Constants.tenantData == TenantIdExist.belneren_alimentos)
          {
            Post_Invoice post_Invoice = fill_object.ModelPostJalsaTro(orderInfo);
            response_invoice = await RestClient.PostObjectByTenant<List<Response_Post_Invoice>>(Constants.PostJalsaTro, post_Invoice, "BELNEREN", "<API_PASSWORD>");
            if (response_invoice == null)
            {
              UserDialogs.Instance.HideLoading();
              await new ContentViews.PopupView.MessageBox("belneren_basic_icons_ok", SyncOrderWhitOutConexionMessage, "belneren_basic_icons_line_arrow_right").Show();
              status = 0;
              return;
            }
            if (!response_invoice.FirstOrDefault().exito)
            {
              UserDialogs.Instance.HideLoading();
              await new ContentViews.PopupView.MessageBox("belneren_basic_icons_ok", response_invoice.FirstOrDefault().mensajes, "belneren_basic_icons_line_arrow_right").Show();
              status = 0;
              return;
            }
            // The generated invoice number is kept as externalOrderId and in upsetdiga for a
            // possible deny call; SendOrderBELNEREN may later overwrite externalOrderId.
            orderInfo.Header.externalOrderId = Convert.ToString(response_invoice.FirstOrDefault().numero_pedido_generado);
            upsetdiga.cod_factura = Convert.ToString(response_invoice.FirstOrDefault().numero_pedido_generado);
          }
          // Posts the header so the server holds the order number and invoice id before payment
          // starts.
          var post = await RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);

          // Amex is authorized in one call. It fails on a missing reply, a ReasonCode other than
          // "1", or an OriginalResponseCode other than "000" or "00". Each failure denies the
          // tenant-93 invoice, shows a message, marks the order cancelated on the server and
          // locally, and resets status.
          if (cardType.Equals("amex"))
          {
            AuthorizeRequest AmexAuhtorization = helper.CreateAuthorizeRequest(cc, exp, CardCvv, orderInfo.Header.orderNumber, totalAmount);
            var AmexAuhtorizationResult = await RestClient.PostObjectXML<AuthorizeResponse>(AuthorizeUrl, AmexAuhtorization);
            if (AmexAuhtorizationResult == null)
            {
              if (Constants.tenantData == TenantIdExist.belneren_alimentos)
                await RestClient.PostObjectByTenant<bool>(Constants.PostJalsaTroDenegar, upsetdiga, "BELNEREN", "<API_PASSWORD>");
              UserDialogs.Instance.HideLoading();
              await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", NoPayMsg, "belneren_basic_icons_line_arrow_right").Show();
              orderInfo.Header.orderStatusId = (Int32)Constants.ShoppingCarStatus.cancelated;
              var postError = RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);
              SaveOrderToDB(orderInfo.Header, orderInfo);
              status = 0;
              return;
            }
            if (AmexAuhtorizationResult.CreditCardTransactionResults.ReasonCode.Equals("1") == false)
            {
              if (Constants.tenantData == TenantIdExist.belneren_alimentos)
                await RestClient.PostObjectByTenant<bool>(Constants.PostJalsaTroDenegar, upsetdiga, "BELNEREN", "<API_PASSWORD>");
              UserDialogs.Instance.HideLoading();
              await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", AmexAuhtorizationResult.CreditCardTransactionResults.ReasonCodeDescription, "belneren_basic_icons_line_arrow_right").Show();
              orderInfo.Header.orderStatusId = (Int32)Constants.ShoppingCarStatus.cancelated;
              orderInfo.Header.TransactionResponseMessage = AmexAuhtorizationResult.CreditCardTransactionResults.ReasonCodeDescription;
              var postErrorVisaMaster = RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);
              SaveOrderToDB(orderInfo.Header, orderInfo);
              status = 0;
              return;
            }
            if (!(AmexAuhtorizationResult.CreditCardTransactionResults.OriginalResponseCode.Equals("000") || AmexAuhtorizationResult.CreditCardTransactionResults.OriginalResponseCode.Equals("00")))
            {
              if (Constants.tenantData == TenantIdExist.belneren_alimentos)
                await RestClient.PostObjectByTenant<bool>(Constants.PostJalsaTroDenegar, upsetdiga, "BELNEREN", "<API_PASSWORD>");
              UserDialogs.Instance.HideLoading();
              await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", AmexAuhtorizationResult.CreditCardTransactionResults.ReasonCodeDescription, "belneren_basic_icons_line_arrow_right").Show();
              orderInfo.Header.orderStatusId = (Int32)Constants.ShoppingCarStatus.cancelated;
              orderInfo.Header.TransactionResponseMessage = AmexAuhtorizationResult.CreditCardTransactionResults.ReasonCodeDescription;
              var postError = RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);
              SaveOrderToDB(orderInfo.Header, orderInfo);
              status = 0;
              return;
            }
            // On approval the gateway ReferenceNumber becomes payment_reference_number, and
            // control falls through to the shared finishing steps below.
            orderInfo.Header.TransactionResponseMessage = AmexAuhtorizationResult.CreditCardTransactionResults.ReasonCodeDescription;
            payment_reference_number = AmexAuhtorizationResult.CreditCardTransactionResults.ReferenceNumber;
            AmexAuhtorizationResult = null;
          }
          else if (cardType.Equals("visa") || cardType.Equals("master"))
          {
            // Visa and Mastercard go through 3DS. Only ResponseCode 0 counts as accepted. The
            // failure branches match the Amex ones, but the message is stored on the header before
            // the popup appears.
            Authorize3DSRequest Authorization3DS = helper.CreateAuthorize3DSRequest(cc, exp, CardCvv, orderInfo.Header.orderNumber, totalAmount);
            var Authorization3DSResult = await RestClient.PostObjectXML<Authorize3DSResponse>(AuthorizeUrl3DS, Authorization3DS);

            if (Authorization3DSResult == null)
            {
              if (Constants.tenantData == TenantIdExist.belneren_alimentos)
                await RestClient.PostObjectByTenant<bool>(Constants.PostJalsaTroDenegar, upsetdiga, "BELNEREN", "<API_PASSWORD>");
              UserDialogs.Instance.HideLoading();
              orderInfo.Header.orderStatusId = (Int32)Constants.ShoppingCarStatus.cancelated;
              orderInfo.Header.TransactionResponseMessage = Authorization3DSResult?.ResponseCodeDescription;
              var postErrorAmex = RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);
              SaveOrderToDB(orderInfo.Header, orderInfo);
              await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", NoPayMsg, "belneren_basic_icons_line_arrow_right").Show();
              status = 0;
              return;
            }
            if (Authorization3DSResult.ResponseCode != 0)
            {
              if (Constants.tenantData == TenantIdExist.belneren_alimentos)
                await RestClient.PostObjectByTenant<bool>(Constants.PostJalsaTroDenegar, upsetdiga, "BELNEREN", "<API_PASSWORD>");
              UserDialogs.Instance.HideLoading();
              orderInfo.Header.orderStatusId = (Int32)Constants.ShoppingCarStatus.cancelated;
              orderInfo.Header.TransactionResponseMessage = Authorization3DSResult.ResponseCodeDescription;
              var postErrorAmex = RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);
              SaveOrderToDB(orderInfo.Header, orderInfo);
              await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", Authorization3DSResult.ResponseCodeDescription, "belneren_basic_icons_line_arrow_right").Show();
              status = 0;
              return;
            }
            orderInfo.Header.TransactionResponseMessage = Authorization3DSResult.ResponseCodeDescription;
            // Shows the issuer's HTML form and returns; the order is finished in ReverseInit once
            // that page pops back with a reference.
            await CoreMethods.PushPageModel<ConfirmBACPageModel>(Authorization3DSResult.HTMLFormData, false, true);
            status = 0;
            return;
          }
          // Only Amex payments reach this point, since Visa and Mastercard return above and any
          // other card type was rejected during validation.
          if (Constants.tenantData == TenantIdExist.belneren_alimentos && response_invoice.FirstOrDefault().exito)
          {
            UpsetDiga _upsetdiga = new UpsetDiga();
            _upsetdiga.cod_factura = response_invoice.FirstOrDefault().numero_pedido_generado;
            _upsetdiga.documento_pago = payment_reference_number;
            _upsetdiga.tipo_pago = 'T';
            await RestClient.PostObjectByTenant<bool>(Constants.PostJalsaTroUpsert, _upsetdiga, "BELNEREN", "<API_PASSWORD>");
          }
          orderInfo.Header.TransactionReferenceNumber = payment_reference_number;
          orderInfo.Header.orderStatusId = (Int32)Constants.ShoppingCarStatus.order;
          // False when the BELNEREN sync failed and its own message was already shown; true also
          // when no sync URL is configured.
          var result = await SendOrderBELNEREN();

          if (result)
          {
            var resultPost = RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);
            // Asks the server to email the order with an empty subject; a null emailTo is sent as
            // an empty, escaped value.
            RestClient.Get<Int32>("Suppliapi/Order/SendEmail?orderHeaderId=" + orderInfo.Header.orderHeaderId + "&subject=&email=" + Uri.EscapeDataString(orderInfo.Header.emailTo ?? ""), userConnected.userName, userConnected.password);
            SaveCreditCard();
            SaveOrderToDB(orderInfo.Header, orderInfo);
            VoidShoppingCar(orderInfo);
            UpdateShoppingCarServer(orderInfo);
            UserDialogs.Instance.HideLoading();
            await new ContentViews.PopupView.MessageBox("belneren_basic_icons_ok", PaySusefullPart + ". Orden #" + orderInfo.Header.orderNumber + " ." + PaySusefull, "belneren_basic_icons_line_arrow_right").Show();
            if (Device.Idiom == TargetIdiom.Phone)
              await CoreMethods.PushPageModel<Ecommerce.MainEcommercePageModel>(true);
            else
              await CoreMethods.PushPageModel<Tablet.MainTabletPageModel>(true);
          }
          else
          {
            // After a sync failure the header and local copy are still saved, but the cart is kept
            // and no success message is shown.
            var resultPost = RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);
            SaveOrderToDB(orderInfo.Header, orderInfo);
          }
          // Clears the busy flag and drops the local card data and deny payload once the attempt
          // ends.
          status = 0;
          upsetdiga = null;
          cc = null;
          exp = null;
        }
      }
      catch (Exception e)
      {
        // Any exception in the flow shows the generic payment failure message and resets status,
        // so the button works again.
        UserDialogs.Instance.HideLoading();
        await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", NoPayMsg, "belneren_basic_icons_line_arrow_right").Show();
        status = 0;
      }
    }

    /// <summary>
    /// Runs only after a successful payment. With the option on, it inserts a new record or updates
    /// the one loaded in the constructor, always with a null cvv. With the option off, it deletes
    /// any stored card.
    /// </summary>
    private void SaveCreditCard()
    {
      if (isSaveCreditCard)
      {
        if (card == null)
        {
          db.Insert<CreditCard>(new CreditCard
          {
            cardNumber = CardNumber,
            expiredDate = CardExpirationDate,
            cvv = null // the security code is never kept
          });
        }
        else
        {
          card.cardNumber = CardNumber;
          card.expiredDate = CardExpirationDate;
          card.cvv = null;
          db.Update<CreditCard>(card);
        }
      }
      else
      {
        if (card != null)
        {
          db.Delete<CreditCard>(card);
        }
      }
    }

    /// <summary>
    /// Pops this page under the status guard, so a double tap pops only once.
    /// </summary>
    private async Task Back()
    {
      if (status == 0)
      {
        status = 1;
        await CoreMethods.PopPageModel(false);
        status = 0;
      }
    }

    /// <summary>
    /// Masks by position and expects the dashed layout. Dashes at indexes 4, 9 and 14 are kept,
    /// every other character before index 14 becomes X, and characters from index 15 on stay
    /// visible. Remove then Insert keeps the length unchanged. Null or empty input comes back as
    /// is.
    /// </summary>
    private string InsertMaskNumber(string cardNumber)
    {
      if (!String.IsNullOrEmpty(cardNumber))
      {
        for (int i = 0; i < cardNumber.Length; i++)
        {
          switch (i)
          {
            case 4:
              break;
            case 9:
              break;
            case 14:
              break;
            default:
              if (i < 14)
              {
                cardNumber = cardNumber.Remove(i, 1);
                cardNumber = cardNumber.Insert(i, "X");
              }
              break;
          }
        }
      }
      return cardNumber;
    }

    /// <summary>
    /// Tests the dashless number against the Visa, Amex and Mastercard patterns in that order, and
    /// the first match decides. Null and unmatched numbers get 4.
    /// </summary>
    private int InsertCVV(string cardNumber)
    {
      if (cardNumber == null)
        return 4;
      string number = cardNumber.Replace("-", string.Empty);
      if (BaseCardValidator.visaRegex.IsMatch(number))
      {
        return 3;
      }
      if (BaseCardValidator.amexRegex.IsMatch(number))
      {
        return 4;
      }
      if (BaseCardValidator.masterRegex.IsMatch(number))
      {
        return 3;
      }
      return 4;
    }

    /// <summary>
    /// Uses the same pattern order as InsertCVV, so a number matching more than one pattern gets
    /// the first code. Returns "" for null or no match, which SendPayment treats as an unknown card
    /// type.
    /// </summary>
    public string ValidateCreditCard(string cardNumber)
    {
      if (cardNumber == null)
        return "";
      string number = cardNumber.Replace("-", string.Empty);
      if (BaseCardValidator.visaRegex.IsMatch(number))
      {
        return "visa";
      }
      if (BaseCardValidator.amexRegex.IsMatch(number))
      {
        return "amex";
      }
      if (BaseCardValidator.masterRegex.IsMatch(number))
      {
        return "master";
      }
      return "";
    }

    /// <summary>
    /// Maps the short code to the display name stored in the order header, e.g. "master" to
    /// "mastercard"; unknown codes give "".
    /// </summary>
    private string SetTypeCard(string card_type)
    {
      string type = "";
      switch (card_type)
      {
        case "visa":
          type = "visa";
          break;
        case "amex":
          type = "american express";
          break;
        case "master":
          type = "mastercard";
          break;

        default:
          break;
      }
      return type;
    }
    #endregion

    #region < Recurring Methods >
    /// <summary>
    /// Looks up the tenant's sync URL with module type 4. If none is configured it returns true
    /// without syncing. A null reply or a missing or zero first transaction id shows SyncError,
    /// resets status and returns false. Otherwise the transaction id is stored as both impOrderId
    /// and externalOrderId, and the header is posted.
    /// </summary>
    private async Task<bool> SendOrderBELNEREN()
    {
      url_exist = db.Get<intUrlWebServices>(a => a.tenantId == userConnected.tenantId && a.intUrlModuleTypeId == 4);
      if (url_exist != null)
      {
        var response = await syncOrder.BELNERENOrders(url_exist, orderInfo.Header, customer, orderInfo.ListDetail, userConnected);
        if (response == null)
        {
          UserDialogs.Instance.HideLoading();
          await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", SyncError, "belneren_basic_icons_line_arrow_right").Show();
          status = 0;
          return false;
        }
        if ((response.SaveOrderResult.GetResultSetTransaction.FirstOrDefault()?.cTransactionId ?? 0) == 0)
        {
          UserDialogs.Instance.HideLoading();
          await new ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", SyncError, "belneren_basic_icons_line_arrow_right").Show();
          status = 0;
          return false;
        }
        orderInfo.Header.impOrderId = response.SaveOrderResult.GetResultSetTransaction.FirstOrDefault().cTransactionId;
        orderInfo.Header.externalOrderId = Convert.ToString(response.SaveOrderResult.GetResultSetTransaction.FirstOrDefault().cTransactionId);
        var update = RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, orderInfo.Header, userConnected.userName, userConnected.password);
      }
      return true;
    }
    #endregion
  }
}
