/*
 * Backs a wish-list screen in an ordering app. It shows the wished products from a shared product
 * list and lets the user remove them, change quantities, search and sort, then move on to the
 * cart, product detail or checkout pages. Init must run first: it finds the two ListViews on the
 * page by name, loads the customer, takes the product list passed in or builds it from the local
 * database, and starts filling product images in the background. Every command then reads and
 * rewrites that same listProducts collection, recomputing balance, quantityItem and
 * shoppingCarItem after changes. The navigating commands use the status flag as a busy guard: they
 * run only when it is 0 and set it to 1 while they work, so repeated taps do not push pages twice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Crashes = Microsoft.AppCenter.Crashes;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.ModelView;
using Renmetor.PageModels.Order;
using Renmetor.PageModels.Products;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    /// <summary>
    /// Each property setter returns early when the value is unchanged and otherwise raises
    /// PropertyChanged, so bindings refresh only on real changes.
    /// </summary>
    public class WishListPageModel : BasePageModel
    {
        int _shoppingCarItem;

        /// <summary>
        /// Numero de productos en el carrito
        /// </summary>
        public int shoppingCarItem
        {
            get { return _shoppingCarItem; }
            set
            {
                if (_shoppingCarItem == value)
                    return;

                _shoppingCarItem = value;
                RaisePropertyChanged(nameof(shoppingCarItem));
            }
        }
        /// <summary>
        /// Builds the logo, the header title and the Cliente view model from database rows in Init
        /// and GetInfoUser.
        /// </summary>
        Helpers.FillObject objectFill = new Helpers.FillObject();
        /// <summary>
        /// The cart and checkout commands declare local CheckOut variables with this same name,
        /// which shadow this field inside those lambdas.
        /// </summary>
        ModelView.CheckOut orderInfo = new ModelView.CheckOut();
        ModelView.Cliente Client = new ModelView.Cliente();
        /// <summary>
        /// Placeholder ListViews; Init replaces both with the controls named wishList and
        /// wishListTable on CurrentPage, so ItemsSource set before Init would only touch these
        /// detached instances.
        /// </summary>
        ListView wishList = new ListView();
        ListView wishListTable = new ListView();
        ListView OptionMenuList = new ListView();
        FillList listFill = new FillList();
        /// <summary>
        /// Active, saleable product rows for the current tenant, loaded only when no product list
        /// was passed in; listFill.Fill_Orden turns them into listProducts.
        /// </summary>
        List<Modelo.ordenModel> products = new List<ordenModel>();
        /// <summary>
        /// The working product list shared by every command: wished items are those with isWishList
        /// set, and cart items are those with cantidad above zero.
        /// </summary>
        ObservableCollection<ModelView.Orden> listProducts = new ObservableCollection<Orden>();
        MainEcommerceHelpers mainHelpers = new MainEcommerceHelpers();
        Modelo.clienteModel customer = new clienteModel();

        int _quantity;
        /// <summary>
        /// cantidad de articulos
        /// </summary>
        public int quantity
        {
            get { return _quantity; }
            set
            {
                if (_quantity == value)
                    return;

                _quantity = value;
                RaisePropertyChanged(nameof(quantity));
            }
        }
        /// <summary>
        /// Init sets this once to the stringTotalOrder text.
        /// </summary>
        string _checklb;
        /// <summary>
        /// Label para valor del producto
        /// </summary>
        public string checklb
        {
            get { return _checklb; }
            set
            {
                if (_checklb == value)
                    return;

                _checklb = value;
                RaisePropertyChanged(nameof(checklb));
            }
        }

        /// <summary>
        /// Init fills this from Client.contact, while GetInfoUser uses customer.name.
        /// </summary>
        string _userNamelb;
        /// <summary>
        /// Label para el nombre 
        /// </summary>
        public string userNamelb
        {
            get { return _userNamelb; }
            set
            {
                if (_userNamelb == value)
                    return;

                _userNamelb = value;
                RaisePropertyChanged(nameof(userNamelb));
            }
        }

        /// <summary>
        /// Recomputed by promotion.calcularBalance over the whole listProducts, not only wished
        /// items; checkout compares it with the customer's minimum order amount.
        /// </summary>
        decimal _balance;
        /// <summary>
        /// Total a pagar
        /// </summary>
        public decimal balance
        {
            get { return _balance; }
            set
            {
                if (_balance == value)
                    return;

                _balance = value;
                RaisePropertyChanged(nameof(balance));
            }
        }
       
        Command orderListCommand;
        public Command OrderListCommand
        {
            get { return orderListCommand; }
            set
            {
                if (orderListCommand == value)
                    return;

                orderListCommand = value;
                RaisePropertyChanged(nameof(OrderListCommand));
            }
        }

        Command viewCommand;
        public Command ViewCommand
        {
            get { return viewCommand; }
            set
            {
                if (viewCommand == value)
                    return;

                viewCommand = value;
                RaisePropertyChanged(nameof(ViewCommand));
            }
        }

        Command shoopingCarCommand;
        public Command ShoopingCarCommand
        {
            get { return shoopingCarCommand; }
            set
            {
                if (shoopingCarCommand == value)
                    return;

                shoopingCarCommand = value;
                RaisePropertyChanged(nameof(ShoopingCarCommand));
            }
        }
        Command favoriteCommand;
        public Command FavoriteCommand
        {
            get { return favoriteCommand; }
            set
            {
                if (favoriteCommand == value)
                    return;

                favoriteCommand = value;
                RaisePropertyChanged(nameof(FavoriteCommand));
            }
        }

        Command addWishList;
        public Command AddWishList
        {
            get { return addWishList; }
            set
            {
                if (addWishList == value)
                    return;

                addWishList = value;
                RaisePropertyChanged(nameof(AddWishList));
            }
        }

        Command searchCommand;
        public Command SearchCommand
        {
            get { return searchCommand; }
            set
            {
                if (searchCommand == value)
                    return;

                searchCommand = value;
                RaisePropertyChanged(nameof(SearchCommand));
            }
        }
        Command minusCommand;
        public Command MinusCommand
        {
            get { return minusCommand; }
            set
            {
                if (minusCommand == value)
                    return;

                minusCommand = value;
                RaisePropertyChanged(nameof(MinusCommand));
            }
        }

        Command plusCommand;
        public Command PlusCommand
        {
            get { return plusCommand; }
            set
            {
                if (plusCommand == value)
                    return;

                plusCommand = value;
                RaisePropertyChanged(nameof(PlusCommand));
            }
        }

        Command completedCommand;
        public Command CompletedCommand
        {
            get { return completedCommand; }
            set
            {
                if (completedCommand == value)
                    return;

                completedCommand = value;
                RaisePropertyChanged(nameof(CompletedCommand));
            }
        }

        Command checkOutCommand;
        public Command CheckOutCommand
        {
            get { return checkOutCommand; }
            set
            {
                if (checkOutCommand == value)
                    return;

                checkOutCommand = value;
                RaisePropertyChanged(nameof(CheckOutCommand));
            }
        }
        Command _wishlistCommand;
        public Command wishlistCommand
        {
            get { return _wishlistCommand; }
            set
            {
                if (_wishlistCommand == value)
                    return;

                _wishlistCommand = value;
                RaisePropertyChanged(nameof(wishlistCommand));
            }
        }

        Command infoPromotionCommand;
        public Command InfoPromotionCommand
        {
            get { return infoPromotionCommand; }
            set
            {
                if (infoPromotionCommand == value)
                    return;

                infoPromotionCommand = value;
                RaisePropertyChanged(nameof(InfoPromotionCommand));
            }
        }

        Command imagenCommand;
        public Command ImagenCommand
        {
            get { return imagenCommand; }
            set
            {
                if (imagenCommand == value)
                    return;

                imagenCommand = value;
                RaisePropertyChanged(nameof(ImagenCommand));
            }
        }

        Command searchBarCommand;
        public Command SearchBarCommand
        {
            get { return searchBarCommand; }
            set
            {
                if (searchBarCommand == value)
                    return;

                searchBarCommand = value;
                RaisePropertyChanged(nameof(SearchBarCommand));
            }
        }

        /// <summary>
        /// Holds the special-tag image file name that Init picks from the stored language.
        /// </summary>
        string _iconEspecial;
        public string iconEspecial
        {
            get { return _iconEspecial; }
            set
            {
                if (_iconEspecial == value)
                    return;

                _iconEspecial = value;

                RaisePropertyChanged(nameof(iconEspecial));
            }
        }

        string _categorySelected;
        public string CategorySelected
        {
            get { return _categorySelected; }
            set
            {
                if (_categorySelected == value)
                    return;

                _categorySelected = value;

                RaisePropertyChanged(nameof(CategorySelected));
            }
        }

        string _searchText;

        /// <summary>
        /// Termino a buscar el producto
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }

            // Every real change runs SearchCommand, which ignores the passed value and reads
            // SearchText itself; this works because the field is already updated by then.
            set
            {
                if (_searchText == value)
                    return;

                _searchText = value;

                RaisePropertyChanged(nameof(SearchText));

                // Always call command
                if (SearchCommand != null)
                    SearchCommand.Execute(value);
            }
        }

        /// <summary>
        /// Derived from ShowSearchBar and has no setter, so ShowSearchBar's setter raises its
        /// change notification.
        /// </summary>
        public string icon_search
        {
            get
            {
                if (ShowSearchBar)
                {
                    return "Search";
                }
                else
                {
                    return "search_gray";
                }
            }
        }

        bool _showSearchBar;
        public bool ShowSearchBar
        {
            get{ return _showSearchBar; }
            set
            {
                if (_showSearchBar == value)
                    return;
                _showSearchBar = value;
                // The derived icon_search and NotShowSearchBar have no backing fields to raise
                // from, so their notifications go out here alongside ShowSearchBar's own.
                RaisePropertyChanged(nameof(icon_search));
                RaisePropertyChanged(nameof(NotShowSearchBar));
                RaisePropertyChanged(nameof(ShowSearchBar));
            }
        }

        public bool NotShowSearchBar{
            get {return !ShowSearchBar; }
        }

        /// <summary>
        /// Only creates the commands; they touch nothing until invoked. They depend on fields that
        /// Init fills, such as the found ListViews, the customer and listProducts.
        /// </summary>
        public WishListPageModel()
        {
            SearchBarCommand = new Command(()=>{
                ChangeStatusSeachBar();
            });

            // Opens the product info page for the tapped Orden; status is reset both after the
            // push returns and in the catch, so an error does not leave the guard at 1.
            InfoPromotionCommand = new Command<ModelView.Orden>(async (orden) => {

                try
                {
                    if (status == 0)
                    {
                        status = 1;

                        await CoreMethods.PushPageModel<InfoProductPageModel>(orden, false, true);

                        status = 0;
                    }
                }
                catch (Exception e)
                {
                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");

                    await alert.Show();

                    Crashes.Crashes.TrackError(e);

                    status = 0;
                }

            });

            // Asks for confirmation, then deletes the local WishList row for the item and tenant,
            // clears the product's wish flags, and either refreshes the lists or leaves the page
            // when nothing is wished anymore. The server delete and logging run in a background
            // task, so the success message shows before that call finishes.
            FavoriteCommand = new Command<ModelView.Orden>(async (ModelView.Orden productSelected) =>
            {
                try
                {
                    if (status == 0)
                    {
                        status = 1;

                        MessageBoxQuestion alert = new MessageBoxQuestion(RemoveWishlistMessage);

                        if (await alert.Show())
                        {
                            // A missing row is tolerated: the null check skips the delete, and the
                            // flags below are still cleared.
                            var wisht = db.Get<Renmetor.Modelo.WishList>(a => a.itemId == productSelected.itemId && a.tenantId == userConnected.tenantId);

                            if (wisht != null)
                            {
                                db.Delete<WishList>(wisht);
                            }

                            // Rebuilds the product list from the database when none is held, the
                            // same way Init does.
                            if (listProducts == null)
                            {
                                products = db.GetList<Modelo.ordenModel>(a => a.active == true && a.allowSale == true && a.tenantId == userConnected.tenantId);
                                listProducts = listFill.Fill_Orden(products, customer, userConnected, isShowItemCode);
                            }

                            // The discard drops the task, so failures inside it are only tracked
                            // and never reach the outer catch or the user.
                            _ = Task.Run(async () =>
                            {
                                try
                                {
                                    if (listProducts != null)
                                    {
                                        foreach (var item in listProducts)
                                        {
                                            // Items that already have an image source are skipped,
                                            // so only products that Init's background pass has not
                                            // reached yet get decoded here.
                                            if (item.source != null)
                                                continue;

                                            if (String.IsNullOrEmpty(item.UrlImage))
                                            {
                                                // Products without UrlImage carry a Base64 photo,
                                                // decoded once into bytes; the stream factory then
                                                // creates a fresh MemoryStream from those bytes each
                                                // time the image loads.
                                                var imageBytes = Convert.FromBase64String(item.FotoProducto64);
                                                ImageSource image = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
                                                item.source = image;
                                            }
                                            else
                                            {
                                                item.source = ImageSource.FromUri(new System.Uri(item.UrlImage));
                                            }
                                        }
                                    }
                                    // Runs after the image loop in the same task, so the server
                                    // delete waits for that loop; it sends itemId, the customer's
                                    // accountId and tenantId in the query string, with the user's
                                    // stored credentials.
                                    await RestClient.Get<string>($"{Constants.DeleteWishList}?itemId={productSelected.itemId}&accountId={Client.accountId}&tenantId={userConnected.tenantId}", userConnected.userName, userConnected.password);

                                    log.FavoriteAction(userConnected, 2, variablesGlobal.current_employee.accountId.Value, 0, productSelected.itemId, false);
                                }
                                catch (Exception ex)
                                {
                                    Crashes.Crashes.TrackError(ex);
                                }
                            });

                            MessageBox alert2 = new MessageBox("belneren_basic_icons_ok", RemoveItemInWishList, "belneren_basic_icons_line_arrow_right");

                            await alert2.Show();

                            // Clearing isWishList is what drops the product from the filtered
                            // ItemsSource queries below; the plain heart icon marks it as not
                            // wished.
                            productSelected.isWishList = false;

                            productSelected.iconWishList = "heart";

                            // When wished products remain, both lists, the count and the balance
                            // are refreshed; after the last one is removed the page is popped
                            // instead. Example: with three wished products, removing one leaves
                            // quantityItem at 2.
                            if (listProducts.Where(a => a.isWishList).Count() > 0)
                            {

                                // These are deferred LINQ queries over listProducts, so the filter
                                // is evaluated whenever a ListView enumerates them, not once here.
                                wishList.ItemsSource = listProducts.Where(a => a.isWishList);
                                wishListTable.ItemsSource = listProducts.Where(a => a.isWishList);

                                quantityItem = listProducts.Where(a => a.isWishList).Count();
                                balance = promotion.calcularBalance(listProducts);
                            }
                            else
                            {
                                await CoreMethods.PopPageModel(false, true);
                            }

                            status = 0;

                        }

                        status = 0;
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including in the confirmation popup or the local delete, shows
                    // the removal error and frees the busy flag.
                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", ErrorRemoveWishlitsMessage, "belneren_basic_icons_line_arrow_right");

                    await alert.Show();

                    Crashes.Crashes.TrackError(e);

                    status = 0;

                }
            });

            // Runs on each SearchText change and has no status guard. Empty text restores all
            // wished products; otherwise fill_object.SearchItemWhishList filters listProducts. A
            // null SearchText throws on Length and ends in the catch, which shows
            // MessageErrorSearch.
            SearchCommand = new Command(async () =>
            {
                try
                {
                    if (SearchText.Length == 0)
                    {

                        wishList.ItemsSource = listProducts.Where(a => a.isWishList);
                        wishListTable.ItemsSource = listProducts.Where(a => a.isWishList);
                        quantityItem = listProducts.Where(a => a.isWishList).Count();
                    }
                    else
                    {
                        var text = SearchText;

                        var orderSearch = fill_object.SearchItemWhishList(listProducts, SearchText);

                        // The result feeds both ListViews and quantityItem, so the count matches
                        // the filtered rows; for example, 2 hits give quantityItem 2.
                        wishList.ItemsSource = orderSearch;
                        wishListTable.ItemsSource = orderSearch;

                        quantityItem = orderSearch.Count();
                    }
                }
                catch (Exception e)
                {
                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageErrorSearch, "belneren_basic_icons_line_arrow_right");

                    await alert.Show();

                    Crashes.Crashes.TrackError(e);
                }
            });

            // After validate.PlusList acts on the tapped product, the balance is recomputed over
            // all products, and the cart count and isPending follow from how many products now
            // have cantidad above zero. There is no status guard, so quick repeated taps each
            // apply.
            PlusCommand = new Command<ModelView.Orden>(async orden =>
            {
                try
                {
                    validate.PlusList(orden);

                    balance = promotion.calcularBalance(listProducts);
                    shoppingCarItem = ShoppingCarItem();

                    if (shoppingCarItem > 0)
                    {
                        isPending = true;
                    }
                    else
                    {
                        isPending = false;
                    }
                }
                catch (Exception e)
                {
                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");

                    await alert.Show();

                    Crashes.Crashes.TrackError(e);
                }

            });

            // Same recalculation as PlusCommand, after validate.MinusList; when the last product
            // with a quantity drops to zero, shoppingCarItem becomes 0 and isPending turns false.
            MinusCommand = new Command<ModelView.Orden>(async orden =>
            {
                try
                {
                    validate.MinusList(orden);

                    balance = promotion.calcularBalance(listProducts);
                    shoppingCarItem = ShoppingCarItem();

                    if (shoppingCarItem > 0)
                    {
                        isPending = true;
                    }
                    else
                    {
                        isPending = false;
                    }
                }
                catch (Exception e)
                {
                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");

                    await alert.Show();

                    Crashes.Crashes.TrackError(e);
                }

            });

            // Same recalculation as the plus and minus commands, after validate.CompleteList acts
            // on the tapped product.
            CompletedCommand = new Command<ModelView.Orden>(async orden =>
            {
                try
                {
                    validate.CompleteList(orden);

                    balance = promotion.calcularBalance(listProducts);
                    shoppingCarItem = ShoppingCarItem();

                    if (shoppingCarItem > 0)
                    {
                        isPending = true;
                    }
                    else
                    {
                        isPending = false;
                    }
                }
                catch (Exception e)
                {
                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");

                    await alert.Show();

                    Crashes.Crashes.TrackError(e);
                }

            });

            // Opens the sort popup through OrderByList, which catches and tracks its own errors.
            OrderListCommand = new Command(async () =>
            {
                await OrderByList();
            });

            CheckOutCommand = new Command(async () =>
            {
                try
                {
                    if (status == 0)
                    {
                        try
                        {
                            status = 1;

                            // The logged user is reloaded from the database first, so the guest
                            // check below uses the current session record.
                            userConnected = db.GetLog();
                            // With the SEM1 setting on, any selected product (cantidad above zero)
                            // whose totalAmount is zero or less stops checkout with
                            // MessageMinItemOrder; the return still passes through the finally,
                            // which resets status.
                            if (validate.IsShowElement(db, "SEM1") && listProducts.Where(a =>
                               a.totalAmount <= 0 && a.cantidad > 0).Any())
                            {
                                MessageBox alert1 = new MessageBox("belneren_basic_icons_attention", MessageMinItemOrder, "belneren_basic_icons_line_arrow_right");

                                await alert1.Show();

                                status = 0;
                                return;
                            }
                            else if (listProducts.Where(a => a.cantidad > 0).ToList().Count > 0)
                            {

                                // With SM104 on, any selected out-of-stock product blocks
                                // checkout. With it off, those products only raise a warning and
                                // checkout continues; when tenantData is 104, neither the block
                                // nor the warning happens.
                                bool state = validate.IsShowElement(db, "SM104");
                                var outStock = listProducts.Where(a => a.outStocklb && a.cantidad > 0);
                                if (state && outStock.Count() > 0)
                                {
                                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageValidateInventoryOrder, "belneren_basic_icons_line_arrow_right");

                                    await alert.Show();

                                    status = 0;
                                    return;
                                }
                                else if (state == false && outStock.Count() > 0 && Constants.tenantData != 104)
                                {
                                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageValidateInventoryOrder2, "belneren_basic_icons_line_arrow_right");

                                    await alert.Show();
                                }

                                // A null minimum counts as zero, so any balance of zero or more
                                // passes the check below.
                                if (customer.montoMinimoEnOrden == null)
                                {
                                    customer.montoMinimoEnOrden = 0;
                                }

                                // Example: with a minimum of 50, a balance of 30 fails and shows
                                // MessageValidateMinPriceOrder followed by stringSymbol and 50; a
                                // balance of exactly 50 passes.
                                if (balance >= customer.montoMinimoEnOrden)
                                {
                                    // Guest users go to LoginGuestPageModel with validateIsGuest
                                    // set; others go straight to CheckOutEcommercePageModel. Both
                                    // pages receive the selected products, the full list and the
                                    // customer.
                                    if (userConnected.isGuest)
                                    {
                                        var orderInfo = new ModelView.CheckOut()
                                        {
                                            ProductSelected = listProducts.Where(a => a.cantidad > 0).ToList(),
                                            ProductList = listProducts.ToList(),
                                            CustomerInfo = customer,
                                            validateIsGuest = true
                                        };
                                        await CoreMethods.PushPageModel<LoginGuestPageModel>(orderInfo, false, true);
                                    }
                                    else
                                    {
                                        var orderInfo = new ModelView.CheckOut()
                                        {
                                            ProductSelected = listProducts.Where(a => a.cantidad > 0).ToList(),
                                            ProductList = listProducts.ToList(),
                                            CustomerInfo = customer
                                        };

                                        await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(orderInfo, false, true);
                                    }
                                }
                                else
                                {
                                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageValidateMinPriceOrder + stringSymbol + customer.montoMinimoEnOrden.ToString(), "belneren_basic_icons_line_arrow_right");

                                    await alert.Show();
                                }

                            }
                            else
                            {
                                MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageMinItemOrder, "belneren_basic_icons_line_arrow_right");

                                await alert.Show();
                            }
                        }
                        finally
                        {
                            // Resets the busy flag on every exit from the guarded block, including
                            // the early returns and exceptions before they reach the outer catch.
                            status = 0;
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");

                    await alert.Show();

                    Crashes.Crashes.TrackError(e);
                }
            });

            // If any product has a quantity, pushes the cart page with the selected products, the
            // full list and the customer; otherwise shows MessageValidateItemsShopping. status is
            // reset on each path, including the catch.
            ShoopingCarCommand = new Command(async () =>
            {
                try
                {
                    if (status == 0)
                    {

                        status = 1;

                        if (listProducts.Where(a => a.cantidad > 0).Count() > 0)
                        {
                            if (Device.Idiom == TargetIdiom.Phone)
                            {
                                var orderInfo = new Renmetor.ModelView.CheckOut()
                                {
                                    ProductSelected = listProducts.Where(c => c.cantidad > 0).ToList(),
                                    ProductList = listProducts.ToList(),
                                    CustomerInfo = customer
                                };

                                await CoreMethods.PushPageModel<ShoppingCarPageModel>(orderInfo, false, true);
                            }
                            else
                            {
                                var orderInfo = new Renmetor.ModelView.CheckOut()
                                {
                                    ProductSelected = listProducts.Where(a => a.cantidad > 0).ToList(),
                                    ProductList = listProducts.ToList(),
                                    CustomerInfo = customer
                                };
                                await CoreMethods.PushPageModel<ShoppingCarPageModel>(orderInfo, false, true);
                            }

                            status = 0;

                        }
                        else
                        {
                            MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageValidateItemsShopping, "belneren_basic_icons_line_arrow_right");

                            await alert.Show();

                            status = 0;
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");

                    await alert.Show();

                    Crashes.Crashes.TrackError(e);

                    status = 0;
                }
            });

            // Opens product detail with the full list and the tapped product, then logs the view;
            // the log call starts only after the push call returns.
            ImagenCommand = new Command<ModelView.Orden>(async orden =>
            {
                try
                {
                    if (status == 0)
                    {
                        status = 1;

                        if (Device.Idiom == TargetIdiom.Phone)
                        {
                            await CoreMethods.PushPageModel<ProductDetailPageModel>(new ModelView.CheckOut { ProductList = listProducts.ToList(), producto = orden }, false, true);
                        }
                        else
                        {
                            await CoreMethods.PushPageModel<ProductDetailPageModel>(new ModelView.CheckOut { ProductList = listProducts.ToList(), producto = orden }, false, true);
                        }

                        // The task is not awaited, so a failure in ViewInfoAction never reaches
                        // this catch.
                        Task.Run(() =>
                        {
                            log.ViewInfoAction(userConnected, 2, variablesGlobal.current_employee.accountId.Value, orden.itemId);

                        });

                        status = 0;
                    }
                }
                catch (Exception e)
                {
                    MessageBox alert = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");

                    await alert.Show();

                    Crashes.Crashes.TrackError(e);

                    status = 0;
                }
            });

            // Routes back taps through Back, so a back tap is ignored while another guarded action
            // holds status.
            BackCommand =new Command(async()=>{

                await Back();

            });
        }

        /// <summary>
        /// initData must be an ObservableCollection of Orden or null; any other type makes the cast
        /// throw. Order matters: the ListViews must be found before ItemsSource is set, and the
        /// customer must be loaded before products are built from the database, because Fill_Orden
        /// receives it.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            Icon = "";
            CategorySelected = TODOS_FILTRO;
            // The English tag image is used when the stored Idioma value is Ingles or en; any
            // other value picks the Spanish one.
            iconEspecial = Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("Idioma",null).ToString().Equals("Ingles") || Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("Idioma", null).ToString().Equals("en") ? "specialtagEN.png" : "especialtagES.png";

            //Change the logo image and put image organization
            LogoSplash = objectFill.FillLogoSplash(db, userConnected);

            TitleHeader = objectFill.FillMainTitle(db, userConnected);

            checklb = stringTotalOrder;

            // Replaces the placeholder ListViews with the controls named in the page; every later
            // ItemsSource assignment targets these.
            wishList = CurrentPage.FindByName<ListView>("wishList");
            wishListTable = CurrentPage.FindByName<ListView>("wishListTable");

            OptionMenuList = CurrentPage.FindByName<ListView>("OptionMenuList");

            customer = db.Get<Modelo.clienteModel>(a => a.contactId == userConnected.contactId);
            Client = objectFill.Fill_Cliente(customer);

            Client.makeOrder = true;

            // A null initData leaves listProducts null, which triggers the database fallback
            // below.
            listProducts = (ObservableCollection<Orden>)initData;
            var calculateAmount = new CalculateAmount();

            if (listProducts == null)
            {
                products = db.GetList<Modelo.ordenModel>(a => a.active == true && a.allowSale == true && a.tenantId == userConnected.tenantId);
                listProducts = listFill.Fill_Orden(products, customer, userConnected, isShowItemCode);
            }

            // Image sources are built on a thread-pool thread so the list can be bound without
            // waiting, and ItemsSource is set right after, possibly before any image is ready.
            // Unlike the pass in FavoriteCommand, this one also overwrites sources that are
            // already set.
            _ = Task.Run(() =>
            {   
                if (listProducts != null)
                {
                    foreach (var item in listProducts)
                    {
                        if (String.IsNullOrEmpty(item.UrlImage))
                        {
                            var imageBytes = Convert.FromBase64String(item.FotoProducto64);
                            ImageSource image = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
                            item.source = image;
                        }
                        else
                        {
                            item.source = ImageSource.FromUri(new System.Uri(item.UrlImage));
                        }
                    }
                }
            }
            );

            wishList.ItemsSource = listProducts.Where(a => a.isWishList);
            wishListTable.ItemsSource = listProducts.Where(a => a.isWishList);

            // Must run after the fallback, because it reads listProducts.
            calculoTotal();

            userNamelb = Client.contact;

            shoppingCarItem = ShoppingCarItem();

            if (shoppingCarItem > 0)
            {
                isPending = true;
            }
            else
            {
                isPending = false;
            }

        }

        /// <summary>
        /// Recomputes the wished count and balance when a pushed page returns, so the totals match
        /// the product states at that point.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            calculoTotal();
        }

        /// <summary>
        /// quantityItem counts wished products while balance covers the whole list; for example,
        /// four products with two wished give quantityItem 2, whatever their quantities.
        /// </summary>
        void calculoTotal()
        {
            quantityItem = listProducts.Where(a => a.isWishList).Count();

            balance = promotion.calcularBalance(listProducts);
        }
        /// <summary>
        /// Counts products, not units: quantities 2, 0 and 5 give 2.
        /// </summary>
        public int ShoppingCarItem()
        {
            return listProducts.Where(c => c.cantidad > 0).Count();
        }

        /// <summary>
        /// Reloads the customer for the logged contact and rebuilds Client.
        /// </summary>
        private void GetInfoUser()
        {
            customer = db.Get<Modelo.clienteModel>(a => a.contactId == userConnected.contactId);
            Client = objectFill.Fill_Cliente(customer);

            Client.makeOrder = true;
            userNamelb = customer.name;
        }

        /// <summary>
        /// Pops this page only when no guarded action is running; a second tap while the pop is in
        /// progress is ignored.
        /// </summary>
        async Task Back()
        {
            if (status == 0)
            {
                status = 1;

                await CoreMethods.PopPageModel(false, true);

                status = 0;

            }
        }

        void ChangeStatusSeachBar(){
            ShowSearchBar = !ShowSearchBar;
        }

        /// <summary>
        /// Sorts the wished products by the chosen option into a new ObservableCollection, a
        /// snapshot unlike the deferred queries used elsewhere, so later isWishList changes do not
        /// show until the source is reassigned. With an unmatched option, only the last line runs,
        /// giving wishList the table's current source.
        /// </summary>
        void OrderListBy(string option)
        {
            if (option.Equals(Name_Order))
            {
                CategorySelected = Name_Order;
                wishListTable.ItemsSource = new ObservableCollection<ModelView.Orden>(listProducts.OrderBy(a => a.name).Where(a=>a.isWishList));
                status = 0;
            }
            else if (option.Equals(stringCode))
            {
                CategorySelected = stringCode;
                wishListTable.ItemsSource = new ObservableCollection<ModelView.Orden>(listProducts.OrderBy(a => a.code).Where(a => a.isWishList));
                status = 0;
            }
            else if (option.Equals(HIGHER_PRICE))
            {
                CategorySelected = HIGHER_PRICE;
                // Descending price puts the highest first; for example, prices 10, 30 and 20 come
                // out as 30, 20, 10.
                wishListTable.ItemsSource = new ObservableCollection<ModelView.Orden>(listProducts.OrderByDescending(a => a.precio).Where(a => a.isWishList));
                status = 0;
            }
            else if (option.Equals(LOWER_PRICE))
            {
                CategorySelected = LOWER_PRICE;
                wishListTable.ItemsSource = new ObservableCollection<ModelView.Orden>(listProducts.OrderBy(a => a.precio).Where(a => a.isWishList));
                status = 0;
            }
            // Both ListViews end up bound to the same sorted collection.
            wishList.ItemsSource = wishListTable.ItemsSource;
        }

        /// <summary>
        /// Shows a popup titled OrderByTitle with name, higher-price and lower-price options; a
        /// null result is treated as cancel, and any other choice goes to OrderListBy. status is
        /// released before the popup is awaited, so other guarded commands can run while it is
        /// open.
        /// </summary>
        async Task OrderByList()
        {
            try
            {
                if (status == 0)
                {
                    status = 1;

                    var option = new MenuOptionPoupView(new List<PopupMenuModel>() {
                        new PopupMenuModel{nameIcon="",text=Name_Order},
                        new PopupMenuModel{nameIcon="",text=HIGHER_PRICE},
                        new PopupMenuModel{nameIcon="",text=LOWER_PRICE}
                    },OrderByTitle);

                    status = 0;


                    string result = await option.Show();

                    if (result == null)
                    {
                        result = stringCancel;
                    }
                    if (result != stringCancel)
                    {
                        OrderListBy(result);
                    }

                }
            }
            catch (Exception e)
            {
                // Errors are only tracked here; no message is shown to the user.
                Crashes.Crashes.TrackError(e);
                status = 0;
            }
        }
    }
}
