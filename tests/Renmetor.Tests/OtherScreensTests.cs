/*
 * Drives the running app through its business, branch, push-notification, settings and profile
 * screens. Each test starts its own ServerProcess in a using block, so the process is disposed
 * when the test ends. Screens are reached by tapping commands or setting bound properties, and
 * AppStart.WaitFor returns the page model now shown, so the test can assert on it and go on from
 * it. Results are checked on both sides: page-model values and view controls in the app, and
 * tables or received e-mails read back from the server. The settings test saves the secure-storage
 * keys it changes and restores them in finally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using Microsoft.AppCenter.Push;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Plugin.SecureStorage;
using Renmetor.PageModels;
using Renmetor.PageModels.Business;
using Renmetor.PageModels.Client;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Notifications;
using Renmetor.PageModels.Setting;
using Renmetor.PageModels.Sucursales;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

using static Renmetor.Tests.Popups;

namespace Renmetor.Tests
{
    // O1-O4: business screens, maps, notifications, settings, profile, about and the e-mail screen,
    // from the start against the replacement server.
    [Collection("App")]
    public class OtherScreensTests
    {
        /// <summary>
        /// Covers one business account: filtering, its coupon's QR code and download, then the
        /// business detail's call, map and e-mail screens, including a rejected e-mail address.
        /// </summary>
        [Fact]
        public void O1_BusinessMain_CouponQr_BusinessDetailCallMapEmail()
        {
            using (var server = new ServerProcess())
            {
                // The server is configured with these two values before login, and the login then
                // leads to the business main screen awaited next.
                server.Config("SEM3", "BUSINESS");
                AppStart.LogIn();
                var main = AppStart.WaitFor<BusinessMainPageModel>();
                var business = Items<accountBusiness>("listBusiness").Single();
                main.SearchMainText = "nada";
                // quantityItem counts what the search leaves: "nada" matches no business, and
                // "café" matches the single one listed.
                Assert.Equal(0, main.quantityItem);
                main.SearchMainText = "café";
                Assert.Equal(1, main.quantityItem);

                AppStart.Tap(main.SelectedCommand, business);
                var coupons = AppStart.WaitFor<ListPromotionBusinessPageModel>();
                // The setter opens the coupon's detail. It runs on a pool thread, and the test
                // blocks until the setter returns and then waits for the page.
                Task.Run(() => coupons.SelectedPromotion = coupons.ListPromotions.Single()).Wait();
                AppStart.Tap(AppStart.WaitFor<PromotionBusinessDetailPageModel>().GenerateQRCommand);
                var qr = AppStart.WaitFor<QRPageModel>();
                // The barcode view is looked up inside the stackQR layout, and Single fails if
                // there is none or more than one.
                var code = AppStart.Current.FindByName<StackLayout>("stackQR").Children.OfType<ZXingBarcodeImageView>().Single();
                // The code joins 1, the coupon code and the user's login and contact ids with
                // slashes. For login 7 and contact 12 it reads "1/CAFE2X1/7/12".
                Assert.Equal("1/CAFE2X1/" + qr.userConnected.userLoginId + "/" + qr.userConnected.contactId, code.BarcodeValue);
                AppStart.Tap(qr.DownloadQRCommand);
                // The download only shows a message, so the test waits until a message with the
                // page's download text has been shown.
                Wait(() => FreshMvvm.PageModelCoreMethods.Shown.Any(m => m.Text == qr.CODE_QR_DECARGAR_MENSAJE));
                AppStart.Tap(qr.BackCommand);
                // Going back from the QR screen builds a new business main page model instead of
                // returning to the first one, so the fresh one is awaited next.
                Assert.NotSame(main, AppStart.WaitFor<BusinessMainPageModel>());

                AppStart.Tap(AppStart.WaitFor<BusinessMainPageModel>().SelectedCommand, business);
                AppStart.Tap(AppStart.WaitFor<ListPromotionBusinessPageModel>().ShowDetailBusinessCommand);
                var detail = AppStart.WaitFor<BusinessDetailPageModel>();
                AppStart.Tap(detail.CallCommand);
                // The call command records the business phone number as the last call made.
                Assert.Equal("2222-1111", Plugin.Messaging.CrossMessaging.PhoneCalls.Last());
                AppStart.Tap(detail.ShowLocationCommand);
                var map = AppStart.Current.FindByName<Xamarin.Forms.GoogleMaps.Map>("map");
                // The map's single pin carries the business name as its address.
                Assert.Equal("Café Central", map.Pins.Single().Address);
                AppStart.Tap(AppStart.WaitFor<BusinessMapPageModel>().BackCommand);

                AppStart.Tap(AppStart.WaitFor<BusinessDetailPageModel>().SendEmailCommand);
                var email = AppStart.WaitFor<EmailPageModel>();
                Assert.Equal("cafe@example.com", email.email);
                // An address without @ is refused with the format message and the screen stays
                // open, so the same page model is corrected and sent again.
                email.email = "cafe.example.com";
                AppStart.Tap(email.SendEmailCommand);
                Assert.Equal("Formato de Correo Incorrecto", PageModelCoreMethods.Shown.Last().Text);
                email.email = "cafe@example.com";
                email.subject = "Reserva";
                email.body = "Mesa";
                AppStart.Tap(email.SendEmailCommand);
                // A valid send returns to the very same detail page model.
                Assert.Same(detail, AppStart.WaitFor<BusinessDetailPageModel>());
                // The server lists the e-mails it received, and the subject must be among them.
                Assert.Contains("Reserva", server.Send("_stub/emails"));
                AppStart.Tap(detail.SendEmailCommand);
                // Backing out without sending also returns to the same detail page model.
                AppStart.Tap(AppStart.WaitFor<EmailPageModel>().BackCommand);
                Assert.Same(detail, AppStart.WaitFor<BusinessDetailPageModel>());
            }
        }

        /// <summary>
        /// Loads the branches list from the server, filters it, and uses one branch's detail to
        /// place a call and exit back to the list.
        /// </summary>
        [Fact]
        public void O2_BranchesFromTheServer_ListSearchDetailCall()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                // Option 3 of the main menu opens the branches list.
                main.OptionMenuSelected = new OptionMenu { codeOption = 3 };
                var branches = AppStart.WaitFor<ListaSucursalesPageModel>();
                // The list fills after the screen appears, so the count is polled until the one
                // branch is in.
                Wait(() => branches.quantityItem == 1);
                var branch = Items<genSucursal>("ListaSucursales").Single();
                Assert.Equal("Sucursal Central", branch.genSucursalName);
                branches.SearchText = "Norte";
                Assert.Equal(0, branches.quantityItem);
                branches.SearchText = "";

                Task.Run(() => branches.SucursalSelected = branch).Wait();
                var detail = AppStart.WaitFor<DetalleSucursalPageModel>();
                Assert.Equal("Avenida Central, San José", detail.direccion_sucursal);
                // The branch's own phone field is passed as the parameter, and that number must be
                // the call recorded; Exit then returns to the same list instance.
                AppStart.Tap(detail.CallNumberCommand, detail.telefono_sucursal);
                Assert.Equal("2222-0000", Plugin.Messaging.CrossMessaging.PhoneCalls.Last());
                AppStart.Tap(detail.ExitCommand);
                Assert.Same(branches, AppStart.WaitFor<ListaSucursalesPageModel>());
            }
        }

        /// <summary>
        /// Two pushes arrive while the main screen is open. The list shows both, and each TYPE
        /// opens its own screen.
        /// </summary>
        [Fact]
        public void O3_PushDelivered_ListedThenGeneralAndPromotionScreens()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                // The TYPE entry of the data dictionary decides the screen: GENPN gives a general
                // message, and PROMOPN gives a promotion that also names its promotion id.
                Push.Deliver("Aviso", "Hola", new Dictionary<string, string> { ["NOTIFICATION_ID"] = "1", ["TITLE"] = "Aviso", ["BODY"] = "Tienda abierta", ["TYPE"] = "GENPN" });
                Push.Deliver("Promo", "Oferta", new Dictionary<string, string> { ["NOTIFICATION_ID"] = "2", ["TITLE"] = "Promo", ["BODY"] = "Oferta", ["TYPE"] = "PROMOPN", ["NOTIFICATION_PROMO_ID"] = "1" });
                AppStart.Tap(main.PushCommand);
                var list = AppStart.WaitFor<ListPushNotificationsPageModel>();
                Wait(() => list.quantityItem == 2);
                // The items are copied first because the list shrinks once a notification has been
                // viewed.
                var pushes = list.ListNotifications.ToList();

                Task.Run(() => list.NotificationSelected = pushes.Single(p => p.Type == "GENPN")).Wait();
                var general = AppStart.WaitFor<GeneralPushPageModel>();
                Assert.Equal("Tienda abierta", general.Message);
                AppStart.Tap(general.ExitCommand);
                // After the general notification is viewed and closed, the count drops from 2 to
                // 1.
                Wait(() => list.quantityItem == 1);

                Task.Run(() => list.NotificationSelected = pushes.Single(p => p.Type == "PROMOPN")).Wait();
                var promotion = AppStart.WaitFor<PromotionPushPageModel>();
                // The promotion's name is loaded after the page appears, so it is polled instead
                // of read at once.
                Wait(() => promotion.name_promotion == "10% en frijoles");
                AppStart.Tap(promotion.ExitCommand);
                Assert.Same(list, AppStart.WaitFor<ListPushNotificationsPageModel>());
            }
        }

        /// <summary>
        /// Opens the About screen twice, then makes a currency change and a language change, each
        /// of which rebuilds the main screen; the later pages must show both changes.
        /// </summary>
        [Fact]
        public void O4_Settings_AboutAgain_CurrencyAndLanguageShownByLaterPages()
        {
            // The currency and language steps change these secure-storage keys, so their current
            // values are kept for finally to restore.
            var keys = new[] { "Idioma", "currency", "currency_code", "currency_name", "amountCurrency" };
            var stored = keys.Select(k => CrossSecureStorage.Current.GetValue(k)).ToList();
            try
            {
                using (var server = new ServerProcess())
                {
                    var main = AppStart.OpenMainScreen();
                    main.OptionMenuSelected = new OptionMenu { codeOption = 2 };
                    var settings = AppStart.WaitFor<SettingPageModel>();
                    // About is opened twice to show that it can be reached again after going back
                    // from it.
                    for (int i = 0; i < 2; i++)
                    {
                        AppStart.Tap(settings.CmAbout);
                        // The About page model is found by its type name and read through
                        // reflection, so the test never names its type.
                        Wait(() => AppStart.Current.BindingContext.GetType().Name == "AboutPageModel");
                        var about = (BasePageModel)AppStart.Current.BindingContext;
                        Assert.Equal("hola@sampleshop.example", about.GetType().GetProperty("emailCS").GetValue(about));
                        AppStart.Tap(about.BackCommand);
                        Assert.Same(settings, AppStart.WaitFor<SettingPageModel>());
                    }

                    // Choosing USD asks for confirmation. After the yes and the closed message, a
                    // new main page model replaces the old one.
                    Task.Run(() => settings.CurrencySelected = settings.ListCurrency.Single(c => c.code == "USD")).Wait();
                    Answer(true);
                    Assert.Equal(settings.COFIGHASACTIVED, CloseMessage());
                    Wait(() => AppStart.Current.BindingContext is MainEcommercePageModel m && m != main);
                    main = AppStart.WaitMain();
                    Assert.Equal("$", main.stringSymbol);

                    // Prices and the checkout in dollars (rate 0.0019); the order sent comes back to colones.
                    var rice = main.listCategoryOne.Single(a => a.itemId == 101);
                    // Item 101 costs 1100, and 1100 × 0.0019 = 2.09, which is shown on the item
                    // and is also the checkout total.
                    Assert.Equal(2.09m, rice.precio);
                    AppStart.Tap(main.PlusCommand, rice);
                    AppStart.Tap(OrderTests.OpenCart(main).CheckOutCommand);
                    var checkout = OrderTests.WaitCheckout();
                    Assert.Equal(2.09m, OrderTests.Get<decimal>(checkout, "totalAmount"));
                    AppStart.Tap(PaymentTests.OpenPayment(PaymentTests.PickUp(checkout)).CashCommand, "CASH");
                    Answer(true);
                    CloseMessage();
                    main = AppStart.WaitMain();
                    // 1100 is the colón price of the single item 101 ordered, both in the header
                    // and in the detail line.
                    Assert.Equal(1100m, (decimal)Assert.Single(server.Rows("orderHeaders"))["totalAmount"]);
                    Assert.Equal(1100m, (decimal)Assert.Single(server.Rows("orderDetails"))["price"]);

                    main.OptionMenuSelected = new OptionMenu { codeOption = 2 };
                    settings = AppStart.WaitFor<SettingPageModel>();
                    // The answers queue is locked while both answers are added, so the reader
                    // takes them in this order: the language choice first, then the confirmation.
                    lock (PageModelCoreMethods.Answers)
                    {
                        PageModelCoreMethods.Answers.Enqueue(settings.stringSpanish);
                        PageModelCoreMethods.Answers.Enqueue(true);
                    }
                    AppStart.Tap(settings.ChangeLanguage);
                    CloseMessage();
                    Wait(() => AppStart.Current.BindingContext is MainEcommercePageModel m && m != main);
                    // The rebuilt page's session-start text is now the Spanish one.
                    Assert.Equal("inicio de sesión", ((BasePageModel)AppStart.Current.BindingContext).SESSIONSTART);
                }
            }
            finally
            {
                // A key that had no value is deleted instead of set, so the store ends as it began
                // even when a step has failed.
                for (int i = 0; i < keys.Length; i++)
                    if (stored[i] == null) CrossSecureStorage.Current.DeleteKey(keys[i]);
                    else CrossSecureStorage.Current.SetValue(keys[i], stored[i]);
            }
        }

        /// <summary>
        /// Picks a profile picture from the gallery and saves a new name, then checks that both
        /// reach the server's accounts table.
        /// </summary>
        [Fact]
        public void O4_Profile_PictureAndDataSavedOnTheServer()
        {
            using (var server = new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                main.OptionMenuSelected = new OptionMenu { codeOption = 6 };
                var profile = AppStart.WaitFor<ProfilePageModel>();
                // longitudPhone is set once the profile has loaded, and no command is tapped
                // before that.
                Wait(() => profile.longitudPhone != null);
                var picture = System.IO.Path.Combine(AppStart.DataFolder, "perfil.jpg");
                System.IO.File.WriteAllBytes(picture, new byte[] { 1, 2, 3 });
                // The queued file is what the media picker returns, and the queued page answer
                // picks the gallery option.
                Plugin.Media.CrossMedia.QueuePicture(picture);
                lock (Stubs.Platform.FormsStandIn.PageAnswers)
                    Stubs.Platform.FormsStandIn.PageAnswers.Enqueue("Galeria");
                AppStart.Tap(profile.ProfileCommand, "image");
                // Status returns to 0 once the image step has finished, before the next command is
                // tapped.
                Wait(() => profile.status == 0);

                profile.Name = "Carla";
                AppStart.Tap(profile.ProfileCommand, "save");
                Answer(true);
                Assert.Equal(profile.stringMessageSaveConfirmation, CloseMessage());
                Assert.Same(main, AppStart.WaitFor<MainEcommercePageModel>());
                var accounts = server.Send("_stub/tables/accounts");
                // The new name and the picture's three bytes, in the form the server stores them,
                // both appear in the accounts JSON.
                Assert.Contains("\"Carla\"", accounts);
                Assert.Contains("\"AQID\"", accounts);
            }
        }

        /// <summary>
        /// Opens a map from the profile's address field, sets a new point with a long press, and
        /// checks that saving stores its latitude on the server.
        /// </summary>
        [Fact]
        public void O4_Profile_TheAddressOpensOnTheMapIsMovedAndSaved()
        {
            using (var server = new ServerProcess())
            {
                // The user's addresses: downloaded by the e-mail login; the slide menu's profile.
                var main = AppStart.OpenMainScreen();
                // Addresses are awaited before the profile opens, so the profile has them.
                AppStart.WaitAddresses();
                CatalogueTests.Choose(main, 6);
                var profile = AppStart.WaitFor<ProfilePageModel>();
                Wait(() => profile.longitudPhone != null);

                // Focusing the entry whose ClassId is "map" opens the map editor.
                TabletTests.Focus(AppStart.Current.Descendants().OfType<Entry>().Single(e => e.ClassId == "map"));
                Assert.NotNull(AppStart.WaitFor<MapaEditPageModel>());
                // A long press named Casa at 9.95, -84.05 picks the point and returns to the same
                // profile page model.
                ListsTests.LongPress("Casa", 9.95, -84.05);
                Assert.Same(profile, AppStart.WaitFor<ProfilePageModel>());
                // The save button is found by its string CommandParameter and tapped through its
                // own command.
                var save = AppStart.Current.Descendants().OfType<Button>().Single(b => (string)b.CommandParameter == "save");
                AppStart.Tap(save.Command, save.CommandParameter);
                Answer(true);
                Assert.Equal(profile.stringMessageSaveConfirmation, CloseMessage());
                Assert.Same(main, AppStart.WaitFor<MainEcommercePageModel>());
                Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
                // The current account's row must carry the pressed latitude, and no popup may
                // remain open.
                Assert.Equal(9.95, (double)server.Rows("accounts").Single(a => (int)a["accountId"] == OrderTests.AccountId())["latitude"]);
            }
        }

        /// <summary>
        /// Returns the items of the named ListView as a list. The cast fails if the ItemsSource
        /// holds another item type.
        /// </summary>
        static List<T> Items<T>(string listName) =>
            ((IEnumerable<T>)AppStart.Current.FindByName<ListView>(listName).ItemsSource).ToList();
    }
}
