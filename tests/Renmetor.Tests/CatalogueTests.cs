using System;
using System.Linq;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels.Ecommerce;
using Xunit;

namespace Renmetor.Tests
{
    // C1-C2: the main screen after the e-mail login, against the replacement server.
    [Collection("App")]
    public class CatalogueTests
    {
        /// <summary>Waits (20 s at most) until the condition holds.</summary>
        static bool Until(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                System.Threading.Thread.Sleep(100);
            return condition();
        }

        static MainEcommercePageModel OpenMainScreen()
        {
            AppStart.LogIn();
            var main = AppStart.WaitFor<MainEcommercePageModel>();
            Assert.NotNull(main);
            Assert.True(Until(() => main.listCategoryOne != null && main.listCategoryOne.Count > 0 && main.ArbolCatalogo != null && (main.IsMain || main.IsError)));
            return main;
        }

        [Fact]
        public void C1_MainScreenShowsTheCatalogueDownloadedAtLogin()
        {
            using (new ServerProcess())
            {
                var main = OpenMainScreen();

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
                    Assert.Equal(main.listCategoryOne.Count, db.GetList<ordenModel>(a => a.tenantId == 127).Count);
                    Assert.NotEmpty(db.GetList<vw_Catalogo>(a => a.tenantId == 127));
                    Assert.NotEmpty(db.GetList<vw_PriceList>(a => a.tenantId == 127));
                }
            }
        }

        [Fact]
        public void C2_RefreshReloadsTheCatalogueFromTheLocalTables()
        {
            using (new ServerProcess())
            {
                var main = OpenMainScreen();
                var count = main.listCategoryOne.Count;
                using (var db = AppStart.Database())
                {
                    var product = db.Get<ordenModel>(a => a.itemId == 101);
                    product.name = "Arroz refrescado";
                    db.Update(product);
                }

                var before = main.listCategoryOne;
                AppStart.Tap(main.RefreshCommand, "1");
                Assert.True(Until(() => main.listCategoryOne != before && main.status == 0));
                Assert.Equal(count, main.listCategoryOne.Count);
                Assert.Equal("Arroz refrescado", main.listCategoryOne.Single(a => a.itemId == 101).name);

                before = main.listCategoryOne;
                AppStart.Tap(main.RefreshCommand, "0");
                Assert.True(Until(() => main.listCategoryOne != before && !main.IsRefresh));
                Assert.Equal(count, main.listCategoryOne.Count);
            }
        }
    }
}
