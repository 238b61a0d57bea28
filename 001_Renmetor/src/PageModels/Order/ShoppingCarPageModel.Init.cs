/*
 * Sets up the shopping cart page. The constructor binds each command to a handler in the class's
 * other partial pieces. Init takes a CheckOut and copies its lines with a quantity above 0 into
 * listCategoryOne, which the totals, the filters and the sort then work on. Because that list
 * shares its Orden objects with orderInfo.ProductList, a quantity change on a cart line is also a
 * change to the order's product list. DeleteItem zeroes a line, clears its local rows and rebuilds
 * the list from ProductList.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Plugin.SecureStorage;
using Renmetor.Controls;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Pages.ContentViews.PopupView;
using Xamarin.Forms;

namespace Renmetor.PageModels.Order
{
    /// <summary>
    /// The cart's constructor, Init and the members its other pieces use (the piece that held them,
    /// ShoppingCarPageModel.OtherInit, belongs to another app and is left out of the build; its Init and its cart icon's command are taken here).
    /// </summary>
    public partial class ShoppingCarPageModel : BasePageModel
    {
        bool dyo;
        int SubCategoryIdSelected;

        // The cart's customer, as the pieces name it.
        clienteModel customer => Client;
        clienteModel customerModel => Client;

        public ShoppingCarPageModel()
        {
            ExitCommand = new Command(ExitShopping);
            ExitPhoneCommand = new Command(ExitShopping);
            CheckOutCommand = new Command(validContinueOrder);
            PlusCommand = new Command<Orden>(AlterItem);
            MinusCommand = new Command<Orden>(AlterDisminuir);
            CompletedCommand = new Command<Orden>(AletIncrementar);
            // Records the line's quantity when its entry gets focus, before the user types
            // anything.
            FocusCommand = new Command<Orden>(orden => cantidad_original = orden.cantidad);
            DeleteCommand = new Command<Orden>(RemoveItem);
            FavoriteCommand = new Command<Orden>(ProductSelected);
            ImagenCommand = new Command<Orden>(GoDetalleArticulo);
            FullScreenCommand = new Command<Orden>(showImageByItemId);
            InfoPromotionCommand = new Command<Orden>(InfoProduct);
            PushCommand = new Command(ShowPushNotifications);
            OrderListCommand = new Command(async () => await Order());
            CategoryCommand = new Command(showCategoriesOptions);
            SearchDepartment = new Command<int>(FillItemsSubCategory);
            FamiliaCommand = new Command<ButtonImageControl>(ExecuteFamiliasCommand);
            LineaCommand = new Command<ButtonImageControl>(CreateLineaButton);
            SubLineaCommand = new Command<ButtonImageControl>(ShowProducts);
            ChangeFilterStatusCommand = new Command<string>(ChangeFilterStatus);
            SearchCommand = new Command<string>(NewSearchResult);
            SlideMenuCommand = new Command(() => menu = !menu);
            ProfileCommand = new Command(ShowLayout);
            // The wish-list icon goes through the same menu path as option code 7.
            wishlistCommand = new Command(() => GetMenu(new OptionMenu { codeOption = 7 }));
            ShoopingCarCommand = new Command(() =>
            {
                // The visible lines are taken from orderInfo.ProductList, but the count and
                // balance come from listCategoryOne, so the two agree only while that list still
                // matches ProductList.
                listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0).OrderBy(p => p.name);
                quantityItem = listCategoryOne.Count();
                balance = promotion.calcularBalance(listCategoryOne);
            });
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // initData must be a CheckOut; any other type makes this cast throw.
            orderInfo = (CheckOut)initData;
            LogoSplash = fill_object.FillLogoSplash(db, userConnected);
            _departamento = CurrentPage.FindByName<StackLayout>("Departamento");
            // This is a new collection of the same Orden objects, not copies of them.
            listCategoryOne = new ObservableCollection<Orden>(orderInfo.ProductList.Where(a => a.cantidad > 0));
            Client = orderInfo.CustomerInfo;
            enablePushNotification = db.CheckNotifiyConfig();
            isShow = validate.IsShowElement(db, "SM111");
            var visibleStock = validate.IsShowElement(db, "SM114");
            // A missing language setting becomes "", which selects the Spanish tag; only "Ingles"
            // or "en" select the English one.
            var idioma = CrossSecureStorage.Current.GetValue("Idioma", null) ?? "";
            iconEspecial = idioma.Equals("Ingles") || idioma.Equals("en") ? "specialtagEN.png" : "especialtagES.png";
            foreach (var item in listCategoryOne)
            {
                item.minus = "minus";
                item.plus = "plus";
                // Stock labels are turned off only when config SM114 hides stock; otherwise they
                // keep their values.
                if (!visibleStock)
                {
                    item.inStocklb = false;
                    item.outStocklb = false;
                }
            }
            TitleHeader = YOUR_CART;
            IsOneTitle = true;
            IsTwoTitles = false;
            // A detached ListView stands in until the page provides one, so the ItemsSource writes
            // here and in the other pieces don't hit null.
            if (listViewProduct == null) listViewProduct = new ListView();
            listViewProduct.ItemsSource = listCategoryOne.OrderBy(p => p.name);
            // Runs after listCategoryOne is built, since the count and the balance are both read
            // from it.
            calculoTotal();
            IsMedium = true;
            CategorySelected = TODOS_FILTRO;
            shoppingCarItem = validate.ShoppingCarItem(listCategoryOne);
            isPending = shoppingCarItem > 0;
            ArbolCatalogo = helper_product.CreateViewDeparment(departamento, stringAll, SearchDepartment, DepartamentoCommand, db, userConnected);
        }

        void calculoTotal()
        {
            quantityItem = listCategoryOne.Count();
            balance = promotion.calcularBalance(listCategoryOne);
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Setting the same text again, including null to null, neither notifies nor
                // re-runs the search.
                if (string.Equals(_searchText, value))
                    return;
                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
                SearchCommand?.Execute(value);
            }
        }

        public OptionMenu OptionMenuSelected
        {
            get => _optionMenuSelected;
            set
            {
                // Equal values are ignored, so selecting the current option again does not call
                // GetMenu a second time.
                if (Equals(_optionMenuSelected, value))
                    return;
                _optionMenuSelected = value;
                RaisePropertyChanged(nameof(OptionMenuSelected));
                GetMenu(value);
            }
        }

        public Orden OrdenSelected
        {
            get => _ordenSelected;
            set
            {
                if (Equals(_ordenSelected, value))
                    return;
                _ordenSelected = value;
                RaisePropertyChanged(nameof(OrdenSelected));
                // Choosing a line opens its detail, through the same command as tapping its image.
                ImagenCommand?.Execute(value);
            }
        }

        Task<bool> ValidateGuest() => ValidateConnectionInMainAlert();

        void UpdateShoppingCarServer() => UpdateAccountShoppingCarState();

        /// <summary>
        /// Only active addresses of the cart customer's contact and tenant are returned.
        /// </summary>
        List<contactAddress> GetAddress() =>
            db.GetList<contactAddress>(a => a.active == true && a.contactId == Client.contactId && a.tenantId == Client.tenantId);

        /// <summary>
        /// Keeps the line's quantity in the local cart (table ShoppingCar).
        /// </summary>
        void CompleteInfo(Orden orden)
        {
            // Stores the quantity keyed by item, tenant and account; the user's edits reach the
            // local cart through this.
            db.UpdateShoopingCar(new ShoppingCar { itemId = orden.itemId, cantidad = orden.cantidad, tenantId = orden.tenantId, accountId = Client.accountId });
        }

        /// <summary>
        /// Takes the line out of the cart once the user confirms; false leaves it as it was.
        /// </summary>
        async Task<bool> DeleteItem(Orden orden)
        {
            // If the user declines, the method returns false and nothing is changed.
            if (!await new MessageBoxQuestion(RemoveShoppingCarMessage).Show())
                return false;
            // A quantity of 0 makes the rebuild below drop this line, and since the object is
            // shared, the line also drops out of ProductList's cart view.
            orden.cantidad = 0;
            validate.MinusList(orden);
            // Every local row for this item and account is deleted, duplicates included; tenant is
            // not part of the filter.
            foreach (var row in db.GetList<ShoppingCar>(a => a.itemId == orden.itemId && a.accountId == Client.accountId))
                db.Delete(row);
            listCategoryOne = new ObservableCollection<Orden>(orderInfo.ProductList.Where(a => a.cantidad > 0));
            // Here the list keeps ProductList's order, not the name order that Init applies.
            listViewProduct.ItemsSource = listCategoryOne;
            calculoTotal();
            shoppingCarItem = validate.ShoppingCarItem(listCategoryOne);
            await CountItem();
            return true;
        }

        void FilterListProduct(string text)
        {
            // Null or empty text shows every cart line.
            var list = string.IsNullOrEmpty(text) ? listCategoryOne.ToList() : fill_object.SearchItem(listCategoryOne, text).ToList();
            listViewProduct.ItemsSource = list;
            // Counts only the lines that pass the filter, while calculoTotal counts all of them.
            quantityItem = list.Count;
        }

        void OrderListBy(string option)
        {
            // Only listCategoryOne is reordered; the ListView's ItemsSource is not reassigned
            // here, and an option matching none of the three leaves the list as it was.
            if (option.Equals(Name_Order))
                listCategoryOne = new ObservableCollection<Orden>(listCategoryOne.OrderBy(a => a.name));
            else if (option.Equals(HIGHER_PRICE))
                listCategoryOne = new ObservableCollection<Orden>(listCategoryOne.OrderByDescending(a => a.precio));
            else if (option.Equals(LOWER_PRICE))
                listCategoryOne = new ObservableCollection<Orden>(listCategoryOne.OrderBy(a => a.precio));
        }
    }
}
