/*
 * Exercises the tablet's main screen and its checkout after an e-mail login. OpenMainScreen
 * empties the local cart and wish list, logs in through the e-mail form on a tablet start, and
 * waits until the catalogue and the home section are loaded. The tests then tap the page model's
 * commands, read the products on display through Shown, and return to the main screen with Back.
 * Cart totals rely on the emptied cart and on the product with itemId 101 costing 1100.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Renmetor.Controls;
using Renmetor.Modelo;
using Renmetor.ModelView;
using Renmetor.PageModels;
using Renmetor.PageModels.Login;
using Renmetor.PageModels.Tablet;
using Renmetor.Pages.ContentViews.PopupView;
using Xamarin.Forms;
using Xunit;

using static Renmetor.Tests.Popups;

namespace Renmetor.Tests
{
    // T1, T2: the tablet's main screen and checkout, after the e-mail login on a tablet.
    [Collection("App")]
    public class TabletTests
    {
        /// <summary>AppStart.LogIn, on a tablet: the login leads to the tablet's main screen.</summary>
        static MainTabletPageModel OpenMainScreen()
        {
            using (var db = AppStart.Database())
            {
                // An empty cart keeps the totals exact: one unit gives a balance of 1100, two give
                // 2200.
                db.connection.DeleteAll<ShoppingCar>();
                db.connection.DeleteAll<WishList>();
            }
            AppStart.Store(isLogin: "0");
            var login = (LoginEcommercePageModel)AppStart.Start("tablet").BindingContext;
            AppStart.Tap(login.LoginCommand);
            var form = AppStart.WaitFor<LoginForEmailPageModel>();
            form.usuario = "cliente@example.com";
            form.clave = "Cliente123";
            AppStart.Tap(form.LoginCommand);
            var main = AppStart.WaitFor<MainTabletPageModel>();
            Assert.NotNull(main);
            // The catalogue and the home section fill in off the test's thread, so the later
            // lookups wait for all three.
            Wait(() => main.listCategoryOne?.Count > 0 && main.ArbolCatalogo?.Count > 0 && main.CurrentPage.FindByName<StackLayout>("body").Children.Count > 0);
            return main;
        }

        /// <summary>
        /// Returns null until the product list has an items source.
        /// </summary>
        static Orden[] Shown(MainTabletPageModel main) => main.listViewProduct.FlowItemsSource?.Cast<Orden>().ToArray();

        static void Back(object main)
        {
            // Popping runs off the test's thread; the wait makes sure main is on top again before
            // the next tap.
            Task.Run(() => AppStart.App.MainPage.Navigation.PopAsync()).Wait();
            Wait(() => AppStart.Current.BindingContext == main);
        }

        [Fact]
        public void T1_TabletMainScreen()
        {
            using (var server = new ServerProcess())
            {
                var main = OpenMainScreen();
                Assert.True(main.IsMain);
                // Checking out with an empty cart gives the minimum-items message.
                AppStart.Tap(main.CheckOutCommand);
                Assert.Equal(main.MessageMinItemOrder, CloseMessage());

                // A view picked from the view menu: it is the one view shown.
                Action<string> show = view =>
                {
                    AppStart.Tap(main.ViewCommand);
                    CatalogueDetailTests.Pick(view);
                    // Main, MediumTitle, LargeTitle and Details line up with IsMain, IsMedium,
                    // IsLarge and IsDetail. Picking MediumTitle, for example, must leave only
                    // IsMedium true.
                    Wait(() => new[] { main.IsMain, main.IsMedium, main.IsLarge, main.IsDetail }.SequenceEqual(new[] { main.Main, main.MediumTitle, main.LargeTitle, main.Details }.Select(v => v == view)));
                };

                // The home section's "see all" of a department, then Main, Medium, Main and Details: every product listed, and its count.
                TapView(main.CurrentPage.FindByName<StackLayout>("body").Descendants().OfType<ButtonImageControl>().First(b => (int)b.EventCommandParameter == 2));
                Wait(() => main.IsMedium && Shown(main)?.Length > 0 && Shown(main).All(a => a.DepartamentoId == 2));
                foreach (var view in new[] { main.Main, main.MediumTitle, main.Main, main.Details })
                    show(view);
                // After Details, the list shows every product of listCategoryOne, and quantityItem
                // gives the same count.
                Assert.Equal(main.listCategoryOne.Count, Shown(main).Length);
                Assert.Equal(Shown(main).Length, main.quantityItem);
                show(main.Main);

                // Pull to refresh, then the catalogue: the server's products with their prices.
                var before = main.listCategoryOne;
                AppStart.Tap(main.RefreshCommand, "0");
                // A new list instance shows the refresh has ended, along with IsRefresh off and
                // status 0.
                Wait(() => main.listCategoryOne != before && !main.IsRefresh && main.status == 0);
                var rice = main.listCategoryOne.Single(a => a.itemId == 101);
                // The server prices the product with itemId 101 at 1100.
                Assert.Equal(1100m, rice.precio);

                Task.Run(() => main.SearchText = rice.name).Wait();
                // Searching by its name narrows the list to fewer than all products, the rice
                // among them.
                Wait(() => main.IsMedium && Shown(main).Contains(rice) && Shown(main).Length < main.listCategoryOne.Count);

                AppStart.Tap(main.SearchDepartment, 2);
                Wait(() => Shown(main).All(a => a.DepartamentoId == 2) && main.quantityItem == Shown(main).Length);

                // The categories popup: "more" on a department lists its families; a family filters.
                AppStart.Tap(main.CategoryCommand);
                var categories = WaitForPopup<CategoriesViewTablet>();
                // The "more" button with ClassId "1" belongs to department 1. The StackLayout
                // three parents up gains entries after the tap, and the entry at index 1 is tapped
                // next.
                var more = categories.Descendants().OfType<ButtonImageControl>().First(b => b.ClassId == "1");
                TapView(more);
                var department = (StackLayout)more.Parent.Parent.Parent;
                Wait(() => department.Children.Count > 1);
                TapView(department.Children[1]);
                // The family filter keeps department 1 and sets genCategory to "Family".
                Wait(() => Shown(main).Length > 0 && Shown(main).All(a => a.DepartamentoId == 1) && main.genCategory == "Family");

                show(main.LargeTitle);
                AppStart.Tap(main.OrderListCommand);
                CatalogueDetailTests.Pick(main.HIGHER_PRICE);
                // Ordered by HIGHER_PRICE, the first product shown has the highest price.
                Wait(() => Shown(main)[0].precio == Shown(main).Max(a => a.precio));

                // Specials of the family: the list and its count.
                AppStart.Tap(main.CategoryCommand);
                Task.Run(() => WaitForPopup<CategoriesViewTablet>().FindByName<Button>("btnSpecials").SendClicked()).Wait();
                // Specials keep the family filter, so only products with bulletPoint in department
                // 1 are shown.
                Wait(() => main.filterSpecial && Shown(main).Length > 0 && Shown(main).All(a => a.bulletPoint && a.DepartamentoId == 1));
                Assert.Equal(Shown(main).Length, main.quantityItem);
                AppStart.Tap(main.InfoPromotionCommand, Shown(main)[0]);
                Assert.NotNull(AppStart.WaitFor<InfoProductPageModel>());
                Back(main);

                AppStart.Tap(main.FavoriteCommand, rice);
                // Adding to favourites gives a message and a local WishList row. Once synced off
                // the test's thread, the item also appears in the server's wishList table.
                Assert.Equal(main.AddItemInWishList, CloseMessage());
                using (var db = AppStart.Database())
                    Assert.NotNull(db.Get<WishList>(a => a.itemId == 101));
                Wait(() => new WebClient().DownloadString(server.Url + "_stub/tables/wishList").Contains("\"itemId\":101"));
                AppStart.Tap(main.wishlistCommand);
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Ecommerce.WishListPageModel>());
                Back(main);

                AppStart.Tap(main.PlusCommand, rice);
                // One Plus on the rice makes the balance 1100 and marks the order pending.
                Wait(() => main.balance == 1100m && main.isPending);
                AppStart.Tap(main.ShoopingCarCommand);
                // Opening the cart asks a question; Yes opens the shopping car page.
                Answer(true);
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Order.ShoppingCarPageModel>());
                Back(main);
                AppStart.Tap(main.ProfileCommand);
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Setting.ProfilePageModel>());
                Back(main);

                AppStart.Tap(main.ImagenCommand, rice);
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Products.ProductDetailPageModel>());
                Back(main);

                // Slide menu: settings, the profile picture, logout.
                AppStart.Tap(main.SlideMenuCommand);
                // codeOption 2 of the slide menu opens the settings.
                Task.Run(() => main.OptionMenuSelected = new OptionMenu { codeOption = 2 }).Wait();
                Assert.NotNull(AppStart.WaitFor<SettingPageModel>());
                Back(main);

                var picture = Path.Combine(AppStart.DataFolder, "profile.jpg");
                File.WriteAllBytes(picture, new byte[] { 1, 2, 3 });
                // Queues the picture with CrossMedia before ChangeImageCommand. The wait then
                // compares the contact's stored image with the value expected for the three bytes
                // written.
                Plugin.Media.CrossMedia.QueuePicture(picture);
                AppStart.Tap(main.ChangeImageCommand);
                using (var db = AppStart.Database())
                    Wait(() => db.Get<clienteModel>(a => a.contactId == main.userConnected.contactId).image == "AQID");

                AppStart.Tap(main.CloseSessionCommand);
                // Yes to the logout question returns to the login screen with the flag "0".
                Answer(true);
                Assert.NotNull(AppStart.WaitFor<LoginEcommercePageModel>());
                Assert.Equal("0", Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("isLogin"));
            }
        }

        /// <summary>A tap on an entry: it gets the focus.</summary>
        internal static void Focus(Entry entry)
        {
            // Setting IsFocused through its property key marks the entry focused, as a tap would,
            // off the test's thread.
            Task.Run(() => entry.SetValue(VisualElement.IsFocusedPropertyKey, true)).Wait();
        }

        [Fact]
        public void T2_TabletCheckoutWithDeliveryToAPickedAddress()
        {
            using (new ServerProcess())
            {
                var main = OpenMainScreen();
                // The user's addresses, downloaded by the e-mail login: the slide menu's favourite addresses.
                AppStart.WaitAddresses();
                Task.Run(() => main.OptionMenuSelected = new OptionMenu { codeOption = 4 }).Wait();
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Ecommerce.FavoriteDirectionsPageModel>());
                Back(main);

                var rice = main.listCategoryOne.Single(a => a.itemId == 101);
                AppStart.Tap(main.PlusCommand, rice);
                AppStart.Tap(main.PlusCommand, rice);
                AppStart.Tap(main.CheckOutCommand);
                // WaitCheckout and Get come from OrderTests and read the checkout's values by
                // name.
                var checkout = OrderTests.WaitCheckout("CheckoutCatalogoPageModel");
                var page = AppStart.Current;
                Assert.Equal("cliente@example.com", OrderTests.Get<string>(checkout, "emailCustomer"));
                // Two units at 1100 each give 2200.
                Assert.Equal(2200m, OrderTests.Get<decimal>(checkout, "totalAmount"));

                // Delivery: the address entry opens the user's addresses; the one picked adds its area's tariff.
                checkout.GetType().GetProperty("IsDelivery").SetValue(checkout, true);
                Focus(page.FindByName<Entry>("AddressDelivery"));
                var addresses = AppStart.WaitFor<Renmetor.PageModels.Ecommerce.ListAddressPageModel>();
                // Tapping the first row of ListAddress picks that address, and the message that
                // follows names its 1500 tariff.
                Task.Run(() => addresses.CurrentPage.FindByName<ListView>("ListAddress").NotifyRowTapped(0)).Wait();
                Assert.Contains("1500", CloseMessage());
                Assert.Same(page, AppStart.Current);
                Assert.Equal(1500m, OrderTests.Get<decimal>(checkout, "tariffAmount"));
                // The total is 2200 for the products plus the 1500 tariff, which gives 3700.
                Assert.Equal(3700m, OrderTests.Get<decimal>(checkout, "totalAmount"));

                AppStart.Tap(OrderTests.Get<System.Windows.Input.ICommand>(checkout, "ProcessOrderCommand"));
                // Processing the order opens the payment type selection.
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Payments.SelectPaymentTypePageModel>());
            }
        }
    }
}
