/*
 * Drives the shop's main screen through taps and property sets, as xunit facts in the shared "App"
 * collection, each against a fresh ServerProcess that is disposed at the fact's end. Each fact
 * logs the seeded user in through AppStart.OpenMainScreen. It then acts through AppStart.Tap, or
 * through assignments wrapped in Task.Run so handlers run off the test's context, and it waits for
 * the app's answer with Popups.Wait or CloseMessage instead of asserting at once. The helpers here
 * read the ids the product list shows, pick entries of the option popup and pop back to the main
 * screen; Back and Choose come from CatalogueTests. Checks read the local database through
 * AppStart.Database and the server's tables through server.Rows.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Renmetor.Controls;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Products;
using Renmetor.Pages.ContentViews.PopupView;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

using static Renmetor.Tests.CatalogueTests;
using static Renmetor.Tests.Popups;

namespace Renmetor.Tests
{
    // C3 (main, addresses, profile, picture), C4 (notifications, cart), C6-C10, C11 (stock, minimum amount).
    [Collection("App")]
    public class CatalogueDetailTests
    {
        /// <summary>Back (the system's back) until the main screen is on top.</summary>
        static void BackTo(MainEcommercePageModel main)
        {
            // Pops one pushed page per pass, each pop run off the test's context and awaited. The
            // loop compares page models by reference, so it stops only on the exact main page
            // model passed in. Unlike CatalogueTests.Back, it never pops a modal page.
            while (AppStart.Current.BindingContext != main)
                Task.Run(() => AppStart.App.MainPage.Navigation.PopAsync()).Wait();
        }

        /// <summary>
        /// Reads the item ids in the order the list view holds them now. The source is cast item by
        /// item to Orden, whether it is listCategoryOne or a filtered list. Callers sort the ids
        /// when only the set matters, and compare them in order for the sort checks.
        /// </summary>
        static int[] Shown(MainEcommercePageModel main) =>
            ((IEnumerable)main.listViewProduct.ItemsSource).Cast<Orden>().Select(a => a.itemId).ToArray();

        /// <summary>
        /// Single throws if the id is missing from listCategoryOne or appears twice, so a catalogue
        /// other than the seeded one fails at the lookup.
        /// </summary>
        static Orden Product(MainEcommercePageModel main, int itemId) => main.listCategoryOne.Single(a => a.itemId == itemId);

        /// <summary>Picks an option of the app's option popup (view, sort).</summary>
        internal static void Pick(string text)
        {
            // Waits for the option popup, taps the option row and then waits for that same popup
            // to leave the stack, so the next step sees the choice applied.
            var popup = WaitForPopup<MenuOptionPoupView>();
            // Option rows are found by a ClassId equal to the shown text, such as
            // main.HIGHER_PRICE; First throws when no row carries that text.
            TapView(popup.Descendants().OfType<StackLayout>().First(s => s.ClassId == text));
            // The wait is for this popup instance to go, not for an empty stack, so a message
            // popup opened by the choice can stay.
            Wait(() => !PopupNavigation.Instance.PopupStack.Contains(popup));
        }

        [Fact]
        public void C3_MainAddressesProfileOptions_AndProfilePicture()
        {
            using (var server = new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();

                // Typing in the main entry switches to the medium view. Option 1 of the slide menu
                // then brings back the main view, with the whole listCategoryOne as the list's
                // source.
                Task.Run(() => main.SearchMainText = "Arroz").Wait();
                Wait(() => main.IsMedium);
                Choose(main, 1);
                Wait(() => main.IsMain && !main.IsMedium && main.listViewProduct.ItemsSource == main.listCategoryOne);

                // The login downloaded the user's addresses: the menu lists them; none on the phone gives the message.
                AppStart.WaitAddresses();
                Choose(main, 4);
                Assert.NotNull(AppStart.WaitFor<FavoriteDirectionsPageModel>());
                // Rows reads the address list's lines; the one seeded address is expected.
                Assert.Equal(new[] { "Casa Del parque central 200 m norte" }, ListsTests.Rows(AppStart.Current.FindByName<ListView>("AddressLineList")));
                Back(main);
                // ForgetAddresses deletes only after the download has written its rows. With none
                // left, option 4 shows VALIDATE_CHECK_ADDRESS instead of the list, and the slide
                // menu stays open.
                AppStart.ForgetAddresses();
                Choose(main, 4);
                Assert.Equal(main.VALIDATE_CHECK_ADDRESS, CloseMessage());
                Assert.True(main.menu);

                // Option 6 is set straight on OptionMenuSelected while the menu is still open
                // after the message, without tapping SlideMenuCommand again.
                Task.Run(() => main.OptionMenuSelected = new OptionMenu { codeOption = 6 }).Wait();
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Setting.ProfilePageModel>());
                Back(main);

                // The gallery gives a picture: the account's image, here and on the server.
                var picture = Path.Combine(AppStart.DataFolder, "picture.jpg");
                // The picture file and the page answer "Galeria" are queued before the tap, so the
                // source question that ChangeImageCommand asks is answered with the gallery, and
                // the gallery hands back this file.
                File.WriteAllBytes(picture, new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 });
                Plugin.Media.CrossMedia.QueuePicture(picture);
                Stubs.Platform.FormsStandIn.PageAnswers.Enqueue("Galeria");
                AppStart.Tap(main.ChangeImageCommand);
                // The expected image is the base64 of the file's bytes. Both the local
                // clienteModel and the server's accounts table are polled until they hold exactly
                // that string.
                var image = Convert.ToBase64String(File.ReadAllBytes(picture));
                using (var db = AppStart.Database())
                    Wait(() => db.GetList<clienteModel>(a => a.image == image).Count == 1);
                Wait(() => server.Rows("accounts").Any(a => (string)a["image"] == image));
            }
        }

        [Fact]
        public void C4_NotificationsAndCartIcons()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();

                // With no notification stored, the push icon shows only VALIDATE_PUSH. After a row
                // is inserted, the same tap opens the notifications list.
                AppStart.Tap(main.PushCommand);
                Assert.Equal(main.VALIDATE_PUSH, CloseMessage());
                // tenantId 127 is the tenant the catalogue rows carry in CatalogueTests' C1 check.
                var push = new PushNotifications { Title = "Oferta", Mesaje = "Hoy", tenantId = 127, userLoginId = 2 };
                using (var db = AppStart.Database())
                    db.Insert(push);
                AppStart.Tap(main.PushCommand);
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Setting.ListPushNotificationsPageModel>());
                Back(main);
                // The row is removed again, so the later steps here see no notification.
                using (var db = AppStart.Database())
                    db.Delete(push);

                // An empty cart gives the message; with a product, the question, then the cart.
                AppStart.Tap(main.ShoopingCarCommand);
                Assert.Equal(main.MessageValidateItemsShopping, CloseMessage());
                // One PlusCommand on item 101 fills the cart. The cart tap then asks
                // question_shoppincar_confirm_message, and Answer(true) accepts it. The cart opens
                // with one ShoppingCar row for item 101 with cantidad 1.
                AppStart.Tap(main.PlusCommand, Product(main, 101));
                AppStart.Tap(main.ShoopingCarCommand);
                Assert.NotEmpty(main.question_shoppincar_confirm_message);
                Assert.Equal(main.question_shoppincar_confirm_message, WaitForPopup<MessageBoxQuestion>().FindByName<Label>("body_message").Text);
                Answer(true);
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Order.ShoppingCarPageModel>());
                using (var db = AppStart.Database())
                    Assert.Single(db.GetList<ShoppingCar>(a => a.itemId == 101 && a.cantidad == 1));
            }
        }

        [Fact]
        public void C6_BrowseByDepartmentFamilyLine_AndSpecials()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();

                // Department "+" lists its families, a family "+" its lines, a line its products.
                AppStart.Tap(main.CategoryCommand);
                var tree = WaitForPopup<CategoriesViewTablet>();
                // The first "+" button (ClassId "1") opens a department, which lists ACEITES and
                // GRANOS. The assert keeps only those two labels and sorts them, so other labels
                // and the display order do not matter.
                TapView(tree.Descendants().OfType<ButtonImageControl>().First(b => b.ClassId == "1"));
                Assert.Equal(new[] { "ACEITES", "GRANOS" }, tree.Descendants().OfType<Label>().Select(l => l.Text)
                    .Where(t => t == "GRANOS" || t == "ACEITES").OrderBy(t => t).ToArray());
                // Last relies on the newly opened level coming after the others in the tree's
                // descendant order. The third tap, on a line, closes the tree and shows items 101
                // and 102 in the medium view.
                TapView(tree.Descendants().OfType<ButtonImageControl>().Last(b => b.ClassId == "1"));
                Assert.Contains(tree.Descendants().OfType<Label>(), l => l.Text == "ARROZ Y FRIJOLES");
                TapView(tree.Descendants().OfType<ButtonImageControl>().Last(b => b.ClassId == "1"));
                Wait(() => main.IsMedium && !PopupNavigation.Instance.PopupStack.Contains(tree));
                Assert.Equal(new[] { 101, 102 }, Shown(main).OrderBy(a => a).ToArray());

                // A department's row: its products; no specials there gives the message.
                AppStart.Tap(main.CategoryCommand);
                tree = WaitForPopup<CategoriesViewTablet>();
                // Three Parent steps go from the BEBIDAS label up to its tappable row. A change in
                // the row's layout depth breaks the cast or taps the wrong view.
                TapView((View)tree.Descendants().OfType<Label>().First(l => l.Text == "BEBIDAS").Parent.Parent.Parent);
                Wait(() => !PopupNavigation.Instance.PopupStack.Contains(tree));
                Assert.Equal(new[] { 201, 202 }, Shown(main).OrderBy(a => a).ToArray());
                AppStart.Tap(main.CategoryCommand);
                tree = WaitForPopup<CategoriesViewTablet>();
                // SendClicked runs btnSpecials' Clicked off the test's context. With BEBIDAS still
                // chosen, nothing there is on promotion: MessageSearchWithOutItems shows, and the
                // same tree is then used to choose all departments.
                Task.Run(() => tree.FindByName<Button>("btnSpecials").SendClicked()).Wait();
                Assert.Equal(main.MessageSearchWithOutItems, CloseMessage());

                // All departments, specials: the products on promotion.
                TapView((View)tree.Descendants().OfType<Label>().First(l => l.Text == main.allcategories.ToUpper()).Parent);
                AppStart.Tap(main.CategoryCommand);
                tree = WaitForPopup<CategoriesViewTablet>();
                Task.Run(() => tree.FindByName<Button>("btnSpecials").SendClicked()).Wait();
                Wait(() => !PopupNavigation.Instance.PopupStack.Contains(tree));
                // Over all departments, specials leave only items 102 and 203.
                Assert.Equal(new[] { 102, 203 }, Shown(main).OrderBy(a => a).ToArray());
            }
        }

        [Fact]
        public void C7_ChangeViewAndSort()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();

                // The one view shown; a view picked from the view menu becomes it.
                Func<string> shown = () => new[] { main.IsLarge, main.IsDetail, main.IsMedium, main.IsMain }.Count(a => a) != 1 ? null
                    : main.IsLarge ? main.LargeTitle : main.IsDetail ? main.Details : main.IsMedium ? main.MediumTitle : main.Main;
                Action<string> show = view =>
                {
                    // show opens the view menu, picks the title and waits until that view alone is
                    // active.
                    AppStart.Tap(main.ViewCommand);
                    Pick(view);
                    Wait(() => shown() == view);
                };
                foreach (var view in new[] { main.LargeTitle, main.Details, main.MediumTitle })
                    show(view);

                AppStart.Tap(main.OrderListCommand);
                Pick(main.HIGHER_PRICE);
                // The expected orders come from listCategoryOne itself: descending precio, then
                // ascending name. LINQ's OrderBy keeps equal keys in source order, so with ties
                // the app's sort must keep that order too for SequenceEqual to pass.
                var prices = main.listCategoryOne.OrderByDescending(a => a.precio).Select(a => a.itemId).ToArray();
                Wait(() => Shown(main).SequenceEqual(prices));
                AppStart.Tap(main.OrderListCommand);
                Pick(main.Name_Order);
                var names = main.listCategoryOne.OrderBy(a => a.name).Select(a => a.itemId).ToArray();
                Wait(() => Shown(main).SequenceEqual(names));

                show(main.Main);

                // A department in Large and Medium, then Main, then Large: all products again, no message.
                AppStart.Tap(main.CategoryCommand);
                var tree = WaitForPopup<CategoriesViewTablet>();
                TapView((View)tree.Descendants().OfType<Label>().First(l => l.Text == "BEBIDAS").Parent.Parent.Parent);
                // BEBIDAS narrows the list to its two items in the medium view before the views
                // are switched.
                Wait(() => Shown(main).Length == 2 && main.IsMedium);
                foreach (var view in new[] { main.LargeTitle, main.MediumTitle, main.Main, main.LargeTitle })
                    show(view);
                // quantityItem has to equal the shown count, and the empty popup stack proves that
                // no message appeared during the switches.
                Assert.Equal(main.listCategoryOne.Count, Shown(main).Length);
                Assert.Equal(Shown(main).Length, main.quantityItem);
                Assert.Empty(PopupNavigation.Instance.PopupStack);
            }
        }

        [Fact]
        public void C8_FavouriteAndQuantityOfAProduct()
        {
            using (var server = new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                var rice = Product(main, 101);

                // The first favourite tap adds: AddItemInWishList shows, isWishList is set on the
                // same Orden, and the server gets an active wishList row. The second tap removes
                // the product again.
                AppStart.Tap(main.FavoriteCommand, rice);
                Assert.Equal(main.AddItemInWishList, CloseMessage());
                Assert.True(rice.isWishList);
                Wait(() => server.Rows("wishList").Any(w => (int)w["itemId"] == 101 && (bool)w["active"]));
                AppStart.Tap(main.wishlistCommand);
                Assert.NotNull(AppStart.WaitFor<WishListPageModel>());
                Back(main);
                AppStart.Tap(main.FavoriteCommand, rice);
                Assert.Equal(main.RemoveItemInWishList, CloseMessage());
                // All is also true on an empty wishList table, so this holds whether the server
                // deactivates the row or deletes it.
                Wait(() => server.Rows("wishList").All(w => !(bool)w["active"]));
                using (var db = AppStart.Database())
                    Assert.Empty(db.GetList<WishList>(a => a.itemId == 101));

                // The beans have a 10% promotion.
                var beans = Product(main, 102);
                // Plus, Plus, Minus leaves cantidad at 1. Setting cantidad to 3 and tapping
                // CompletedCommand takes the typed amount, so balance reaches totalProm: 3 × 1450
                // × 0.9 = 3915, in one cart line.
                AppStart.Tap(main.PlusCommand, beans);
                AppStart.Tap(main.PlusCommand, beans);
                AppStart.Tap(main.MinusCommand, beans);
                Assert.Equal(1, beans.cantidad);
                beans.cantidad = 3;
                AppStart.Tap(main.CompletedCommand, beans);
                Wait(() => main.balance == beans.totalProm && main.shoppingCarItem == 1);
                Assert.Equal(3 * 1450m * 0.9m, main.balance);

                // The oil has a coupon: typed when asked, it takes 10% off.
                var oil = Product(main, 203);
                // The coupon code is queued as the dialog's answer before the tap that asks for
                // it. The balance then adds 24000 × 0.9 = 21600 to 3915, giving 25515.
                Acr.UserDialogs.UserDialogs.Answers.Enqueue("ACE10");
                AppStart.Tap(main.PlusCommand, oil);
                Wait(() => oil.cupon_active && main.balance == 3 * 1450m * 0.9m + 24000m * 0.9m);
            }
        }

        [Fact]
        public void C9_ProductDetail_UnitChoiceAndCheckout()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();

                // Oil is sold by the case of 12: the unit gives the price of one.
                AppStart.Tap(main.ImagenCommand, Product(main, 203));
                var detail = AppStart.WaitFor<ProductDetailPageModel>();
                // The detail loads asynchronously, so the name and the unit setting are awaited
                // before the price is read. The case price is 24000; picking UNIT in pickerUnit
                // makes it 24000 / 12 = 2000.
                Wait(() => detail.nameProduct == "Aceite vegetal caja 12 x 1 L" && detail.isVisibleUMConfig);
                Assert.Equal(24000m, detail.priceList);
                var picker = AppStart.Current.FindByName<PickerRender>("pickerUnit");
                // SelectedItem is set off the test's context, as a user's pick would be.
                Task.Run(() => picker.SelectedItem = detail.ListUM.Single(u => u.Name == detail.UNIT)).Wait();
                Wait(() => detail.priceList == 2000m);
                using (var db = AppStart.Database())
                    Assert.NotNull(db.Get<TamanoDeVentaPorItem>(a => a.itemId == 203));
                // With nothing chosen yet, checkout stops at MessageMinItemOrder.
                AppStart.Tap(detail.CheckOutCommand);
                Assert.Equal(detail.MessageMinItemOrder, CloseMessage());

                // Six units chosen, then the case again: the Sub Total follows the unit.
                for (int i = 0; i < 6; i++)
                    AppStart.Tap(detail.PlusCommand);
                // Six taps at 2000 give 12000. Switching back to CASE reprices the same six units:
                // 6 × 24000 = 144000. Checkout then opens, and BackTo pops it and the detail.
                Wait(() => detail.balance == 6 * 2000m);
                Task.Run(() => picker.SelectedItem = detail.ListUM.Single(u => u.Name == detail.CASE)).Wait();
                Wait(() => detail.priceList == 24000m && detail.balance == 6 * 24000m);
                AppStart.Tap(detail.CheckOutCommand);
                Wait(() => AppStart.Current.BindingContext?.GetType().Name == "CheckOutEcommercePageModel");
                BackTo(main);

                // A quantity typed for a product not chosen yet: the Sub Total and the checkout count it.
                var drink = Product(main, 201);
                AppStart.Tap(main.ImagenCommand, drink);
                detail = AppStart.WaitFor<ProductDetailPageModel>();
                Wait(() => detail.nameProduct == drink.name);
                // The detail holds exactly one CustomEntry. Focusing it, setting "3" and clearing
                // IsFocused through the property key mimics typing and then leaving the entry.
                var quantity = AppStart.Current.Descendants().OfType<CustomEntry>().Single();
                TabletTests.Focus(quantity);
                Task.Run(() => { quantity.Text = "3"; quantity.SetValue(VisualElement.IsFocusedPropertyKey, false); }).Wait();
                // The earlier six cases stay in the Sub Total: 144000 + 3 × drink.precio.
                Wait(() => detail.balance == 6 * 24000m + 3 * drink.precio);
                AppStart.Tap(detail.CheckOutCommand);
                // The checkout's totalAmount, read through OrderTests, must equal the same sum.
                Assert.Equal(6 * 24000m + 3 * drink.precio, OrderTests.Get<decimal>(OrderTests.WaitCheckout(), "totalAmount"));
                BackTo(main);

                // From the wish list (it hands the product alone).
                AppStart.Tap(main.FavoriteCommand, Product(main, 201));
                CloseMessage();
                AppStart.Tap(main.wishlistCommand);
                AppStart.Tap(AppStart.WaitFor<WishListPageModel>().ImagenCommand, Product(main, 201));
                detail = AppStart.WaitFor<ProductDetailPageModel>();
                Wait(() => detail.nameProduct == Product(main, 201).name);
            }
        }

        [Fact]
        public void C10_PromotionInfoAndFullScreenImages()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();

                // Item 102's promotion fields are read once its name has arrived. ExitCommand must
                // return to the same main page model.
                AppStart.Tap(main.InfoPromotionCommand, Product(main, 102));
                var info = AppStart.WaitFor<Renmetor.PageModels.InfoProductPageModel>();
                Wait(() => info.name_promotion == "10% en frijoles");
                Assert.Equal("P10", info.code_promotion);
                Assert.Equal("10% de descuento en frijoles negros", info.description);
                AppStart.Tap(info.ExitCommand);
                Wait(() => AppStart.Current.BindingContext == main);

                AppStart.Tap(main.FullScreenCommand, Product(main, 101));
                var images = AppStart.WaitFor<FullScreenImagePageModel>();
                // Item 101 has one carousel image; ChangePositionCommand is tapped with it before
                // leaving.
                Wait(() => images.CarruselImage?.Count == 1);
                AppStart.Tap(images.ChangePositionCommand, images.CarruselImage[0]);
                AppStart.Tap(images.ExitCommand);
                Wait(() => AppStart.Current.BindingContext == main);
            }
        }

        [Fact]
        public void C11_StockAndMinimumAmountRules()
        {
            using (var server = new ServerProcess())
            {
                // The server setting SM104 is "1" for this login and is set to "0" before the
                // restart below.
                server.Config("SM104", "1");
                var main = AppStart.OpenMainScreen();

                // Water is out of stock.
                AppStart.Tap(main.PlusCommand, Product(main, 202));
                // Item 202, shown out of stock in CatalogueTests' C1, makes checkout show
                // MessageValidateInventoryOrder; Minus then takes it out of the cart.
                AppStart.Tap(main.CheckOutCommand);
                Assert.Equal(main.MessageValidateInventoryOrder, CloseMessage());
                AppStart.Tap(main.MinusCommand, Product(main, 202));

                // The account's minimum amount of an order, read at the start.
                server.Config("SM104", "0");
                using (var db = AppStart.Database())
                {
                    // The minimum of 5000 is written only into the local clienteModel of contact
                    // 2. isLogin "2" is stored and the app is started again, so the new start
                    // reads the changed row.
                    var customer = db.Get<clienteModel>(a => a.contactId == 2);
                    customer.montoMinimoEnOrden = 5000;
                    db.Update(customer);
                }
                AppStart.Store(isLogin: "2");
                AppStart.Start();
                main = AppStart.WaitFor<MainEcommercePageModel>();
                Wait(() => main.listCategoryOne?.Count > 0 && main.ArbolCatalogo != null && main.status == 0);
                AppStart.Tap(main.PlusCommand, Product(main, 101));
                AppStart.Tap(main.CheckOutCommand);
                // Only the start of the message is compared with MessageValidateMinPriceOrder.
                Assert.StartsWith(main.MessageValidateMinPriceOrder, CloseMessage());
            }
        }
    }
}
