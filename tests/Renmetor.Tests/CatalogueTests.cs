/*
 * Checks the main screen after a login, with a fresh ServerProcess for each fact in the shared
 * "App" collection: the catalogue downloaded at login, its refresh from the local tables, the
 * slide menu's options, the header icons, text search and the cart bar's checkout. It also holds
 * Back and Choose, which CatalogueDetailTests uses through using static. Actions go through
 * AppStart.Tap or Task.Run so that app handlers run off the test's context. Results are polled
 * with Until, or read with CloseMessage when a message is expected.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Renmetor.Modelo;
using Renmetor.ModelView;
using Renmetor.PageModels;
using Renmetor.Pages.ContentViews.PopupView;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels.Ecommerce;
using Xunit;

using static Renmetor.Tests.Popups;

namespace Renmetor.Tests
{
    // C1-C5, C11: the main screen after the e-mail login, against the replacement server.
    [Collection("App")]
    public class CatalogueTests
    {

        [Fact]
        public void C1_MainScreenShowsTheCatalogueDownloadedAtLogin()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();

                // The server's products of its two departments, with the price list's prices.
                Assert.Equal(new[] { 1, 2 }, main.listCategoryOne.Select(a => a.DepartamentoId).Distinct().OrderBy(a => a).ToArray());
                Assert.Equal(1100m, main.listCategoryOne.Single(a => a.itemId == 101).precio);
                // Stock as the server tells it: item 202 has none.
                Assert.True(main.listCategoryOne.Single(a => a.itemId == 101).inStocklb);
                Assert.True(main.listCategoryOne.Single(a => a.itemId == 202).outStocklb);
                Assert.Equal(new[] { 1, 2 }, main.ArbolCatalogo.Select(a => a.genDepartamentoId).Distinct().OrderBy(a => a).ToArray());
                Assert.Same(main, AppStart.Current.BindingContext);
                Assert.True(main.IsMain);
                Assert.False(main.IsError);
                Assert.Equal(0, main.shoppingCarItem);
                Assert.Equal(0m, main.balance);
                using (var db = AppStart.Database())
                {
                    // The local tables for tenant 127 hold one ordenModel row per product shown,
                    // besides catalogue and price-list rows.
                    Assert.Equal(main.listCategoryOne.Count, db.GetList<ordenModel>(a => a.tenantId == 127).Count);
                    Assert.NotEmpty(db.GetList<vw_Catalogo>(a => a.tenantId == 127));
                    Assert.NotEmpty(db.GetList<vw_PriceList>(a => a.tenantId == 127));
                }
            }
        }

        [Fact]
        public void C1_SocialLoginDownloadsTheCatalogueToo()
        {
            using (new ServerProcess())
            {
                // ordenModel rows are deleted first, so the five products shown later can come
                // only from this login's download.
                using (var db = AppStart.Database())
                    db.connection.DeleteAll<ordenModel>();
                // With isLogin removed, the start shows the welcome page, and its ContinueCommand
                // leads to the login.
                AppStart.Store(isLogin: null);
                AppStart.Tap(((Renmetor.PageModels.Wizard.WelcomeEcommercePageModel)AppStart.Start().BindingContext).ContinueCommand);
                var login = AppStart.WaitFor<Renmetor.PageModels.Login.LoginEcommercePageModel>();
                AppStart.Tap(login.LoginActionCommand, "gmail");
                // The gmail action pushes a second login page model, told apart from the first by
                // reference.
                Wait(() => AppStart.Current.BindingContext is Renmetor.PageModels.Login.LoginEcommercePageModel other && other != login);
                var account = new Xamarin.Auth.Account("social@example.com", new System.Collections.Generic.Dictionary<string, string>
                {
                    ["id"] = "google-1004", ["email"] = "social@example.com", ["first_name"] = "Sofía", ["last_name"] = "Vargas", ["name"] = "Sofía Vargas"
                });
                // CompleteSignIn is polled until it returns true, then the account completes the
                // sign-in.
                Wait(() => Task.Run(() => Xamarin.Auth.Authenticator.CompleteSignIn(account)).Result);

                var main = AppStart.WaitFor<MainEcommercePageModel>();
                Wait(() => main.listCategoryOne?.Count == 5 && main.IsMain);
            }
        }

        [Fact]
        public void C2_RefreshReloadsTheCatalogueFromTheLocalTables()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                var count = main.listCategoryOne.Count;
                using (var db = AppStart.Database())
                {
                    // The name is changed only in the local ordenModel table; the server's copy
                    // stays as it was.
                    var product = db.Get<ordenModel>(a => a.itemId == 101);
                    product.name = "Arroz refrescado";
                    db.Update(product);
                }

                var before = main.listCategoryOne;
                AppStart.Tap(main.RefreshCommand, "1");
                // Refresh "1" has to build a new listCategoryOne (a reference check) of the same
                // size that carries the local name.
                Assert.True(Until(() => main.listCategoryOne != before && main.status == 0));
                Assert.Equal(count, main.listCategoryOne.Count);
                Assert.Equal("Arroz refrescado", main.listCategoryOne.Single(a => a.itemId == 101).name);

                before = main.listCategoryOne;
                // Refresh "0" is awaited by a new list and IsRefresh turning false.
                AppStart.Tap(main.RefreshCommand, "0");
                Assert.True(Until(() => main.listCategoryOne != before && !main.IsRefresh));
                Assert.Equal(count, main.listCategoryOne.Count);
            }
        }



        /// <summary>Back from a screen the main screen opened (the system's back).</summary>
        internal static void Back(MainEcommercePageModel main)
        {
            var navigation = AppStart.App.MainPage.Navigation;
            // Any open modal page is popped first, otherwise the top pushed page; Until must then
            // see the main page model on top.
            if (navigation.ModalStack.Count > 0)
                Task.Run(() => navigation.PopModalAsync()).Wait();
            else
                Task.Run(() => navigation.PopAsync()).Wait();
            Assert.True(Until(() => AppStart.Current.BindingContext == main));
        }

        internal static void Choose(MainEcommercePageModel main, int codeOption)
        {
            // Opens the slide menu, asserts it is open and sets the option as a menu tap does.
            // Codes used: 1 main view, 2 SettingPageModel, 3 ListaSucursalesPageModel, 4
            // addresses, 5 about, 6 profile, 7 wish list, 8 order history.
            AppStart.Tap(main.SlideMenuCommand);
            Assert.True(main.menu);
            Task.Run(() => main.OptionMenuSelected = new OptionMenu { codeOption = codeOption }).Wait();
        }

        [Fact]
        public void C3_SlideMenuOptionsOpenTheirScreens()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();

                Choose(main, 2);
                Assert.NotNull(AppStart.WaitFor<SettingPageModel>());
                Back(main);
                // Back from the settings leaves the slide menu closed.
                Assert.False(main.menu);

                Choose(main, 3);
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Sucursales.ListaSucursalesPageModel>());
                Back(main);

                Choose(main, 5);
                Assert.True(Until(() => AppStart.Current.BindingContext?.GetType().Name == "AboutPageModel"));
                Back(main);

                // Nothing in the wish list nor in the order history yet: the messages.
                Choose(main, 7);
                Assert.Equal(main.ValidateWishlist, CloseMessage());
                Choose(main, 8);
                Assert.Equal(main.WithOutHistoryOrderMessage, CloseMessage());
            }
        }

        [Fact]
        public void C4_HeaderIcons()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();

                AppStart.Tap(main.wishlistCommand);
                Assert.Equal(main.ValidateWishlist, CloseMessage());

                AppStart.Tap(main.ProfileCommand);
                Assert.NotNull(AppStart.WaitFor<Renmetor.PageModels.Setting.ProfilePageModel>());
                Back(main);
            }
        }

        [Fact]
        public void C5_SearchProductsByText()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();
                var product = main.listCategoryOne.Single(a => a.itemId == 101);

                // Typed in the main screen's entry: the medium view opens with the search.
                Task.Run(() => main.SearchMainText = product.name).Wait();
                // The search must contain the product and bring quantityItem below the catalogue's
                // count.
                Assert.True(Until(() => main.IsMedium && main.listViewProduct?.ItemsSource is System.Collections.IEnumerable found
                    && found.Cast<object>().Contains(product) && main.quantityItem < main.listCategoryOne.Count));
                // The product's row, as the list builds it, shows its name.
                var row = (ViewCell)main.listViewProduct.ItemTemplate.CreateContent();
                row.BindingContext = product;
                Assert.Contains(row.View.Descendants().OfType<Label>(), l => l.Text == product.name);

                // Clearing SearchText brings quantityItem back to the whole catalogue, and no
                // popup is left open.
                Task.Run(() => main.SearchText = "").Wait();
                Assert.True(Until(() => main.quantityItem == main.listCategoryOne.Count));
                Assert.Empty(PopupNavigation.Instance.PopupStack);
            }
        }

        [Fact]
        public void C11_CheckoutFromTheCartBar()
        {
            using (new ServerProcess())
            {
                var main = AppStart.OpenMainScreen();

                AppStart.Tap(main.CheckOutCommand);
                // An empty cart stops checkout at MessageMinItemOrder.
                Assert.Equal(main.MessageMinItemOrder, CloseMessage());

                AppStart.Tap(main.PlusCommand, main.listCategoryOne.Single(a => a.itemId == 101));
                // One unit of item 101 makes the balance positive, and checkout then opens,
                // matched by the page model's type name.
                Assert.True(Until(() => main.balance > 0));
                AppStart.Tap(main.CheckOutCommand);
                Assert.True(Until(() => AppStart.Current.BindingContext?.GetType().Name == "CheckOutEcommercePageModel"));
            }
        }
    }
}
