/*
 * Runs the app's checkout and payment paths against a ServerProcess and checks what each leaves in
 * the server's tables, the local database and secure storage. The helpers chain together:
 * GuestScreen brings a guest with one item to the login-before-checkout screen, and PickUp chooses
 * the first pickup branch on a checkout page model. OpenPayment and OpenCard then move on to the
 * payment screens. FinishThreeDSecure completes the card confirmation page by posting its form
 * over HTTP. Checkout page models are passed as plain objects and read or written by property name
 * through OrderTests' Get and Set. Orders reads the current account's orders back from the server
 * as JSON.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Plugin.SecureStorage;
using Renmetor.Helpers;
using Renmetor.Helpers.PaymentAccount;
using Renmetor.Modelo;
using Renmetor.PageModels;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Order;
using Renmetor.PageModels.Payments;
using Xamarin.Forms;
using Xunit;

using static Renmetor.Tests.Popups;
using static Renmetor.Tests.OrderTests;

namespace Renmetor.Tests
{
    // P3, P4 (delivery), P6-P10: guest before checkout, card, SINPE, Pagadito, tracking, delete the device's data.
    [Collection("App")]
    public class PaymentTests
    {
        /// <summary>
        /// From the guest screen, login, account creation and recovery each open and back out to
        /// the same guest page model. Continuing as a guest then reaches checkout.
        /// </summary>
        [Fact]
        public void P3_GuestBeforeCheckout_LogInCreateAccountRecoverOrContinueAsGuest()
        {
            using (new ServerProcess())
            {
                var guest = GuestScreen();
                AppStart.Tap(guest.LoginCommand);
                AppStart.Tap(AppStart.WaitFor<Renmetor.PageModels.Login.LoginForEmailPageModel>().BackCommand);
                AppStart.Tap(AppStart.WaitFor<LoginGuestPageModel>().CreateUserCommand);
                AppStart.Tap(AppStart.WaitFor<Renmetor.PageModels.Security.CreationFormPageModel>().BackCommand);
                AppStart.Tap(AppStart.WaitFor<LoginGuestPageModel>().RecoveryCommand);
                AppStart.Tap(AppStart.WaitFor<Renmetor.PageModels.Security.RecoveryAccountPageModel>().BackCommand);
                Assert.Same(guest, AppStart.WaitFor<LoginGuestPageModel>());

                AppStart.Tap(guest.GuestCommand);
                Wait(() => AppStart.Current.BindingContext.GetType().Name == "CheckOutEcommercePageModel");
                Renmetor.Datos.variablesGlobal.objCheckout = null;   // as a new run of the program: a later login goes to the main screen
            }
        }

        /// <summary>
        /// A social login by an unknown user from the guest screen creates the account, and the
        /// order placed afterwards belongs to that account.
        /// </summary>
        [Fact]
        public void P3_SocialLoginOfANewUserOnTheGuestScreenCreatesTheAccountAndOrdersForIt()
        {
            using (var server = new ServerProcess())
            {
                var guest = GuestScreen();
                AppStart.Tap(guest.LoginActionCommand, "gmail");
                // The gmail action shows a new guest page model, and the sign-in completion below
                // answers it.
                Wait(() => AppStart.Current.BindingContext is LoginGuestPageModel other && other != guest);
                var account = new Xamarin.Auth.Account("nuevo.google@example.com", new System.Collections.Generic.Dictionary<string, string>
                    { ["id"] = "google-9009", ["email"] = "nuevo.google@example.com", ["first_name"] = "Nuevo", ["last_name"] = "Cliente" });
                // The sign-in completion runs on a pool thread, and Wait repeats it until it
                // returns true.
                Wait(() => Task.Run(() => Xamarin.Auth.Authenticator.CompleteSignIn(account)).Result);
                Answer(true);   // a new user: create the account
                Assert.Equal(guest.ACCOUNT_CREATED_SUCCESS, CloseMessage());
                // The new user's stored password must not be "0".
                Assert.NotEqual("0", (string)server.Rows("users").Single(u => (string)u["userName"] == "nuevo.google@example.com")["password"]);
                var checkout = OrderTests.WaitCheckout();
                // isLogin is "2" after this login.
                Assert.Equal("2", CrossSecureStorage.Current.GetValue("isLogin"));
                Renmetor.Datos.variablesGlobal.objCheckout = null;
                Set(checkout, "phoneCustomer", "8888-7777");   // the new account has no phone yet: the user types it
                AppStart.Tap(OpenPayment(PickUp(checkout)).CashCommand, "CASH");
                Answer(true);
                CloseMessage();
                Assert.NotNull(AppStart.WaitMain());
                var created = server.Rows("accounts").Single(a => (string)a["email"] == "nuevo.google@example.com");
                // The single order's accountId must equal the id of the account just created.
                Assert.Equal((int)created["accountId"], (int)Assert.Single(server.Rows("orderHeaders"))["accountId"]);
            }
        }

        /// <summary>
        /// Sets up delivery, which needs an address, and creates one on the map. A bad card number
        /// is then refused, and a good one goes through the confirmation page and is saved.
        /// </summary>
        [Fact]
        public void P4_P6_DeliveryToAnAddress_CardWith3DSecure_TermsAndABadCardNumber()
        {
            using (var server = new ServerProcess())
            {
                // The checkout starts with no saved addresses, so asking for an address shows
                // VALIDATE_ADDRESS.
                var checkout = OpenCheckout(addresses: false);
                Set(checkout, "IsDelivery", true);
                AppStart.Tap(Get<System.Windows.Input.ICommand>(checkout, "ValitePickerCommand"), "Address");
                Assert.Equal(((BasePageModel)checkout).VALIDATE_ADDRESS, CloseMessage());   // none on the phone

                // A new address: a long press on the map, inside the San José delivery area, named "Casa" (the device is there too).
                var device = Plugin.Geolocator.CrossGeolocator.DevicePosition;
                // The device position is saved and set to the same point that is pressed, then
                // restored once the address is saved.
                Plugin.Geolocator.CrossGeolocator.DevicePosition = new Plugin.Geolocator.Abstractions.Position(9.93, -84.08);
                AppStart.Tap(Get<System.Windows.Input.ICommand>(checkout, "ShowMapCommand"), "0");
                var map = AppStart.WaitFor<MapaPageModel>();
                Assert.NotNull(map);
                // The queued text answer is the name that the prompt receives for the new address.
                lock (Acr.UserDialogs.UserDialogs.Answers)
                    Acr.UserDialogs.UserDialogs.Answers.Enqueue("Casa");
                // This call is not waited on, so the test can answer the confirmation and close
                // the messages the command raises.
                Task.Run(() => map.SavePosition.Execute(new Xamarin.Forms.GoogleMaps.MapLongClickedEventArgs(new Xamarin.Forms.GoogleMaps.Position(9.93, -84.08))));
                Answer(true);
                CloseMessage();
                Assert.False(string.IsNullOrEmpty(CloseMessage()));   // the delivery charge
                Plugin.Geolocator.CrossGeolocator.DevicePosition = device;
                Wait(() => AppStart.Current.BindingContext == checkout);
                // The total is two items at 1100 plus the 1500 shipping charge: 2200 + 1500 =
                // 3700.
                Assert.Equal(2 * 1100m + 1500m, Get<decimal>(checkout, "totalAmount"));

                var card = OpenCard(checkout);
                // The terms screen opens from the card page, and Back returns to the same card
                // page model.
                AppStart.Tap(card.ViewTerms);
                AppStart.Tap(AppStart.WaitFor<TermsPageModel>().BackCommand);
                Assert.Same(card, AppStart.WaitFor<CreditCardPageModel>());

                Fill(card, "1234 5678", "12/30", "123");
                AppStart.Tap(card.ProcessPayment);
                // A number that matches no card type is refused with TypeCardNotFount, and the
                // card screen stays open for the next attempt.
                Assert.Equal(card.TypeCardNotFount, CloseMessage());

                Fill(card, "4111111111111111", "12/30", "123");
                // With saving requested, the card is kept in the local database after payment.
                card.isSaveCreditCard = true;
                AppStart.Tap(card.ProcessPayment);
                FinishThreeDSecure();
                // The message closed after the confirmation names the order number, which is
                // checked below.
                var message = CloseMessage();
                Assert.NotNull(AppStart.WaitMain());

                var header = (JObject)Assert.Single(Orders(server)["header"]);
                Assert.Contains((string)header["orderNumber"], message);
                Assert.Equal(1500m, (decimal)header["shippingAmount"]);
                var payment = server.Rows("facTransactions").Last();
                // The last gateway transaction must be approved, and its reference must be stored
                // on the order header.
                Assert.True((bool)payment["approved"]);
                // The gateway's result, through the backend's AuthorizacionConfirm: the payment, the ERP order and the e-mail.
                Assert.Equal((string)payment["ReferenceNumber"], (string)header["TransactionReferenceNumber"]);
                Assert.Equal((int)Constants.ShoppingCarStatus.order, (int)header["orderStatusId"]);
                // The ERP order whose cTransactionId equals the header's impOrderId carries the
                // order number as its ID.
                Assert.Equal((string)header["orderNumber"], (string)server.Rows("erpOrders").Single(o => (int)o["cTransactionId"] == (int)header["impOrderId"])["ID"]);
                Assert.Contains(server.Rows("emails"), e => (string)e["kind"] == "order" && ((string)e["subject"]).Contains((string)header["orderNumber"]));
                Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
                using (var db = AppStart.Database())
                {
                    // A paid order leaves no item 101 in the local cart.
                    Assert.Empty(db.GetList<ShoppingCar>(a => a.itemId == 101));
                    // The card kept as asked, without its security code.
                    var saved = db.Get<CreditCard>();
                    // The saved card is deleted before the asserts on it, so none is left behind
                    // even when an assert fails.
                    db.connection.DeleteAll<CreditCard>();
                    Assert.Equal("4111111111111111", saved.cardNumber);
                    // Only the number is kept, and cvv is null.
                    Assert.Null(saved.cvv);
                }
            }
        }

        /// <summary>
        /// A declined confirmation keeps the user on the card screen with the order cancelled and
        /// the cart intact, and a second card then pays.
        /// </summary>
        [Fact]
        public void P6_Declined3DSecureLeavesTheOrderUnpaid_ThenAmexAuthorized()
        {
            using (var server = new ServerProcess())
            {
                var card = OpenCard(PickUp(OpenCheckout()));
                Fill(card, "4000000000000002", "12/30", "123");
                AppStart.Tap(card.ProcessPayment);
                FinishThreeDSecure();
                Assert.Equal(card.NoPayMsg, CloseMessage());
                Assert.Same(card, AppStart.WaitFor<CreditCardPageModel>());
                var declined = (JObject)Assert.Single(Orders(server)["header"]);
                // The failed order is stored as cancelled and has no transaction reference.
                Assert.Equal((int)Constants.ShoppingCarStatus.cancelated, (int)declined["orderStatusId"]);
                Assert.True(string.IsNullOrEmpty((string)declined["TransactionReferenceNumber"]));
                using (var db = AppStart.Database())
                    Assert.NotEmpty(db.GetList<ShoppingCar>(a => a.itemId == 101));

                // This card goes straight to a message and the main screen with no confirmation
                // page, and its gateway transaction is of kind Authorize.
                Fill(card, "378282246310005", "12/30", "1234");
                AppStart.Tap(card.ProcessPayment);
                CloseMessage();
                Assert.NotNull(AppStart.WaitMain());
                // The last header is taken because the cancelled order from the first attempt is
                // still listed.
                var paid = (JObject)Orders(server)["header"].Last();
                var authorized = server.Rows("facTransactions").Last();
                Assert.Equal("Authorize", (string)authorized["kind"]);
                Assert.Equal((string)authorized["ReferenceNumber"], (string)paid["TransactionReferenceNumber"]);
            }
        }

        /// <summary>
        /// The SINPE form refuses a reference without a proof image. Once the photo is added, the
        /// order is sent with that payment type and reference.
        /// </summary>
        [Fact]
        public void P7_SinpeNeedsTheProofThenSendsTheOrder()
        {
            using (var server = new ServerProcess())
            {
                // This static switch turns the SINPE option on and is not reset here.
                Constants.enablesnipe = true;
                var payment = OpenPayment(PickUp(OpenCheckout()));
                AppStart.Tap(payment.SinpeCommand);
                var sinpe = AppStart.WaitFor<SipneFormPageModel>();
                sinpe.payment_reference_number = "SINPE778899";
                AppStart.Tap(sinpe.ProcessPayment);
                // The reference alone gives the CompleteFormAll message.
                Assert.Equal(sinpe.CompleteFormAll, CloseMessage());

                var photo = Path.Combine(AppStart.DataFolder, "proof.jpg");
                File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                // The queued photo is what the media picker returns to the upload command.
                Plugin.Media.CrossMedia.QueuePicture(photo);
                AppStart.Tap(sinpe.UpDownImageCommand);
                Wait(() => sinpe.imageOrder != null && sinpe.status == 0);   // the photo is set before the screen takes taps again
                AppStart.Tap(sinpe.ProcessPayment);
                CloseMessage();
                Assert.NotNull(AppStart.WaitMain());
                var header = (JObject)Assert.Single(Orders(server)["header"]);
                Assert.Equal("SINPE", (string)header["paymentType"]);
                Assert.Equal("SINPE778899", (string)header["payment_reference_number"]);
            }
        }

        [Fact]
        public void P8_PagaditoThroughTheHeadsSoapClient()
        {
            using (var server = new ServerProcess())
            {
                // The app is started logged out before the payment account class is used directly.
                AppStart.Store(isLogin: "0");
                AppStart.Start();
                var pagadito = new PagaditoAccount();
                var connection = pagadito.getConnection();
                Assert.Equal("PG1001", connection.code);
                // The amount 2200 matches the single JSON line: 2 × 1100.
                var form = pagadito.GetFormPagadito(2200, "[{\"quantity\":2,\"description\":\"Arroz\",\"price\":1100}]", connection);
                Assert.Equal("PG1002", form.code);
                // The token is the text after the last = in the form URL.
                var token = form.value.Split('=').Last();
                // Before the form page is fetched, the payment is only registered. After the fetch
                // below, it is completed.
                Assert.Equal("REGISTERED", pagadito.GetStatusPagadito(token).value.status);
                using (var web = new WebClient())
                    web.DownloadString(form.value);   // the user pays on Pagadito's page
                Assert.Equal("COMPLETED", pagadito.GetStatusPagadito(token).value.status);
            }
        }

        /// <summary>
        /// The tracking images follow the ERP process status of the order.
        /// </summary>
        [Fact]
        public void P9_TrackingShowsWhereTheErpHasTheOrder()
        {
            using (var server = new ServerProcess())
            {
                var payment = OpenPayment(PickUp(OpenCheckout()));
                AppStart.Tap(payment.CashCommand, "CASH");
                Answer(true);
                CloseMessage();
                var main = AppStart.WaitMain();
                // impOrderId is the ERP's id for the order, and it is used below to move the
                // order's status.
                int erpId = (int)Assert.Single(Orders(server)["header"])["impOrderId"];

                var tracking = OpenTracking(main);
                // For a new order, processing shows as in progress and shipping as pending.
                Assert.Equal("procesado_in_progress", tracking.status_procesado.Image);
                Assert.Equal("enviado_pending", tracking.status_enviado.Image);
                AppStart.Tap(tracking.BackCommand);

                // Setting process status 3 on the server moves processing to done and shipping to
                // in progress.
                server.Send("_stub/tracking?cOrderId=" + erpId + "&cProcessStatusId=3", "");
                // Tracking is reopened from the history page, where Back left the test.
                tracking = OpenTracking(AppStart.WaitFor<HistoryOrdersPageModel>());
                Assert.Equal("procesado_done", tracking.status_procesado.Image);
                Assert.Equal("enviado_in_progress", tracking.status_enviado.Image);
            }
        }

        /// <summary>
        /// Deleting the device's data requires confirming the user's credentials. A wrong password
        /// is refused, and the right one clears storage and local tables and deactivates the device
        /// on the server.
        /// </summary>
        [Fact]
        public void P10_DeleteTheDevicesDataAfterTheUserIsChecked()
        {
            using (var server = new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                main.OptionMenuSelected = new Renmetor.ModelView.OptionMenu { codeOption = 2 };
                var settings = AppStart.WaitFor<Renmetor.PageModels.SettingPageModel>();
                ListsTests.Click(settings.DeleteCommand);   // "delete data"
                Answer(true);
                var confirm = AppStart.WaitFor<ConfirmationPageModel>();
                confirm.usuario = "cliente@example.com";
                confirm.clave = "wrong";
                AppStart.Tap(confirm.LoginCommand);
                // A wrong password gives INCORRECTACCOUNT and keeps the confirmation screen open.
                Assert.Equal(confirm.INCORRECTACCOUNT, CloseMessage());

                confirm.clave = "Cliente123";
                AppStart.Tap(confirm.LoginCommand);
                // A successful check is followed by two messages, and both are closed before the
                // welcome screen.
                CloseMessage();
                CloseMessage();
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Wizard.WelcomeEcommercePageModel>());
                Assert.Null(CrossSecureStorage.Current.GetValue("isLogin", null));
                // The server's last device row is no longer active.
                Assert.False((bool)server.Rows("devices").Last()["active"]);
                using (var db = AppStart.Database())
                {
                    Assert.Empty(db.GetList<Renmetor.Modelo.SQL.vw_EcommerceUsers>(a => true));
                    Assert.Empty(db.GetList<UserLog>(a => true));
                    Assert.Empty(db.GetList<ShoppingCar>(a => true));
                }
            }
        }

        // ---------- helpers ----------

        /// <summary>The login screen's guest, with an item in the cart, at checkout: the guest screen.</summary>
        static LoginGuestPageModel GuestScreen()
        {
            AppStart.OpenMainScreen();   // the catalogue comes with an e-mail login only: the device was used before
            // Setting isLogin to "0" and restarting shows the login screen, whose guest command
            // opens the main screen.
            AppStart.Store(isLogin: "0");
            AppStart.Tap(((Renmetor.PageModels.Login.LoginEcommercePageModel)AppStart.Start().BindingContext).GuestCommand);
            var main = AppStart.WaitMain();
            // One item 101 goes into the cart, and checking out as a guest then leads to the
            // login-before-checkout page model.
            AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 101));
            AppStart.Tap(OpenCart(main).CheckOutCommand);
            var guest = AppStart.WaitFor<LoginGuestPageModel>();
            Assert.NotNull(guest);
            return guest;
        }

        /// <summary>
        /// Waits for the branches to load, picks the first one for pickup, and returns the same
        /// checkout so calls can be chained.
        /// </summary>
        internal static object PickUp(object checkout)
        {
            Wait(() => Get<System.Collections.IList>(checkout, "Sucursales").Count > 0);
            Set(checkout, "SucursalSelected", Get<System.Collections.IList>(checkout, "Sucursales")[0]);
            return checkout;
        }

        /// <summary>
        /// Tapping process order on a checkout opens the payment type screen, which is returned for
        /// the caller's taps.
        /// </summary>
        internal static SelectPaymentTypePageModel OpenPayment(object checkout)
        {
            AppStart.Tap(Get<System.Windows.Input.ICommand>(checkout, "ProcessOrderCommand"));
            var payment = AppStart.WaitFor<SelectPaymentTypePageModel>();
            Assert.NotNull(payment);
            return payment;
        }

        /// <summary>The card option (off in this build's switches; on, as an enterprise build has it).</summary>
        static CreditCardPageModel OpenCard(object checkout)
        {
            // This static switch stays on for the tests that run later.
            Constants.enablecreditcard = true;
            AppStart.Tap(OpenPayment(checkout).CreditcardCommand);
            var card = AppStart.WaitFor<CreditCardPageModel>();
            Assert.NotNull(card);
            return card;
        }

        static void Fill(CreditCardPageModel card, string number, string expiry, string cvv)
        {
            card.CardNumber = number;
            card.CardExpirationDate = expiry;
            card.CardCvv = cvv;
        }

        /// <summary>The confirmation screen's web view, as a browser: it posts the gateway's form, follows where the answer sends it and reports where it ends.</summary>
        static void FinishThreeDSecure()
        {
            var confirm = AppStart.WaitFor<ConfirmBACPageModel>();
            Assert.NotNull(confirm);
            var html = confirm.htmlSource.Html;
            // The form's target is the first action attribute in the page's HTML.
            var request = WebRequest.Create(Regex.Match(html, "action=\"([^\"]+)\"").Groups[1].Value);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            using (var body = new StreamWriter(request.GetRequestStream()))
                body.Write(string.Join("&", Regex.Matches(html, "name=\"([^\"]+)\" value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value + "=" + Uri.EscapeDataString(m.Groups[2].Value))));
            string url;
            using (var answer = request.GetResponse())
                url = answer.ResponseUri.ToString();
            var view = AppStart.Current.FindByName<WebView>("cwv");
            // The final address is reported to the page's cwv web view as a new navigation, on a
            // pool thread that is waited on.
            Task.Run(() => ((IWebViewController)view).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url))).Wait();
        }

        static TrackingStatusPageModel OpenTracking(BasePageModel from)
        {
            // The history is opened through menu option 8 only when starting from the main screen;
            // a caller already on the history page passes that page in.
            if (from is MainEcommercePageModel main)
                main.OptionMenuSelected = new Renmetor.ModelView.OptionMenu { codeOption = 8 };
            var history = AppStart.WaitFor<HistoryOrdersPageModel>();
            Assert.NotNull(history);
            Wait(() => history.Orders != null && history.Orders.Count > 0);
            // The first order is picked, and the tests that call this helper place only one order.
            history.OrderSelected = history.Orders[0];
            AppStart.Tap(history.TrackingCommand);
            var tracking = AppStart.WaitFor<TrackingStatusPageModel>();
            // Waits until the tracking status has loaded before returning.
            Wait(() => tracking.status_procesado != null);
            return tracking;
        }

        /// <summary>
        /// Reads all orders of the current account from the server, and callers take the header
        /// array from the result.
        /// </summary>
        static JObject Orders(ServerProcess server) =>
            (JObject)JToken.Parse(server.Send("Suppliapi/Order/GetAllOrdersByAccount?accountId=" + AccountId() + "&tenantId=127"));

    }
}
