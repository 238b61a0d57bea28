/*
 * Drives the user's list screens end to end. Each test starts a ServerProcess in a using block so
 * it is disposed when the test ends, then opens the main screen. It reaches a screen by setting
 * OptionMenuSelected to a slide-menu code (7 for the wish list, 8 for the order history, 4 for
 * favourite addresses from the cart) or by tapping a command, and then checks page model counters,
 * the phone's database and the rows the server holds. The static helpers at the bottom stand in
 * for the user on the page on top: Rows reads what each list row shows, TapRow, TapInRow and Click
 * find the row, view or button bound to a command and raise its event, and LongPress clicks the
 * map. The Popups helpers Answer and CloseMessage reply to the confirmations and messages that
 * each step raises.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Renmetor.Modelo;
using Renmetor.PageModels.Order;
using System.Threading;
using System.Threading.Tasks;
using Renmetor.ModelView;
using Renmetor.PageModels.Ecommerce;
using Renmetor.Pages.ContentViews.PopupView;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

using static Renmetor.Tests.Popups;

namespace Renmetor.Tests
{
    // L1-L5: the user's lists from the main screen's slide menu, against the replacement server.
    [Collection("App")]
    public class ListsTests
    {
        [Fact]
        public void L1_WishListOpenedWhileEmpty_GivesItsMessage()
        {
            using (new ServerProcess())
            {
                var main = OpenMainScreen();
                // Choosing the wish list while it holds nothing opens no screen: the page model's
                // ValidateWishlist text is the message closed, and the main page model stays on
                // top.
                main.OptionMenuSelected = new OptionMenu { codeOption = 7 };
                Assert.Equal(main.ValidateWishlist, CloseMessage());
                Assert.Same(main, AppStart.Current.BindingContext);
            }
        }

        [Fact]
        public void L1_WishList_FavouriteListedThenRemovedLocallyAndOnTheServer()
        {
            using (var server = new ServerProcess())
            {
                var main = OpenMainScreen();
                // The same product object is reused as the command parameter on the wish list
                // screen later, so both screens act on one instance.
                var product = main.listCategoryOne.Single(a => a.itemId == 101);
                AppStart.Tap(main.FavoriteCommand, product);
                Assert.Equal(main.AddItemInWishList, CloseMessage());
                // The database is queried only after status is back to 0, so the favourite has
                // been handled before the row is looked for.
                Wait(() => main.status == 0);
                using (var db = AppStart.Database())
                    Assert.NotEmpty(db.GetList<Renmetor.Modelo.WishList>(a => a.itemId == 101));

                main.OptionMenuSelected = new OptionMenu { codeOption = 7 };
                var wish = AppStart.WaitFor<WishListPageModel>();
                Assert.NotNull(wish);
                Assert.Equal(1, wish.quantityItem);

                // On the wish list the same FavoriteCommand takes the item off after a yes to its
                // question; with the list then empty, the app goes back to the main page model.
                AppStart.Tap(wish.FavoriteCommand, product);
                Answer(true);
                Assert.Equal(wish.RemoveItemInWishList, CloseMessage());
                Wait(() => AppStart.Current.BindingContext == main);
                using (var db = AppStart.Database())
                    Assert.Empty(db.GetList<Renmetor.Modelo.WishList>(a => a.itemId == 101));
                // The server keeps the row and sets active to false instead of removing it; Wait
                // polls because the server row can change after the local one.
                Wait(() => server.Rows("wishList").Any(w => (int)w["itemId"] == 101 && (bool)w["active"] == false));
            }
        }

        [Fact]
        public void L2_OrderHistoryWithoutOrders_GivesItsMessage()
        {
            using (new ServerProcess())
            {
                var main = OpenMainScreen();
                main.OptionMenuSelected = new OptionMenu { codeOption = 8 };
                Assert.Equal(main.WithOutHistoryOrderMessage, CloseMessage());
                Assert.Same(main, AppStart.Current.BindingContext);
            }
        }

        [Fact]
        public void L1_WishList_SearchSortQuantityCartAndCheckout()
        {
            using (new ServerProcess())
            {
                var main = OpenMainScreen();
                foreach (var id in new[] { 101, 201 })
                {
                    AppStart.Tap(main.FavoriteCommand, main.listCategoryOne.Single(a => a.itemId == id));
                    CloseMessage();
                    Wait(() => main.status == 0);
                }
                main.OptionMenuSelected = new OptionMenu { codeOption = 7 };
                var wish = AppStart.WaitFor<WishListPageModel>();
                var page = AppStart.Current;
                Assert.Equal(2, wish.quantityItem);

                // The search narrows quantityItem: "arroz" matches only one of items 101 and 201,
                // and the empty text shows both again.
                wish.SearchText = "arroz";
                Assert.Equal(1, wish.quantityItem);
                wish.SearchText = "";
                Assert.Equal(2, wish.quantityItem);

                // OrderListCommand runs on another task because it waits for a choice in a picker
                // popup; Pick gives LOWER_PRICE, and sort.Wait() ensures the sort is done before
                // ItemsSource is read.
                var sort = Task.Run(() => wish.OrderListCommand.Execute(null));
                CatalogueDetailTests.Pick(wish.LOWER_PRICE);
                sort.Wait();
                // Lowest price first gives 201 before 101, so in the seeded data item 201 is the
                // cheaper one.
                Assert.Equal(new[] { 201, 101 }, page.FindByName<ListView>("wishList").ItemsSource.Cast<Orden>().Select(a => a.itemId));
                Assert.Equal(wish.LOWER_PRICE, wish.CategorySelected);

                var rice = page.FindByName<ListView>("wishList").ItemsSource.Cast<Orden>().Single(a => a.itemId == 101);
                // One tap of + on a wish list row puts one unit in the cart: the cart count
                // becomes 1 and balance equals that row's price.
                AppStart.Tap(wish.PlusCommand, rice);
                Assert.Equal(1, wish.shoppingCarItem);
                Assert.Equal(rice.precio, wish.balance);

                // The image opens the product detail; its ExitCommand must bring back the very
                // same wish list page model, not a new one.
                AppStart.Tap(wish.ImagenCommand, rice);
                AppStart.Tap(AppStart.WaitFor<Renmetor.PageModels.Products.ProductDetailPageModel>().ExitCommand);
                Assert.Same(wish, AppStart.WaitFor<WishListPageModel>());

                AppStart.Tap(wish.ShoopingCarCommand);
                var cart = AppStart.WaitFor<ShoppingCarPageModel>();
                Assert.Equal(101, Assert.Single(cart.listCategoryOne).itemId);
                AppStart.Tap(cart.ExitCommand);
                Assert.Same(wish, AppStart.WaitFor<WishListPageModel>());
                AppStart.Tap(wish.CheckOutCommand);
                // The checkout page model is matched by its type name only.
                Wait(() => AppStart.Current.BindingContext.GetType().Name == "CheckOutEcommercePageModel");
            }
        }

        [Fact]
        public void L2_OrderHistory_ListFilterDeleteDownloadAgainAndTracking()
        {
            using (var server = new ServerProcess())
            {
                // numbers[0] is the first order sent (item 101) and numbers[1] the second; the
                // list shows the newer one first.
                var history = OpenHistoryWithTwoOrders(server, out var numbers);
                var list = AppStart.Current.FindByName<ListView>("listOrders");
                Assert.Equal(new[] { numbers[1], numbers[0] }, list.ItemsSource.Cast<orderHeader>().Select(a => a.orderNumber));
                // The "X" prefix makes the text match no order number, so the count falls to 0;
                // the plain number matches exactly one.
                history.SearchText = "X" + numbers[0];
                Assert.Equal(0, history.quantityItem);
                history.SearchText = numbers[0];
                Assert.Equal(1, history.quantityItem);

                // The row tap chooses the order that DeleteOrderCommand then removes after a yes;
                // it leaves only the phone's database, which is why the download below brings it
                // back.
                TapRow(list, "Orden : " + numbers[0]);
                Click(history.DeleteOrderCommand);
                Answer(true);
                Wait(() => history.quantityItem == 1);
                var deleted = numbers[0];
                using (var db = AppStart.Database())
                    Assert.Empty(db.GetList<orderHeader>(a => a.orderNumber == deleted));

                // Downloading after a yes restores both orders in the same newest-first order,
                // while the server still holds exactly 2 headers.
                Click(history.DownLoadCommand);
                Answer(true);
                Assert.Equal(history.MessageDownloadSuccess, CloseMessage());
                Wait(() => history.status == 0 && list.ItemsSource.Cast<orderHeader>().Count() == 2); // the list shown again
                Assert.Equal(new[] { numbers[1], numbers[0] }, list.ItemsSource.Cast<orderHeader>().Select(a => a.orderNumber));
                Assert.Equal(2, server.Rows("orderHeaders").Count);
                Click(history.DownLoadCommand);   // again: only what changed since the last login (its date in the address)
                Answer(true);
                Assert.Equal(history.MessageDownloadSuccess, CloseMessage());

                // Tracking the newer order opens TrackingStatusPageModel, which shows
                // ErrorTrackingNotShow; no popup may be left open at the end.
                TapRow(list, "Orden : " + numbers[1]);
                Click(history.TrackingCommand);
                var tracking = AppStart.WaitFor<TrackingStatusPageModel>();
                Assert.Equal(tracking.ErrorTrackingNotShow, CloseMessage()); // the server has not handled it yet
                Assert.Empty(PopupNavigation.Instance.PopupStack);
            }
        }

        [Fact]
        public void L3_EditOrder_ChangeItemsGoToCheckoutOrCancelToTheCatalogue()
        {
            using (var server = new ServerProcess())
            {
                var history = OpenHistoryWithTwoOrders(server, out var numbers);
                // With no OrderSelected, EditOrderCommand opens nothing and shows
                // MessageValidateSelectOrder.
                AppStart.Tap(history.EditOrderCommand);
                Assert.Equal(history.MessageValidateSelectOrder, CloseMessage());
                history.OrderSelected = history.Orders.Single(a => a.orderNumber == numbers[1]);
                AppStart.Tap(history.EditOrderCommand);
                var edit = AppStart.WaitFor<EditOrderPageModel>();
                // The second order holds 101 once and 201 twice, so ordered by itemId the
                // quantities read 1 then 2.
                Assert.Equal(new[] { 1m, 2m }, edit.listCategoryOne.OrderBy(a => a.itemId).Select(a => a.cantidad));
                var line = edit.listCategoryOne.Single(a => a.itemId == 101);
                var balance = edit.balance;
                // A + on the 101 card takes its quantity from 1 to 2 and raises balance by one
                // unit price.
                TapInRow(edit.listViewProduct, edit.PlusCommand, line);
                Wait(() => line.cantidad == 2 && edit.balance == balance + line.precio);

                // The sort choice is queued before the tap; after sorting, ItemsSource is an
                // IOrderedEnumerable, which is what the wait looks for.
                FreshMvvm.PageModelCoreMethods.Answers.Enqueue(edit.Alphabetical_order); // sort: a->Z
                AppStart.Tap(edit.OrderListCommand);
                Wait(() => edit.listViewProduct.ItemsSource is IOrderedEnumerable<Orden>);
                AppStart.Tap(edit.CheckOutCommand);
                Wait(() => AppStart.Current.BindingContext.GetType().Name == "CheckOutEcommercePageModel");
                // PopAsync runs on a task and is awaited with Wait; the edit screen must come back
                // as the same page model.
                Task.Run(() => AppStart.Current.Navigation.PopAsync()).Wait(); // the device's back button
                Assert.Same(edit, AppStart.WaitFor<EditOrderPageModel>());
                // Leaving the edit screen with ExitCommand goes to the main page model, the
                // catalogue.
                AppStart.Tap(edit.ExitCommand);
                Assert.NotNull(AppStart.WaitFor<MainEcommercePageModel>());
            }
        }

        [Fact]
        public void L4_FavouriteAddresses_ListSearchAddOnTheMapSaveEditDelete()
        {
            using (var server = new ServerProcess())
            {
                // None kept on the phone yet: the cart's menu offers to download them.
                var main = OpenMainScreen();
                // Forgetting the phone's addresses makes cart menu option 4 ask to download them,
                // and Answer(true) accepts.
                AppStart.ForgetAddresses();
                AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 101));
                OrderTests.OpenCart(main).OptionMenuSelected = new OptionMenu { codeOption = 4 };
                Answer(true);
                var favourites = AppStart.WaitFor<FavoriteDirectionsPageModel>();
                var list = AppStart.Current.FindByName<ListView>("AddressLineList");
                // The seeded server holds one address, shown as its labels' texts joined by
                // spaces.
                Assert.Equal(new[] { "Casa Del parque central 200 m norte" }, Rows(list));
                favourites.SearchText = "parque";
                Assert.Equal(1, favourites.quantityItem);
                favourites.SearchText = "xyz";
                Assert.Equal(0, favourites.quantityItem);
                favourites.SearchText = "";
                // EditCommand with no address chosen only shows VALIDATE_ADDRESS_SELECT.
                Click(favourites.EditCommand);
                Assert.Equal(favourites.VALIDATE_ADDRESS_SELECT, CloseMessage());

                // Add: a long press on the map edit screen, inside the seeded tariff's area (San José).
                var device = Plugin.Geolocator.CrossGeolocator.DevicePosition;
                // The device position is faked only for the AddCommand tap and put back in
                // finally, even if the tap throws, so later tests see the earlier value.
                Plugin.Geolocator.CrossGeolocator.DevicePosition = new Plugin.Geolocator.Abstractions.Position(9.93, -84.08);
                try { AppStart.Tap(favourites.AddCommand); } finally { Plugin.Geolocator.CrossGeolocator.DevicePosition = device; }
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Client.MapaEditPageModel>());
                // A long press at 9.95, -84.05 named "Oficina" saves the address and returns to
                // the same favourites page model, now with two rows.
                LongPress("Oficina", 9.95, -84.05);
                Assert.Same(favourites, AppStart.WaitFor<FavoriteDirectionsPageModel>());
                Wait(() => favourites.quantityItem == 2);

                // The trailing space makes the text match the row whose name label is followed by
                // the next label's text; SyncCommand uploads it, the server gets latitude 9.95,
                // and the local copy gets a contactAddressId above 0.
                TapRow(list, "Oficina ");
                Click(favourites.SyncCommand);
                Answer(true);
                Assert.Equal(favourites.SyncInfoSuccess, CloseMessage());
                Assert.Contains(server.Rows("addresses"), a => (string)a["name"] == "Oficina" && (double)a["latitude"] == 9.95);
                Assert.Contains(favourites.ListAddress, a => a.name == "Oficina" && a.isSelected && a.contactAddressId > 0);   // the list holds the synced row, still chosen

                // Edit: a new point and name on the map screen.
                TapRow(list, "Oficina ");
                // Editing opens MapaPageModel, not the MapaEditPageModel used for adding; the long
                // press replaces both the point and the name.
                Click(favourites.EditCommand);
                var map = AppStart.WaitFor<Renmetor.PageModels.MapaPageModel>();
                Assert.NotNull(map);
                LongPress("Oficina 2", 9.96, -84.06);
                Assert.Equal(map.SUCCESS_REGISTER_ADDRESS, CloseMessage());
                Assert.Same(favourites, AppStart.WaitFor<FavoriteDirectionsPageModel>());
                Wait(() => favourites.ListAddress.Any(a => a.name == "Oficina 2" && a.latitude == 9.96));

                // Deleting "Casa" leaves one row, and on the server the row with contactAddressId
                // 1 becomes inactive rather than removed.
                TapRow(list, "Casa ");
                Click(favourites.DeleteCommand);
                Answer(true);
                Assert.Equal(favourites.DeleteSuccessMessage, CloseMessage());
                Wait(() => favourites.quantityItem == 1 && server.Rows("addresses").Single(a => (int)a["contactAddressId"] == 1)["active"].ToObject<bool>() == false);
                Assert.StartsWith("Oficina 2", Rows(list).Single());
                Assert.Empty(PopupNavigation.Instance.PopupStack);
            }
        }

        [Fact]
        public void L5_Checkout_PickAnAddressFromTheList()
        {
            using (var server = new ServerProcess())
            {
                // The phone's checkout is the tablet's (CheckOutEcommercePageModel : CheckoutCatalogoPageModel).
                var main = OpenMainScreen();
                // A second address is posted straight to the server for contact 2, and the phone's
                // copies are forgotten, so the cart's option 4 downloads both.
                server.Send("Suppliapi/contactAddress/PostAddress", new JObject { ["contactId"] = 2, ["tenantId"] = 127, ["name"] = "Oficina",
                    ["addressLine"] = "Avenida 2, calle 5", ["genTariffsId"] = 1, ["latitude"] = 9.93, ["longitude"] = -84.08 }.ToString());
                AppStart.ForgetAddresses();
                AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 101));
                AppStart.Tap(main.ShoopingCarCommand);
                Answer(true);
                var cart = AppStart.WaitFor<ShoppingCarPageModel>();
                cart.OptionMenuSelected = new OptionMenu { codeOption = 4 }; // favourite addresses, downloaded
                Answer(true);
                AppStart.Tap(AppStart.WaitFor<FavoriteDirectionsPageModel>().ExitCommand);
                Assert.Same(cart, AppStart.WaitFor<ShoppingCarPageModel>());
                AppStart.Tap(cart.CheckOutCommand);
                var checkout = OrderTests.WaitCheckout(); // internal to the app: its bound members by name

                // ValitePickerCommand with "Address" opens the address list; the first visit only
                // checks that the back arrow returns to the same checkout.
                AppStart.Tap(OrderTests.Get<System.Windows.Input.ICommand>(checkout, "ValitePickerCommand"), "Address"); // the address entry gets the focus
                var list = AppStart.WaitFor<ListAddressPageModel>();
                var back = AppStart.Current.Descendants().OfType<Renmetor.Controls.ButtonImageControl>().Single(); // the back arrow: nothing picked
                TapView(back);
                Wait(() => AppStart.Current.BindingContext == checkout);
                AppStart.Tap(OrderTests.Get<System.Windows.Input.ICommand>(checkout, "ValitePickerCommand"), "Address");
                list = AppStart.WaitFor<ListAddressPageModel>();
                // Two addresses: the seeded one and "Oficina".
                Assert.Equal(2, list.quantityItem);
                list.SearchText = "avenida 2"; // the whole line, any case
                Assert.Equal(0, list.quantityItem);
                list.SearchText = "AVENIDA 2, CALLE 5";
                Assert.Equal(1, list.quantityItem);
                // Setting AddressSelected on a task acts as the row tap; the checkout must come
                // back on top holding "Oficina", read by reflection.
                Task.Run(() => list.AddressSelected = list.ListAddress.Single(a => a.name == "Oficina")).Wait(); // a tap on the row
                Wait(() => AppStart.Current.BindingContext == checkout && OrderTests.Get<Renmetor.Modelo.SQL.contactAddress>(checkout, "AddressSelected")?.name == "Oficina");
            }
        }

        /// <summary>What each row of the list shows: its labels' texts.</summary>
        internal static string[] Rows(ListView list) =>
            list.TemplatedItems.Select(c => string.Join(" ", ((ViewCell)c).View.Descendants().OfType<Label>().Select(l => l.Text))).ToArray();

        /// <summary>A tap on the first row that shows the text.</summary>
        internal static void TapRow(ListView list, string text)
        {
            // Rows are matched by substring, so the first row containing the text wins; the tap
            // runs on another task and Wait blocks until it returns.
            var row = Array.FindIndex(Rows(list), r => r.Contains(text));
            Task.Run(() => list.NotifyRowTapped(row)).Wait();
        }

        /// <summary>A tap on the image of the list's row bound to the command for the row (the product card's - or +).</summary>
        internal static void TapInRow(ListView list, System.Windows.Input.ICommand command, object row)
        {
            // Single throws unless exactly one view in all rows has a tap recognizer with this
            // command and this row; CommandParameter is compared with == on object, so it must be
            // the same instance.
            TapView(list.TemplatedItems.Cast<ViewCell>().SelectMany(c => c.View.Descendants()).OfType<View>()
                .Single(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.Command == command && t.CommandParameter == row)));
        }

        /// <summary>A tap on the button of the page on top that is bound to the command.</summary>
        internal static void Click(System.Windows.Input.ICommand command)
        {
            // Only visible buttons count, and Single throws if no button or more than one is bound
            // to the command.
            var button = AppStart.Current.Descendants().OfType<Button>().Single(b => b.Command == command && b.IsVisible);
            Task.Run(() => button.SendClicked()).Wait();
        }

        /// <summary>A long press on the map on top; yes to the question, the name typed in the prompt.</summary>
        internal static void LongPress(string name, double latitude, double longitude)
        {
            // The name is queued before the click so the prompt finds it; the long-click task is
            // not awaited, and Answer(true) then replies to the question it raises.
            Acr.UserDialogs.UserDialogs.Answers.Enqueue(name);
            var map = AppStart.Current.FindByName<Xamarin.Forms.GoogleMaps.Map>("map");
            Task.Run(() => map.SendMapLongClicked(new Xamarin.Forms.GoogleMaps.Position(latitude, longitude)));
            Answer(true);
        }

        /// <summary>Two orders placed on the server (item 101; items 101 and 201 x 2), then the history opened after a new login.</summary>
        static HistoryOrdersPageModel OpenHistoryWithTwoOrders(ServerProcess server, out string[] numbers)
        {
            // Prices by itemId come from the main screen so each line's totalAmount matches the
            // app's price; the account is tenant 127's first user.
            var prices = OpenMainScreen().listCategoryOne.ToDictionary(a => a.itemId, a => a.precio);
            int accountId;
            using (var db = AppStart.Database())
                accountId = db.GetList<Renmetor.Modelo.SQL.vw_EcommerceUsers>(a => a.tenantId == 127).First().accountId;
            // Each item array is grouped into lines: {101} gives one line of quantity 1, {101,
            // 201, 201} gives 101 x1 and 201 x2 with totalAmount price times count; each
            // response's orderNumber is collected in sending order.
            numbers = new[] { new[] { 101 }, new[] { 101, 201, 201 } }.Select(items => (string)JObject.Parse(server.Send("Suppliapi/Order/SendOrder", new JObject
            {
                ["Header"] = new JObject { ["accountId"] = accountId, ["tenantId"] = 127, ["orderDate"] = DateTime.Now, ["orderStatusId"] = 1 },
                ["ListDetail"] = new JArray(items.GroupBy(a => a).Select(a => new JObject { ["itemId"] = a.Key, ["tenantId"] = 127, ["quantity"] = a.Count(), ["price"] = prices[a.Key], ["totalAmount"] = prices[a.Key] * a.Count() })),
                ["CustomerInfo"] = new JObject { ["accountId"] = accountId }
            }.ToString()))["orderNumber"]).ToArray();
            // The main screen is opened again, which clears the phone's order headers first, so
            // the history holds only what comes from the server.
            var main = OpenMainScreen();
            main.OptionMenuSelected = new OptionMenu { codeOption = 8 };
            var history = AppStart.WaitFor<HistoryOrdersPageModel>();
            Assert.NotNull(history);
            return history;
        }

        static MainEcommercePageModel OpenMainScreen()
        {
            // No orders of an earlier test on the phone.
            using (var db = AppStart.Database())
                db.connection.DeleteAll<orderHeader>();
            return AppStart.OpenMainScreen();
        }



    }
}
