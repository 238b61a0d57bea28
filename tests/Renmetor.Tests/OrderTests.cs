/*
 * Covers the cart, the checkout and cash payment. Each test fills the cart by tapping PlusCommand
 * on main-screen products, opens it with OpenCart (which says yes to its question), and then
 * checks line quantities, balance, the phone's ShoppingCar and WishList rows and, through Call,
 * the server's JSON. Checkout is reached through OpenCheckout or WaitCheckout, which wait until a
 * branch is chosen, and its page model is read and written only by reflection with Get and Set, so
 * its property names are strings checked at run time. Until returns whether a condition came true
 * and is asserted, while Wait only polls.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renmetor.Modelo;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Order;
using Renmetor.PageModels.Payments;
using Renmetor.Pages.ContentViews.PopupView;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

using static Renmetor.Tests.Popups;

namespace Renmetor.Tests
{
    // P1, P2, P4, P5: cart, checkout and cash payment, from the main screen against the replacement server.
    [Collection("App")]
    public class OrderTests
    {
        [Fact]
        public void P1_CartShowsTheChosenProductsChangesThemAndSavesItsStateOnLeaving()
        {
            using (var server = new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                var rice = main.listCategoryOne.Single(a => a.itemId == 101);
                var other = main.listCategoryOne.Single(a => a.itemId == 201);
                // Item 101 twice and item 201 once: balance 2 * 1100 + price of 201, so 101 costs
                // 1100 here.
                AppStart.Tap(main.PlusCommand, rice);
                AppStart.Tap(main.PlusCommand, rice);
                AppStart.Tap(main.PlusCommand, other);
                var cart = OpenCart(main);

                Assert.Equal(new[] { other.itemId, 101 }.OrderBy(a => a), cart.listCategoryOne.Select(a => a.itemId).OrderBy(a => a));
                Assert.Equal(2 * 1100m + other.precio, cart.balance);

                // The card's + and - on the lines; the other line taken down to zero leaves the cart.
                var line = cart.listCategoryOne.Single(a => a.itemId == 101);
                // A + on the 101 card takes it to 3 and the balance to 3 * 1100 + the other price;
                // the saved ShoppingCar row is waited for inside the open database.
                ListsTests.TapInRow(cart.listViewProduct, cart.PlusCommand, line);
                Assert.True(Until(() => line.cantidad == 3 && cart.balance == 3 * 1100m + other.precio));
                using (var db = AppStart.Database())
                    Wait(() => db.GetList<ShoppingCar>(a => a.itemId == 101 && a.cantidad == 3).Count == 1);
                ListsTests.TapInRow(cart.listViewProduct, cart.MinusCommand, line);
                Assert.True(Until(() => line.cantidad == 2 && cart.balance == 2 * 1100m + other.precio));
                // A - on item 201 at quantity 1 asks to remove the line; after a yes, one line is
                // left and the balance is 2 * 1100.
                ListsTests.TapInRow(cart.listViewProduct, cart.MinusCommand, cart.listCategoryOne.Single(a => a.itemId == other.itemId));
                Answer(true);
                Assert.True(Until(() => cart.listCategoryOne.Count == 1 && cart.balance == 2 * 1100m));
                using (var db = AppStart.Database())
                    Assert.True(Until(() => db.GetList<ShoppingCar>(a => a.itemId == 101 && a.cantidad == 2).Count == 1
                                            && db.GetList<ShoppingCar>(a => a.itemId == other.itemId).Count == 0));

                AppStart.Tap(cart.ExitCommand);
                Assert.Same(main, AppStart.WaitFor<MainEcommercePageModel>());
                // After leaving, the server's account must show inShoppingCar true; ServerAccount
                // gives null on a WebException, so the ?[] keeps Until polling instead of
                // throwing.
                Assert.True(Until(() => (bool?)ServerAccount(server, main)?["inShoppingCar"] == true));
            }
        }

        [Fact]
        public void P1_CartSearchSortFavouriteAndDetail()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 101));
                AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 201));
                var cart = OpenCart(main);

                // The search is set on another task and Wait blocks until it finishes; "Arroz"
                // matches one line, and the my_cart icon's command shows both again.
                Task.Run(() => cart.SearchText = "Arroz").Wait();
                Assert.Equal(1, cart.quantityItem);
                AppStart.Tap(AppStart.Current.FindByName<View>("my_cart").GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command);   // the cart icon: the cart's own products again
                Assert.Equal(2, cart.quantityItem);
                AppStart.Tap(cart.OrderListCommand);
                // LOWER_PRICE puts 201 first and HIGHER_PRICE puts 101 first, matching the prices
                // seen in P1.
                CatalogueDetailTests.Pick(cart.LOWER_PRICE);
                Wait(() => cart.listCategoryOne.First().itemId == 201);
                AppStart.Tap(cart.OrderListCommand);
                CatalogueDetailTests.Pick(cart.HIGHER_PRICE);
                Wait(() => cart.listCategoryOne.First().itemId == 101);

                var rice = cart.listCategoryOne.First();
                AppStart.Tap(cart.FavoriteCommand, rice);
                Assert.Equal(cart.AddItemInWishList, CloseMessage());
                using (var db = AppStart.Database())
                    Wait(() => db.GetList<WishList>(a => a.itemId == 101).Count == 1);
                Wait(() => cart.status == 0);
                // A tap on the line opens the detail for that same product object, and the
                // navigation stack must hold only one detail page.
                ListsTests.TapRow(cart.listViewProduct, rice.name); // a tap on the line: one detail screen, the product's
                Assert.Same(rice, AppStart.WaitFor<Renmetor.PageModels.Products.ProductDetailPageModel>().product);
                Assert.Single(AppStart.Current.Navigation.NavigationStack, p => p.BindingContext is Renmetor.PageModels.Products.ProductDetailPageModel);
                Assert.Empty(PopupNavigation.Instance.PopupStack);
            }
        }

        [Fact]
        public void P1_CartHeaderIcons_WishListAndProfile()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 101));
                var cart = OpenCart(main);
                // With an empty wish list the header icon shows ValidateWishlist instead of
                // opening it.
                AppStart.Tap(cart.wishlistCommand);
                Assert.Equal(cart.ValidateWishlist, CloseMessage());
                AppStart.Tap(cart.ProfileCommand);
                Assert.True(Until(() => AppStart.Current.BindingContext?.GetType().Name == "ProfilePageModel"));
            }
        }

        [Fact]
        public void P2_CartEmptiedLeavesForTheMainScreen_ThenContinueToCheckout()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 101));
                var cart = OpenCart(main);
                // Deleting the only line after a yes empties the cart and returns to the same main
                // page model.
                AppStart.Tap(cart.DeleteCommand, cart.listCategoryOne.Single());
                Answer(true);
                Assert.Same(main, AppStart.WaitFor<MainEcommercePageModel>());

                AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 101));
                cart = OpenCart(main);
                AppStart.Tap(cart.CheckOutCommand);
                Assert.True(Until(() => AppStart.Current.BindingContext.GetType().Name == "CheckOutEcommercePageModel"));
            }
        }

        [Fact]
        public void P4_CheckoutShowsTheCustomerAndTotalsAndLeadsToThePaymentChoice()
        {
            using (new ServerProcess())
            {
                // OpenCheckout puts two of item 101 in the cart, so totalAmount is 2 * 1100.
                var checkout = OpenCheckout();
                Assert.Equal("cliente@example.com", Get<string>(checkout, "emailCustomer"));
                Assert.False(string.IsNullOrEmpty(Get<string>(checkout, "nameCustomer")));
                Assert.Equal(2 * 1100m, Get<decimal>(checkout, "totalAmount"));
                Assert.True(Until(() => Get<System.Collections.IList>(checkout, "Sucursales").Count > 0));

                // Pick-up at a branch.
                Set(checkout, "SucursalSelected", Get<System.Collections.IList>(checkout, "Sucursales")[0]);
                // With a branch chosen for pick-up, ProcessOrderCommand leads to
                // SelectPaymentTypePageModel.
                AppStart.Tap(Get<System.Windows.Input.ICommand>(checkout, "ProcessOrderCommand"));
                Assert.NotNull(AppStart.WaitFor<SelectPaymentTypePageModel>());
            }
        }

        [Fact]
        public void P5_PayCashSendsTheOrderSavesItAndEmptiesTheCart()
        {
            using (var server = new ServerProcess())
            {
                var payment = PaymentTests.OpenPayment(PaymentTests.PickUp(OpenCheckout()));

                // The cash command takes "CASH" as its parameter and asks for confirmation before
                // sending.
                AppStart.Tap(payment.CashCommand, "CASH");
                Answer(true);
                var message = CloseMessage();
                var main = AppStart.WaitFor<MainEcommercePageModel>();
                Assert.NotNull(main);

                var orders = Call(server, "Suppliapi/Order/GetAllOrdersByAccount?accountId=" + AccountId() + "&tenantId=127");
                var header = Assert.Single(orders["header"]);
                // The closing message ends with a space and the server's order number.
                Assert.EndsWith(" " + (string)header["orderNumber"], message);
                Assert.Equal(101, (int)Assert.Single(orders["detail"])["itemId"]);
                var number = (string)header["orderNumber"];
                var accountId = AccountId();
                using (var db = AppStart.Database())
                {
                    Assert.Single(db.GetList<orderHeader>(a => a.orderNumber == number));
                    Assert.Empty(db.GetList<ShoppingCar>(a => a.accountId == accountId));
                }
            }
        }

        [Fact]
        public void P5_TwoProductsForAnotherEmailAtTheBranch_AreSentLineByLine()
        {
            using (var server = new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                // Addresses must be on the phone before checkout; the two products are 101 and
                // 102.
                AppStart.WaitAddresses();
                AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 101));
                AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 102));
                AppStart.Tap(OpenCart(main).CheckOutCommand);
                var checkout = PaymentTests.PickUp(WaitCheckout());
                // The customer e-mail is overwritten by reflection and must reach the server as
                // emailTo.
                Set(checkout, "emailCustomer", "cliente@correo.cr");
                AppStart.Tap(PaymentTests.OpenPayment(checkout).CashCommand, "CASH");
                Answer(true);
                CloseMessage();
                Assert.NotNull(AppStart.WaitFor<MainEcommercePageModel>());

                var orders = Call(server, "Suppliapi/Order/GetAllOrdersByAccount?accountId=" + AccountId() + "&tenantId=127");
                var header = Assert.Single(orders["header"]);
                Assert.Equal("cliente@correo.cr", (string)header["emailTo"]);
                // The header's latitude2 and longitude2 must hold these coordinates for the branch
                // pick-up.
                Assert.Equal(9.9281, (double)header["latitude2"]);
                Assert.Equal(-84.0907, (double)header["longitude2"]);
                // One detail line per product, numbered 1 and 2.
                Assert.Equal(new[] { 1, 2 }, orders["detail"].Select(d => (int)d["lineNumber"]).OrderBy(n => n));
            }
        }

        // ---------- helpers ----------

        /// <summary>The cart icon (a product in the cart): the app asks to confirm, the user says yes.</summary>
        internal static ShoppingCarPageModel OpenCart(MainEcommercePageModel main)
        {
            AppStart.Tap(main.ShoopingCarCommand);
            Answer(true);
            var cart = AppStart.WaitFor<ShoppingCarPageModel>();
            Assert.NotNull(cart);
            return cart;
        }

        /// <summary>Two of item 101 in the cart, on to the checkout; the login's addresses on the phone, or none.</summary>
        internal static object OpenCheckout(bool addresses = true)
        {
            var main = AppStart.OpenMainScreen();
            // With addresses false the phone's addresses are forgotten, so the checkout starts
            // with none.
            if (addresses) AppStart.WaitAddresses(); else AppStart.ForgetAddresses();
            var rice = main.listCategoryOne.Single(a => a.itemId == 101);
            AppStart.Tap(main.PlusCommand, rice);
            AppStart.Tap(main.PlusCommand, rice);
            var cart = OpenCart(main);
            AppStart.Tap(cart.CheckOutCommand);
            return WaitCheckout();
        }

        /// <summary>Waits for the checkout on top, its branches shown as the user sees them: the nearest one is then
        /// chosen (SM125), which clears a delivery address picked before the branches arrived.</summary>
        internal static object WaitCheckout(string name = "CheckOutEcommercePageModel")
        {
            // The checkout is found by type name, then waited on until SucursalSelected is set.
            Assert.True(Until(() => AppStart.Current.BindingContext?.GetType().Name == name));
            var checkout = AppStart.Current.BindingContext;
            Assert.True(Until(() => Get<object>(checkout, "SucursalSelected") != null));
            return checkout;
        }

        /// <summary>The server's account row (read back through PostAccounts with nothing to change).</summary>
        static JObject ServerAccount(ServerProcess server, MainEcommercePageModel main) => Call(server, "Suppliapi/account/PostAccounts",
            new JObject { ["accountId"] = AccountId() }) as JObject;

        internal static int AccountId()
        {
            // First user of tenant 127 with that user name; First throws if the phone holds none.
            using (var db = AppStart.Database())
                return db.GetList<Renmetor.Modelo.SQL.vw_EcommerceUsers>(a => a.tenantId == 127 && a.userName == "cliente@example.com").First().accountId;
        }

        static JToken Call(ServerProcess server, string path, JObject body = null)
        {
            // A null body sends null; a WebException yields null so callers can poll with Until.
            try { return JToken.Parse(server.Send(path, body?.ToString())); }
            catch (WebException) { return null; }
        }

        // The phone's checkout page model is internal to the app: its bound properties by name.
        internal static T Get<T>(object model, string name) => (T)model.GetType().GetProperty(name).GetValue(model);

        /// <summary>
        /// GetProperty returns null for an unknown name, so a wrong name fails with a
        /// NullReferenceException.
        /// </summary>
        internal static void Set(object model, string name, object value) => model.GetType().GetProperty(name).SetValue(model, value);




    }
}
