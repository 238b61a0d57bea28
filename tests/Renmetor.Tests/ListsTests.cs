using System;
using System.Linq;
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
    // L1-L2: the user's lists from the main screen's slide menu, against the replacement server.
    [Collection("App")]
    public class ListsTests
    {
        [Fact]
        public void L1_WishListOpenedWhileEmpty_GivesItsMessage()
        {
            using (new ServerProcess())
            {
                var main = OpenMainScreen();
                main.OptionMenuSelected = new OptionMenu { codeOption = 7 };
                Assert.Equal(main.ValidateWishlist, CloseMessage());
                Assert.Same(main, AppStart.Current.BindingContext);
            }
        }

        [Fact]
        public void L1_WishList_FavouriteListedThenRemovedLocally()
        {
            using (new ServerProcess())
            {
                var main = OpenMainScreen();
                var product = main.listCategoryOne.Single(a => a.itemId == 101);
                AppStart.Tap(main.FavoriteCommand, product);
                Assert.Equal(main.AddItemInWishList, CloseMessage());
                Wait(() => main.status == 0);
                using (var db = AppStart.Database())
                    Assert.NotEmpty(db.GetList<Renmetor.Modelo.WishList>(a => a.itemId == 101));

                main.OptionMenuSelected = new OptionMenu { codeOption = 7 };
                var wish = AppStart.WaitFor<WishListPageModel>();
                Assert.NotNull(wish);
                Assert.Equal(1, wish.quantityItem);

                AppStart.Tap(wish.FavoriteCommand, product);
                Answer(true);
                Assert.Equal(wish.RemoveItemInWishList, CloseMessage());
                Wait(() => AppStart.Current.BindingContext == main);
                using (var db = AppStart.Database())
                    Assert.Empty(db.GetList<Renmetor.Modelo.WishList>(a => a.itemId == 101));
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

        static MainEcommercePageModel OpenMainScreen()
        {
            AppStart.LogIn();
            var main = AppStart.WaitFor<MainEcommercePageModel>();
            Assert.NotNull(main);
            Wait(() => main.listCategoryOne != null && main.listCategoryOne.Count > 0 && main.ArbolCatalogo != null && (main.IsMain || main.IsError) && main.status == 0);
            return main;
        }



    }
}
