using FFImageLoading.Forms;
using MvvmHelpers;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Renmetor.Controls;
using Renmetor.Helpers;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Pages;
using Renmetor.Pages.Order;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Forms;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {
        /// <summary>
        /// Setting a new value immediately runs SearchCommand with it, so every change bound to
        /// this property refilters the list on the spot; assigning the same string again, including
        /// null after null, returns early and triggers nothing.
        /// </summary>
        public string SearchText
        {
            get => _searchText;            
            set
            {
                if (string.Equals(_searchText, value))
                    return;
             
                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
                SearchCommand?.Execute(value);            
            }
        }
        /// <summary>
        /// Picks the icon resource name from the search-bar state; ShowSearchBar raises a change
        /// notification for this property, so the icon swaps whenever the bar is toggled.
        /// </summary>
        public string icon_search => ShowSearchBar ? "Search" : "search_gray";
        /// <summary>
        /// Selecting a menu option routes straight into NavigationMenu; because the setter returns
        /// early on an equal value, choosing the same option again without a change in between does
        /// not navigate a second time.
        /// </summary>
        public OptionMenu OptionMenuSelected
        {
            get => _optionMenuSelected;
            set
            {
                if (Equals(_optionMenuSelected, value))
                    return;

                _optionMenuSelected = value;
                RaisePropertyChanged(nameof(OptionMenuSelected));
                NavigationMenu(value);
            }
        }
        /// <summary>
        /// Backed by the dys field; on a real change it also notifies icon_search and
        /// NotShowSearchBar, because both are computed from this value and have no setters of their
        /// own that could raise those notifications.
        /// </summary>
        public bool ShowSearchBar
        {
            get => dys;
            set
            {
                if (dys == value)
                    return;

                dys = value;

                RaisePropertyChanged(nameof(icon_search));
                RaisePropertyChanged(nameof(NotShowSearchBar));
                RaisePropertyChanged(nameof(ShowSearchBar));
            }
        }
        public bool NotShowSearchBar => !ShowSearchBar;
        /// <summary>
        /// Selecting an order line opens its detail page through ImagenCommand; the early return on
        /// an equal value means re-selecting the same item does not push the page twice.
        /// </summary>
        public Orden OrdenSelected
        {
            get => _ordenSelected;
            set
            {
                if (Equals(_ordenSelected, value))
                    return;

                _ordenSelected = value;
                RaisePropertyChanged(nameof(OrdenSelected));

                ImagenCommand?.Execute(value);
            }
        }

        /// <summary>
        /// Stays true until the first Init whose cart load returns 200, which limits the welcome
        /// snackbar to once per instance of this page model.
        /// </summary>
        bool first = true;
        /// <summary>
        /// Filled by GetInfoUser from the local clienteModel table; its name is what the welcome
        /// snackbar shows.
        /// </summary>
        clienteModel customer = new clienteModel();
        /// <summary>
        /// Built from customer by objectFill in GetInfoUser; GetAddress filters by its contactId
        /// and tenantId, so those filters only carry the user's values after GetInfoUser has run.
        /// </summary>
        ModelView.Cliente customerModel = new ModelView.Cliente();
        FillObject objectFill = new FillObject();
        /// <summary>
        /// Wires up every command. The handlers communicate through shared members such as
        /// orderInfo.ProductSelected, listViewProduct, listCategoryOne and quantityItem rather than
        /// through return values, so a handler that changes what is shown also rebinds
        /// listViewProduct.ItemsSource and updates quantityItem itself.
        /// </summary>
        public ShoppingCarPageModel()
        {
            conexion = new Connectivity();
            Client = new clienteModel();
            OrderListCommand = new Command(async () =>
            {
            });
            SearchBarCommand = new Command(() =>
            {
                ChangeStatusSeachBar();
            });            
            // Only inverts the menu flag; nothing else is changed here.
            SlideMenuCommand = new Command(() =>
            {
                menu = !menu;
            });
            // Toggles the product's favorite state both in the local favorites_product table and
            // on the Orden: a favorite is removed with DeleteAsync keyed by p.Id, otherwise a new
            // row carrying the catalog id and code is inserted. The list is then rebound to a
            // fresh ObservableCollection copy of ProductSelected so the changed flag is redrawn.
            FavoriteCommand = new Command<Orden>(async (Orden productSelected) =>
            {
                try
                {
                    Orden p = productSelected;

                    if (p.favorite)
                    {
                        await BasePageModel.db.DeleteAsync<favorites_product>(p.Id);
                        p.favorite = false;
                    }
                    else
                    {
                        favorites_product favorite = new favorites_product();

                        favorite.catalogoId = p.Id;
                        favorite.code = p.code;

                        await BasePageModel.db.InsertAsync(favorite);

                        p.favorite = true;
                    }

                    listViewProduct.ItemsSource = new ObservableCollection<Orden>(orderInfo.ProductSelected);
                }
                catch (Exception e)
                {
                    // Failures are stored as a LogCrash row with the message, a handler name, a
                    // page name and a timestamp in yyyy-MM-dd HH:mm:ss form, and are not rethrown;
                    // every handler below repeats this pattern with its own methodName.
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "FavoriteCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Pushes a new notifications page with animation onto this page model's own navigation
            // stack.
            PushCommand = new Command(async () =>
            {
                NotificationsPage notify = new NotificationsPage();
                await Navigation.PushAsync(notify, true);
            });
            wishlistCommand = new Command(async () =>
            {
            });
            // Opens the product detail page, passing the tapped Orden as its init data.
            FullScreenCommand = new Command<Orden>(async (Orden product) =>
            {
                try
                {
                    Orden p = product;
                    if (Equals(p.image, p.defaultImage))
                        await CoreMethods.PushPageModel<ProductDetailPageModel>(p);
                    else
                        await CoreMethods.PushPageModel<ProductDetailPageModel>(p);
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "FullScreenCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Both search entry points open FindPageModel without any init data.
            SearchCategory = new Command(async () =>
            {
                await CoreMethods.PushPageModel<FindPageModel>();
            });
            SearchItemCommand = new Command(async () =>
            {
                await CoreMethods.PushPageModel<FindPageModel>();
            });
            // Narrows the visible cart to products in the child categories of the given id: the
            // SQL returns the distinct catalogoIds linked to categories whose Padre equals id for
            // the user's tenant, and the list and quantityItem then keep only the items whose
            // genCatalogoId is in that set. An id of 0 also reloads the server settings through
            // OrderByList.
            SearchDepartment = new Command<int>(async (id) =>
            {
                try
                {
                    // The tenant and id values are concatenated into the SQL text; list_itemId is
                    // a shared member, so the latest department, family or line filter overwrites
                    // whatever an earlier one stored there.
                    list_itemId = db.Query<catalogoJerarquiaModel1>("select distinct b.catalogoId from categorias a inner join categorias_catalogo b on a.Id = b.categoriaId where a.tenantId =" + userConnected.tenantId + " and a.Padre=" + id).Select(c => c.catalogoId).ToList();

                    listViewProduct.ItemsSource = new ObservableCollection<Orden>(orderInfo.ProductSelected.Where(c => list_itemId.Contains(c.genCatalogoId)));
                    // The count repeats the same filter so that quantityItem matches the rows just
                    // bound; with 5 cart items of which 2 have a genCatalogoId in list_itemId,
                    // quantityItem becomes 2.
                    quantityItem = orderInfo.ProductSelected.Where(c => list_itemId.Contains(c.genCatalogoId)).ToList().Count;

                    // Normalises an empty cod to null, so an empty code and a missing one end up
                    // stored the same way.
                    if (string.IsNullOrEmpty(cod))
                        cod = null;

                    if (id == 0)
                        await OrderByList();
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "SearchDepartment";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Filters exactly like SearchDepartment: the query again matches categories whose
            // Padre is id, so the level of the hierarchy depends only on which id the caller
            // passes. Unlike SearchDepartment it leaves cod untouched.
            SearchFamily = new Command<int>(async (id) =>
            {
                try
                {
                    list_itemId = db.Query<catalogoJerarquiaModel1>("select distinct b.catalogoId from categorias a inner join categorias_catalogo b on a.Id = b.categoriaId where a.tenantId =" + userConnected.tenantId + " and a.Padre=" + id).Select(c => c.catalogoId).ToList();

                    listViewProduct.ItemsSource = new ObservableCollection<Orden>(orderInfo.ProductSelected.Where(c => list_itemId.Contains(c.genCatalogoId)));
                    quantityItem = orderInfo.ProductSelected.Where(c => list_itemId.Contains(c.genCatalogoId)).ToList().Count;

                    if (id == 0)
                        await OrderByList();


                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "SearchFamily";
                    err.page = "FindPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Same filtering as SearchFamily apart from the method name written to the crash log;
            // an id of 0 likewise triggers OrderByList.
            SearchLine = new Command<int>(async (id) =>
            {
                try
                {
                    list_itemId = db.Query<catalogoJerarquiaModel1>("select distinct b.catalogoId from categorias a inner join categorias_catalogo b on a.Id = b.categoriaId where a.tenantId =" + userConnected.tenantId + " and a.Padre=" + id).Select(c => c.catalogoId).ToList();

                    listViewProduct.ItemsSource = new ObservableCollection<Orden>(orderInfo.ProductSelected.Where(c => list_itemId.Contains(c.genCatalogoId)));
                    quantityItem = orderInfo.ProductSelected.Where(c => list_itemId.Contains(c.genCatalogoId)).ToList().Count;

                    if (id == 0)
                        await OrderByList();
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "SearchLine";
                    err.page = "FindPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            DepartamentoCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                try
                {
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "DepartamentoCommand";
                    err.page = "FindPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            FamiliaCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                try
                {
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "FamiliaCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            LineaCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                try
                {
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "LineaCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            SubLineaCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                try
                {
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "SubLineaCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Opens the promotions page, passing the order line's description string as init data
            // rather than the Orden itself.
            InfoPromotionCommand = new Command<Orden>(async (Orden orden) =>
            {
                try
                {
                    string promo = orden.description;

                    await CoreMethods.PushPageModel<PromocionesPageModel>(promo);
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "InfoPromotionCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Expects the main page to be a MasterPage: it pops the modal from the detail page's
            // navigation, then broadcasts "ConfirmExit" through MessagingCenter with a new
            // ExitPopupPage as the sender for any subscriber to act on. Any other main page type
            // makes the cast throw, and the catch logs that.
            ExitPhoneCommand = new Command(async () =>
            {
                try
                {
                    var page = (MasterPage)user.App.Current.MainPage;
                    await page.Detail.Navigation.PopModalAsync(true);

                    MessagingCenter.Send<ExitPopupPage>(new ExitPopupPage(), "ConfirmExit");
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "ExitPhoneCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Shows the exit confirmation popup through Rg.Plugins.Popup. The cast needs the main
            // page to be a ContentPage; when it is not, the cast throws and the failure goes to
            // the crash log instead of the screen.
            ExitCommand = new Command(async () =>
            {
                try
                {
                    var page = (ContentPage)Application.Current.MainPage;
                    if(!(page is ContentPage))
                    await page.Navigation.PopModalAsync(true);

                    await PopupNavigation.Instance.PushAsync(new ExitPopupPage());
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "ExitCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Stores the quantity an entry held when it gained focus in cantidad_original, so the
            // value before editing is still available after the user types over it.
            FocusCommand = new Command<Orden>((Orden orden_original) =>
            {
                cantidad_original = orden_original.cantidad;
            });
            // Moves on to the partner map only when ValidateGuest queued no popup and
            // ValidateConnection confirms internet access; ValidateGuest returns true whenever it
            // has put a location popup on screen, so a true result stops the flow here. The map
            // page model receives orderInfo as its init data.
            OrderCommand = new Command<string>(async (string obj) =>
            {
                try
                {
                    if (!await ValidateGuest())
                    {
                        bool validateConnection = await ValidateConnection();
                        if (validateConnection)
                        {
                            PartnerMapPage page = new PartnerMapPage(orderInfo);
                            await CoreMethods.PushPageModel<PartnerMapPageModel>(orderInfo);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "OrderCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Raises the quantity by one multiple while it is below maximo, rounding to a whole
            // number with Math.Round's default banker's rounding: cantidad 4, multiplo 2, maximo
            // 10 becomes 6, and cantidad 1 with multiplo 0.5 becomes 1.5, rounded to 2. At or
            // above maximo it shows IndivisiblePopup with maximo, or with multiplo when the
            // rounded quantity is 0, and returns without syncing.
            PlusCommand = new Command<Orden>(async (Orden orden) =>
            {
                try
                {
                    // When there is no connection, ValidateConnection has already shown
                    // ConnectionPopup, so the handler stops here before changing anything.
                    if (!await ValidateConnection())
                    {
                        return;
                    }

                    Orden o = orden;
                    if (o.cantidad < o.maximo)
                        o.cantidad = Math.Round(o.cantidad + o.multiplo, 0);
                    else if (Math.Round(o.cantidad, 0) != 0)
                    {
                        await PopupNavigation.Instance.PushAsync(new IndivisiblePopup(o.maximo));
                        return;
                    }
                    else
                    {
                        await PopupNavigation.Instance.PushAsync(new IndivisiblePopup(o.multiplo));
                        return;
                    }

                    // Confirms the change to the user before the server sync starts;
                    // UpdateShoppingCarServer is async void, so this handler does not wait for it,
                    // and its errors reach only the crash log.
                    await App.Current.MainPage.DisplaySnackBar("Se actualizó el producto '" + o.name + "'", actionButtonText: "OK");

                    UpdateShoppingCarServer();
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "PlusCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Lowers the quantity so that it lands on a multiple of multiplo. At or below one
            // multiple it offers RemoveItemPopup instead of going to zero. When cantidad is
            // already a multiple it drops one multiple, so 6 with multiplo 3 becomes 3; otherwise
            // it strips the remainder, so cantidad 7 with multiplo 3 loops min from 7 to 4 to 1
            // and ends at 6.
            MinusCommand = new Command<Orden>(async (Orden orden) =>
            {
                try
                {
                    if (!await ValidateConnection())
                    {
                        return;
                    }

                    Orden o = orden;
                    if (o.cantidad <= o.multiplo)
                    {
                        await PopupNavigation.Instance.PushAsync(new RemoveItemPopup());
                    }
                    else if (o.multiplo == 0 || o.cantidad % o.multiplo == 0)
                    {
                        o.cantidad = Math.Round(o.cantidad - o.multiplo, 0);
                    }
                    else
                    {
                        // min is reduced by multiplo until it no longer exceeds it, which leaves
                        // the remainder to subtract; if it reaches 0, one full multiple is removed
                        // instead.
                        decimal min = o.cantidad;
                        while (min > o.multiplo)
                        {
                            min -= o.multiplo;
                        }
                        if (min == 0)
                            min = o.multiplo;
                        o.cantidad = Math.Round(o.cantidad - min, 0);
                    }

                    // The sync runs after every branch, including the RemoveItemPopup branch,
                    // where the quantity itself has not changed.
                    UpdateShoppingCarServer();
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "MinusCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Normalises a typed quantity against stock: if even one rounded multiple exceeds
            // disponible it offers RemoveItemPopup; a quantity above disponible is clamped to
            // disponible; otherwise the quantity is rounded down to a multiple of multiplo, but
            // never below one multiple.
            CompletedCommand = new Command<Orden>(async (Orden orden) =>
            {
                try
                {
                    Orden o = orden;
                    if (Math.Round(o.multiplo, 0) > o.disponible)
                    {
                        await PopupNavigation.Instance.PushAsync(new RemoveItemPopup());
                    }
                    else if (o.cantidad > o.disponible)
                    {
                        o.cantidad = o.disponible;
                    }
                    else
                    {
                        // Floor division snaps down to a whole number of multiples and Math.Max
                        // keeps at least one: cantidad 7 with multiplo 3 gives floor(2.33) = 2 and
                        // so 6, while cantidad 2 gives max(1, 0) = 1 and so 3. A multiplo of 0
                        // makes the decimal division throw, and the catch logs it.
                        decimal count = Math.Max(1, Math.Floor(o.cantidad / o.multiplo));
                        o.cantidad = o.multiplo * count;
                    }

                    // Forces the list to re-measure and lay out its rows so the changed quantity
                    // is drawn before the sync starts.
                    listViewProduct.UpdateChildrenLayout();
                    listViewProduct.LayoutIfNeeded();

                    UpdateShoppingCarServer();
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "CompletedCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // An empty search restores the full ProductSelected list and its count. Otherwise an
            // item matches when the text occurs in its name, code, department, family, line or
            // subline, both sides compared after ToUpper, or in listPrice, which is compared as
            // stored; searching "abc" finds the name "Cabcd". ItemsSource receives the lazy LINQ
            // query, so it is evaluated whenever the list enumerates it, while the count is
            // computed once here.
            SearchCommand = new Command(() =>
            {
                if (string.IsNullOrEmpty(SearchText))
                {
                    listViewProduct.ItemsSource = orderInfo.ProductSelected;
                    quantityItem = orderInfo.ProductSelected.Count;
                    return;
                }

                string producto = SearchText;
                listViewProduct.ItemsSource = orderInfo.ProductSelected.Where(c => c.name.ToUpper().Contains(producto.ToUpper()) || c.code.ToUpper().Contains(producto.ToUpper()) || c.listPrice.Contains(producto.ToUpper()) || c.Departamento.ToUpper().Contains(producto.ToUpper()) || c.Familia.ToUpper().Contains(producto.ToUpper()) || c.Linea.ToUpper().Contains(producto.ToUpper()) || c.SubLinea.ToUpper().Contains(producto.ToUpper()));
                quantityItem = orderInfo.ProductSelected.Count(c => c.name.ToUpper().Contains(producto.ToUpper()) || c.code.ToUpper().Contains(producto.ToUpper()) || c.listPrice.Contains(producto.ToUpper()) || c.Departamento.ToUpper().Contains(producto.ToUpper()) || c.Familia.ToUpper().Contains(producto.ToUpper()) || c.Linea.ToUpper().Contains(producto.ToUpper()) || c.SubLinea.ToUpper().Contains(producto.ToUpper()));
            });
            // Needs both the dependency-service check and Xamarin.Essentials to report internet,
            // and returns silently otherwise, without the ConnectionPopup that ValidateConnection
            // would show. The item leaves ProductSelected only after DeleteItem reports success,
            // so a failed delete leaves the list as it was.
            DeleteCommand = new Command<Orden>(async (Orden item) =>
            {
                try
                {
                    bool connection = await conexion.dependencyservice();
                    bool connected = Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
                    if (!connection || !connected)
                    {
                        return;
                    }

                    bool deleted = await DeleteItem(item);
                    if (!deleted)
                        return;


                    // The confirmation alert is shown only on platforms other than Android and is
                    // queued on the main thread, so the list update below does not wait for the
                    // user to dismiss it.
                    if (Device.RuntimePlatform != Device.Android)
                        Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await user.App.Current.MainPage.DisplayAlert(salir, "Se eliminó el productos", salir, "Cancel");
                                });

                    orderInfo.ProductSelected.Remove(item);
                    listViewProduct.ItemsSource = new ObservableCollection<Orden>(orderInfo.ProductSelected);
                    quantityItem = orderInfo.ProductSelected.Count;

                    // Leaves the list enabled and accepting touches after the removal, whatever
                    // state it was in before.
                    listViewProduct.InputTransparent = false;
                    listViewProduct.IsEnabled = true;
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "DeleteCommand";
                    err.page = "ShopingCartPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Closes the top popup on the shared PopupNavigation stack, then initialises the
            // ShopingCartPageModel page model.
            SelectedCommand = new Command<object>(async (object obj) =>
            {
                try
                {
                    await PopupNavigation.Instance.PopAsync();

                    await CoreMethods.InitPageModel<ShopingCartPageModel>();
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "SelectedCommand";
                    err.page = "ShopingCartPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Switches to the profile tab through TabChangeCommand.
            ProfileCommand = new Command(async () =>
            {
                try
                {
                    await TabChangeCommand(Constans.profileCaption);
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "ProfileCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Opens the product detail page with the Orden as its init data; OrdenSelected
            // executes this command, so selecting a list row ends up here.
            ImagenCommand = new Command<Orden>(async (Orden orden) =>
            {
                try
                {
                    if (orden.bigImage == orden.defaultImage)
                        await CoreMethods.PushPageModel<ProductDetailPageModel>(orden);
                    else
                    {
                        await CoreMethods.PushPageModel<ProductDetailPageModel>(orden);
                    }
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "ImagenCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Goes straight to checkout only when the user's datallr record exists and is marked
            // completed; a missing or incomplete record sends the user to the customer
            // configuration page first. Both pages receive orderInfo.
            CheckOutCommand = new Command(async () =>
            {
                try
                {
                    datallr client = db.Get<datallr>(a => a.contactId == userConnected.contactId);
                    if (client != null && client.completed)
                    {
                        await CoreMethods.PushPageModel<CheckOutPageModel>(orderInfo);
                    }
                    else
                    {
                        ClienteConfigCheckOutPageModel page = new ClienteConfigCheckOutPageModel();
                        await CoreMethods.PushPageModel<ClienteConfigCheckOutPageModel>(orderInfo);
                    }
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "CheckOutCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Switches to the category tab through TabChangeCommand.
            CategoryCommand = new Command(async () =>
            {
                try
                {
                    await TabChangeCommand(Constans.categoryCaption);
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "CategoryCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Clears cod, re-sorts listCategoryOne synchronously through OrderListBy, then runs
            // ChangeProductFilter on a thread-pool thread. The lambda given to Task.Run discards
            // the Task that ChangeProductFilter returns, but ChangeProductFilter catches and logs
            // its own exceptions.
            ChangeFilterStatusCommand = new Command<string>(async (option) =>
            {
                try
                {
                    cod = null;
                    OrderListBy(option);
                    await Task.Run(() => { ChangeProductFilter(option); });
                }
                catch (Exception e)
                {
                    LogCrash err = new LogCrash();
                    err.message = e.Message;
                    err.methodName = "ChangeFilterStatusCommand";
                    err.page = "ShoppingCarPageModel";
                    err.position = "try-catch";
                    err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    await BasePageModel.db.InsertAsync(err);
                }
            });
            // Binds every product in ProductList with a positive quantity, sorted by name, while
            // quantityItem and balance are computed from listCategoryOne in the same way
            // calculoTotal does.
            ShoopingCarCommand = new Command(() =>
            {
                listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0).OrderBy(p => p.name);
                quantityItem = listCategoryOne.Count();
                balance = promotion.calcularBalance(listCategoryOne);
            });
        }

        /// <summary>
        /// As an async void override, its caller does not wait for the cart to load. It stops
        /// quietly without connectivity, loads the user, and lets ShoppingCarItem rebuild the local
        /// cart; only a 200 result recomputes the totals and publishes orderInfo to the static
        /// BasePageModel.orderInfo, and the first such success also shows the welcome snackbar.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            // A fresh Client is assigned on every Init, replacing the one created in the
            // constructor.
            this.Client = new clienteModel();
            try
            {
                bool connection = await conexion.dependencyservice();
                bool connected = Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;

                if (!connection || !connected)
                {
                    return;
                }

                GetInfoUser();


                // The 400 default is overwritten by ShoppingCarItem, which returns 400 on failure
                // or when no line has a positive quantity, 0 for a rejected or empty cart, and 200
                // otherwise.
                int status = 400;
                status = await ShoppingCarItem();

                if (status == 200)
                {
                    calculoTotal();
                    BasePageModel.orderInfo = orderInfo;
                }

                if (status != 200)
                    return;

                // first is cleared before the awaits below, so a second Init that starts while
                // this one is awaiting cannot show the welcome again.
                if (first)
                {
                    first = false;
                    OrderListCommand?.Execute(null);
                    await App.Current.MainPage.DisplaySnackBar("¡Bienvenido, " + customer.name + "!", actionButtonText: "OK");
                }

            }
            catch (Exception e)
            {
                LogCrash err = new LogCrash();
                err.message = e.Message;
                err.methodName = "Init";
                err.page = "ShopingCartPageModel";
                err.position = "try-catch";
                err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                await BasePageModel.db.InsertAsync(err);
            }
        }
        /// <summary>
        /// Recomputes the count and balance from listCategoryOne when this page model is returned
        /// to with data, so the totals reflect changes made while another page was on top.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            calculoTotal();
        }

        /// <summary>
        /// Returns true once the item is gone. If a pending (completado = 0) local ordenes row
        /// matches the item, that row and the first services row are deleted and true is returned
        /// without calling the server. Otherwise the code, contactId and completado = false are
        /// posted to the service's delete_shopping_car endpoint with the credentials stored in the
        /// first services row, and a 200 status deletes that services row and returns true.
        /// </summary>
        private async Task<bool> DeleteItem(Orden item)
        {
            try
            {
                // All ids are concatenated into the SQL text, and item.Id is compared against the
                // catalogoId column.
                var row = BasePageModel.db.Query<Ordenes>("select * from ordenes where tenantId =" + userConnected.tenantId + " and divisionId =" + userConnected.divisionId + " and contactId =" + userConnected.contactId + " and catalogoId =" + item.Id + " and completado = 0");
                var r = row.Select(c => c).ToList();

                // The first services row supplies the instance, token type, access token and
                // endpoint name for the server call.
                var service = BasePageModel.db.Query<Data.Models.Service>("select * from services").FirstOrDefault();
                if (r.Any())
                {
                    var Id = r[0].Id;
                    await BasePageModel.db.DeleteAsync<Ordenes>(Id);
                    if (service != null)
                        await BasePageModel.db.DeleteAsync<Data.Models.Service>(service.Id);
                    return true;
                }

                ApiServices apiServices = new ApiServices();
                var code = new
                {
                    code = item.code,
                    contactId = userConnected.contactId,
                    completado = false
                };
                var result = await apiServices.PostPatientAsync<result>(service.instance, service.tokenType, service.accessToken, code, service.delete_shopping_car, false);

                // A null response is turned into an exception so the catch logs it and the method
                // returns false; an empty services table makes reading service.instance throw and
                // ends the same way.
                if (result == null)
                    throw new Exception("Error al intentar eliminar el producto");

                if (result.status != 200)
                    return false;

                await BasePageModel.db.DeleteAsync<Data.Models.Service>(service.Id);
                return true;
            }
            catch (Exception e)
            {
                LogCrash err = new LogCrash();
                err.message = e.Message;
                err.methodName = "DeleteItem";
                err.page = "ShopingCartPageModel";
                err.position = "try-catch";
                err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                await BasePageModel.db.InsertAsync(err);
            }
            return false;
        }

        /// <summary>
        /// Sends the quantities of the Orden items currently bound to listViewProduct to
        /// endPoint_shopping_cart, as code, lot and quantity for each. Because it reads
        /// ItemsSource, an active search or category filter limits the update to the visible items.
        /// Being async void, it cannot be awaited by its callers, and every failure stays in the
        /// crash log.
        /// </summary>
        private async void UpdateShoppingCarServer()
        {
            try
            {
                // If any pending local ordenes row exists for this user, the first one and the
                // first services row are deleted and the method returns before any server call is
                // made.
                var row = BasePageModel.db.Query<Ordenes>("select * from ordenes where tenantId =" + userConnected.tenantId + " and divisionId =" + userConnected.divisionId + " and contactId =" + userConnected.contactId + " and completado = 0");
                var r = row.Select(c => c).ToList();

                var service = BasePageModel.db.Query<Data.Models.Service>("select * from services").FirstOrDefault();
                if (r.Any())
                {
                    var Id = r[0].Id;
                    await BasePageModel.db.DeleteAsync<Ordenes>(Id);
                    await BasePageModel.db.DeleteAsync<Data.Models.Service>(service.Id);
                    return;
                }

                ApiServices apiServices = new ApiServices();

                var vm = new
                {
                    updates = listViewProduct.ItemsSource.OfType<Orden>().Select(c => new
                    {
                        code = c.code,
                        lot = c.lot,
                        quantity = c.cantidad
                    }).ToList(),
                    contactId = userConnected.contactId
                };

                var result = await apiServices.PostPatientAsync<result>(service.instance, service.tokenType, service.accessToken, vm, service.endPoint_shopping_cart, false);

                // A null response becomes an exception for the crash log; a status other than 200
                // returns without deleting the services row.
                if (result == null)
                    throw new Exception("Error al intentar eliminar el producto");

                if (result.status != 200)
                    return;

                await BasePageModel.db.DeleteAsync<Data.Models.Service>(service.Id);
            }
            catch (Exception e)
            {
                LogCrash err = new LogCrash();
                err.message = e.Message;
                err.methodName = "UpdateShoppingCarServer";
                err.page = "ShoopingPageModel";
                err.position = "try-catch";
                err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                await BasePageModel.db.InsertAsync(err);
            }
        }

        /// <summary>
        /// Maps the selected menu title to a tab change; a null option returns at once and titles
        /// matching none of the Constans captions are ignored. Logout pops the current modal from
        /// the ContentPage main page and then calls App.Exit.
        /// </summary>
        public async void NavigationMenu(OptionMenu optionSelected)
        {
            try
            {
                if (optionSelected == null)
                    return;

                switch (optionSelected.Title)
                {
                    case Constans.orderCaption:
                        {
                            await TabChangeCommand(Constans.orderCaption, true);
                            break;
                        }
                    case Constans.messageCaption:
                        {
                            await TabChangeCommand(Constans.messageCaption, true);
                            break;
                        }
                    case Constans.notifyCaption:
                        {
                            await TabChangeCommand(Constans.notifyCaption, true);
                            break;
                        }
                    case Constans.storeCaption:
                        {
                            await TabChangeCommand(Constans.storeCaption, true);
                            break;
                        }
                    case Constans.profileCaption:
                        {
                            await TabChangeCommand(Constans.profileCaption, true);
                            break;
                        }
                    case Constans.logoutCaption:
                        {
                            var page = (ContentPage)Application.Current.MainPage;
                            await page.Navigation.PopModalAsync(true);
                            App.Exit();

                            break;
                        }
                }
            }
            catch (Exception e)
            {
                LogCrash err = new LogCrash();
                err.message = e.Message;
                err.methodName = "NavigationMenu";
                err.page = "ShopingCartPageModel";
                err.position = "try-catch";
                err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                await BasePageModel.db.InsertAsync(err);
            }
        }

        /// <summary>
        /// quantityItem is the number of entries in listCategoryOne and balance comes from
        /// promotion.calcularBalance over that same list, so both reflect whatever list
        /// ShoppingCarItem or OrderListBy last stored there.
        /// </summary>
        private void calculoTotal()
        {
            quantityItem = listCategoryOne.Count();
            balance = promotion.calcularBalance(listCategoryOne);
        }

        /// <summary>
        /// Returns the active addresses for customerModel's contact and tenant, so its result
        /// depends on GetInfoUser having filled customerModel.
        /// </summary>
        List<contactAddress> GetAddress()
        {
            return BasePageModel.db.GetList<contactAddress>(a => a.active == true && a.contactId == customerModel.contactId && a.tenantId == customerModel.tenantId);
        }

        private void ChangeStatusSeachBar()
        {
            ShowSearchBar = !ShowSearchBar;
        }

        /// <summary>
        /// Rebuilds the user's pending order in the local ordenes table from the server cart and
        /// stores the sorted result in listCategoryOne. It returns 400 when a services row is
        /// present, when the load throws, or when no loaded line has a positive quantity; 0 when
        /// the server answers with a status other than 200 or no item could be processed; and 200
        /// otherwise. An item is skipped when its price, availability or inventory cannot be
        /// fetched, or when productActivity returns 400 for it.
        /// </summary>
        public async Task<int> ShoppingCarItem()
        {
            try
            {
                ApiServices apiServices = new ApiServices();


                var service = BasePageModel.db.Query<Data.Models.Service>("select * from services");
                // Any row left in services blocks the load: the user gets a snackbar and the
                // method returns 400 without touching the local cart.
                if (service.Any())
                {
                    await App.Current.MainPage.DisplaySnackBar("Estamos actualizando detalles de Mi Orden en el proceso", actionButtonText: "OK");
                    return 400;
                }

                // The cart comes from /retailer/v1/{tenantId}/shopping_cart/{contactId}; a null
                // response is turned into an exception and ends in the crash log with 400.
                var result = await apiServices.GetPatientAsync<resultRequestProductOrder>("virgin_eye", userConnected.token_type, userConnected.access_token, "/retailer/v1/" + userConnected.tenantId + "/shopping_cart/" + userConnected.contactId, false);

                if (result == null)
                    throw new Exception("Error al intentar cargar los productos");

                txt = null;

                if (result.status != 200)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await App.Current.MainPage.DisplayAlert(Constans.alert, "Seleccionar algunos productos.", Constans.ok);
                    });

                    return 0;
                }

                // This local hides the quantityItem member for the rest of the method, so the
                // assignment after the loop changes only the local; the value shown on screen is
                // set by calculoTotal once Init gets a 200.
                int quantityItem = result.data.Count();

                List<Productos> productos = new List<Productos>();
                List<contactAddress> contactsAddress = new List<contactAddress>();
                List<Ordenes> Orders = new List<Ordenes>();

                FillObject fillobject = new FillObject();

                // Another local that hides the customer member; its contactId scopes the ordenes
                // queries below.
                clienteModel customer = new clienteModel();
                customer = db.Get<clienteModel>(a => a.contactId == userConnected.contactId);

                // Every pending ordenes row for this tenant, division and contact is deleted
                // before the cart is inserted again, so the local table mirrors the server cart
                // instead of piling up copies; the query after the deletes reads the table again.
                bool existsOrderSQLite = db.Exists<Ordenes>(x => x.tenantId == userConnected.tenantId && x.contactId == customer.contactId && x.divisionId == userConnected.divisionId && x.completado == false);
                if (existsOrderSQLite == true)
                {
                    Orders = db.Query<Ordenes>("select * from ordenes where tenantId =" + userConnected.tenantId + " and divisionId =" + userConnected.divisionId + " and contactId =" + customer.contactId + " and completado = 0").Select(c => c).ToList();

                    foreach (var item in Orders)
                        await BasePageModel.db.DeleteAsync<Ordenes>(item.Id);

                    Orders = db.Query<Ordenes>("select * from ordenes where tenantId =" + userConnected.tenantId + " and divisionId =" + userConnected.divisionId + " and contactId =" + customer.contactId + " and completado = 0").Select(c => c).ToList();
                }

                // One Orden instance is refilled and passed to InsertAsync on each pass of the
                // loop.
                Orden o = new Orden();
                ObservableCollection<Orden> listCategoria = new ObservableCollection<Orden>();

                Modelo.Catalogo data;

                Precio priceData;
                Disponibilidad available;
                Inventario inverntoryData;
                decimal priceNormal;
                int i = 0;
                int status = 200;
                // For each server row, missing price, availability or inventory data is fetched
                // from the public catalog endpoints by external_code; a null from any of those
                // calls skips the item before it is counted.
                foreach (Catalogo row in result.data)
                {
                    data = row.catalogo;
                    priceData = row.precio;
                    available = row.disponibilidad;
                    inverntoryData = row.inventario;


                    if (priceData == null)
                    {
                        List<Precio> precios = await apiServices.GetAllPatientAsync<Precio>("virgin_eye", userConnected.token_type, userConnected.access_token, "/public/v1/" + userConnected.tenantId + "/catalogo/" + data.external_code + "/precio", "PrecioId", data.external_code, false);
                        if (precios == null)
                            continue;

                        // Takes the first price whose cantidad_minima is at most 1; if none
                        // qualifies, priceData stays null and reading it below throws, which ends
                        // the whole load in the catch.
                        foreach(var p in precios)
                        {
                            if (p.cantidad_minima > 1)
                                continue;

                            priceData = p;

                            break;
                        }
                    }

                    if (available == null)
                    {
                        available = await apiServices.GetPatientAsync<Disponibilidad>("virgin_eye", userConnected.token_type, userConnected.access_token, "/public/v1/" + userConnected.tenantId + "/catalogo/" + data.external_code + "/disponibilidad", false);

                        if (available == null)
                            continue;
                    }

                    if (inverntoryData == null)
                    {
                        inverntoryData = await apiServices.GetPatientAsync<Inventario>("virgin_eye", userConnected.token_type, userConnected.access_token, "/public/v1/" + userConnected.tenantId + "/catalogo/" + data.external_code + "/inventario", false);

                        if (inverntoryData == null)
                            continue;
                    }

                    // i counts the processed items and drives the progress snackbar, so the third
                    // of ten cart rows shows "Cargando 3 de 10"; skipped rows are not counted, so
                    // the last number shown can be lower than the total.
                    i++;
                    await App.Current.MainPage.DisplaySnackBar("Cargando " + i + " de " + quantityItem, duration: TimeSpan.FromSeconds(0.5));

                    // The list price is the regular price when it is set and not below the sale
                    // price, otherwise the sale price: precio 10 with precio_normal 12 gives
                    // 12.00, while precio_normal 8 or 0 is reset to 0 and gives 10.00.
                    priceNormal = decimal.Round(priceData.precio, 2);
                    if (priceData.precio_normal != 0.0m && priceData.precio_normal >= priceData.precio)
                        priceNormal = decimal.Round(priceData.precio_normal, 2);
                    else if (priceData.precio_normal == 0.0m || priceData.precio_normal < priceData.precio)
                        priceData.precio_normal = 0;

                    o.tenantId = userConnected.tenantId;
                    o.divisionId = userConnected.divisionId;
                    o.codOrder = userConnected.contactId + row.id;
                    o.contactId = userConnected.contactId;
                    o.catalogoId = row.id;
                    o.genericoId = data.generico;
                    o.code = data.external_code;
                    o.name = data.descripcion_e;
                    o.precio = priceData.precio;
                    o.regular_price = priceData.precio_normal;
                    o.lot = inverntoryData.lote;
                    o.maximo = inverntoryData.maximo;
                    o.moneda = priceData.moneda;
                    // Quantities, multiples and stock are rounded to 2 decimals; a
                    // cantidad_multiplo of exactly 0 becomes 1 and a null disponibilidad becomes
                    // 0.
                    o.cantidad = decimal.Round(row.cantidad, 2);
                    o.multiplo = priceData.cantidad_multiplo == 0.0m ? 1.0m : decimal.Round(priceData.cantidad_multiplo, 2);
                    o.disponible = decimal.Round(available.disponibilidad ?? 0.0m, 2);

                    // Line amount is quantity times unit price, so 3 units at 12.50 give 37.50.
                    o.ammount = o.cantidad * o.precio;

                    o.completado = false;
                    o.image = data.default_image;
                    o.defaultImage = data.default_image;
                    o.SinFoto = data.default_image;

                    o.bigImage = data.image_full;
                    o.smallImage = data.image_thumbnail;

                    // Formatted with thousands separators and two decimals in the current culture,
                    // so 1234.5 becomes 1,234.50 under an English culture.
                    o.listPrice = priceNormal.ToString("#,##0.00");

                    // status keeps only the latest productActivity result, and that value picks
                    // the final snackbar text; a 400 skips inserting this item even though it was
                    // already counted in i.
                    status = productActivity(data.genericoId, userConnected.tenantId, data,listCategoria, apiServices);
                    if (status == 400)
                        continue;

                    o.active = true;
                    o.date_created = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    o.date_updated = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    

                    await BasePageModel.db.InsertAsync(o);
                }

                // The first services row is removed after the loop whether or not every item
                // loaded.
                var row2 = BasePageModel.db.Query<Data.Models.Service>("select * from services").FirstOrDefault();
                if (row2 != null)
                    await BasePageModel.db.DeleteAsync<Data.Models.Service>(row2.Id);

                // The inserted rows are read back and sorted by name, then by larger quantity
                // first for equal names, and become listCategoryOne.
                Orders = db.Query<Ordenes>("select * from ordenes where tenantId =" + userConnected.tenantId + " and divisionId =" + userConnected.divisionId + " and contactId =" + customer.contactId + " and completado = 0").Select(c => c).ToList();

                var ordItem = from ord in Orders
                              orderby ord.name ascending, ord.cantidad descending
                              select ord;

                listCategoria = new ObservableCollection<Orden>(ordItem).ToObservableCollection();
                listCategoryOne = listCategoria;

                // When nothing was processed the user sees "La orden esta vacía" and 0 is
                // returned; otherwise 200 needs at least one line with a positive quantity.
                if (i > 0)
                {
                    await App.Current.MainPage.DisplaySnackBar(status == 200 ? "Se terminó de cargar" : "Ocurrió un error en la aplicación, vuelva a intentarlo", actionButtonText: "OK");

                    quantityItem = listCategoria.Count;
                    if (listCategoria != null)
                    {
                        int quantity = listCategoria.Count(p => p.cantidad > 0);

                        if (quantity > 0)
                            return 200;
                    }

                    return 400;
                }

                await App.Current.MainPage.DisplaySnackBar("La orden esta vacía", actionButtonText: "OK");

                return 0;
            }
            catch (Exception e)
            {
                LogCrash err = new LogCrash();
                err.message = e.Message;
                err.methodName = "ListOrderLocal";
                err.page = "ShopingCartPageModel";
                err.position = "try-catch";
                err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                await BasePageModel.db.InsertAsync(err);
            }
            return 400;
        }

        /// <summary>
        /// Loads the user's customer row, converts it into customerModel through objectFill and
        /// marks it as able to order; the bound name and image are set through
        /// Device.BeginInvokeOnMainThread so those UI-bound members change on the main thread.
        /// </summary>
        private void GetInfoUser()
        {
            customer = BasePageModel.db.Get<clienteModel>(a => a.contactId == userConnected.contactId);
            customerModel = objectFill.Fill_Cliente(customer);
            customerModel.makeOrder = true;

            Device.BeginInvokeOnMainThread(() =>
            {
                userNamelb = customer.name;
                imageUser = customerModel.image;
            });
        }

        /// <summary>
        /// Decides whether ordering must stop to show a location popup: it returns true whenever it
        /// queues one, and false when it queues none, for example when the nearest-retailer lookup
        /// returns null or fails. The client's stored latitude and longitude are sent to the
        /// nearest-retailers endpoint, and a retailer counts as a match only when both coordinates
        /// are exactly equal.
        /// </summary>
        public async Task<bool> ValidateGuest()
        {
            try
            {
                var client = db.Get<Clientes>(a => a.contactId == userConnected.contactId);

                // flagDialog marks a retailer match and flagDialog1 its absence; they start
                // opposite and are flipped together, so only one of the two blocks below can run.
                bool flagDialog = false;
                bool flagDialog1 = true;

                var rowNear = await apiServices.GetPatientAsync<Rows>("virgin_eye", userConnected.token_type, userConnected.access_token, "/public/v2/location/nearest/retailers" + "?latitude=" + client.latitude + "&longitude=" + client.longitude);

                if (rowNear == null)
                    return false;

                foreach(ModelView.MapaSucursales local in rowNear.data)
                {
                    if (local.latitude == client.latitude && local.longitud == client.longitude)
                    {
                        flagDialog = true;
                        flagDialog1 = false;
                        break;
                    }
                }

                // With a match, InfoChangeLocalPopup is queued on the main thread and true is
                // returned, whether the client is a guest or not.
                if (flagDialog == true)
                {
                    if (client.clienteEsInvitado == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                        await PopupNavigation.Instance.PushAsync(new InfoChangeLocalPopup());
                        });
                        return true;
                    }

                    if (client.clienteEsInvitado == false)
                    {
                        if (flagDialog1 == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                                    {
                                    await PopupNavigation.Instance.PushAsync(new MessageChangeToInitPopup());
                                    datallr detail = BasePageModel.db.Get<datallr>(a => a.contactId == userConnected.contactId && a.is_show == true);
                                    if (detail != null && detail.favorite_local == -1)
                                        db.Update<datallr>(new { favorite_local = "0" }, d => d.is_show == true && d.contactId == userConnected.contactId);
                                });
                        }

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                        await PopupNavigation.Instance.PushAsync(new InfoChangeLocalPopup());
                        });
                        return true;
                    }
                }

                // Without a match, MessageChangeToInitPopup is queued, a favorite_local of -1 on
                // the shown datallr row is reset to "0", and InfoChangeLocalPopup follows; both
                // are queued with BeginInvokeOnMainThread, so true is returned before either
                // appears.
                if (flagDialog1 == true)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                    await PopupNavigation.Instance.PushAsync(new MessageChangeToInitPopup());
                        datallr detail = BasePageModel.db.Get<datallr>(a => a.contactId == userConnected.contactId && a.is_show == true);
                        if (detail != null && detail.favorite_local == -1)
                            db.Update<datallr>(new { favorite_local = "0" }, d => d.is_show == true && d.contactId == userConnected.contactId);
                    });


                    Device.BeginInvokeOnMainThread(async () =>
                    {
                    await PopupNavigation.Instance.PushAsync(new InfoChangeLocalPopup());
                    });
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                LogCrash err = new LogCrash();
                err.message = e.Message;
                err.methodName = "ValidateGuest";
                err.page = "ShoppingCarPageModel";
                err.position = "try-catch";
                err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                await BasePageModel.db.InsertAsync(err);
            }
            return false;
        }

        /// <summary>
        /// Both the platform dependency service and Xamarin.Essentials must report internet;
        /// otherwise ConnectionPopup is awaited and false returned. An exception is logged and also
        /// yields false, so callers treat it like a missing connection.
        /// </summary>
        private async Task<bool> ValidateConnection()
        {
            try
            {
                Connectivity connection = new Connectivity();

                bool flaginternetconn = await connection.dependencyservice();
                bool flagInternet = Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;

                if (flaginternetconn == false || flagInternet == false)
                {
                    await PopupNavigation.Instance.PushAsync(new ConnectionPopup());
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                LogCrash err = new LogCrash();
                err.message = e.Message;
                err.methodName = "ValidateConnection";
                err.page = "ShoppingCarPageModel";
                err.position = "try-catch";
                err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                await BasePageModel.db.InsertAsync(err);
            }
            return false;
        }

        /// <summary>
        /// Reloads the retailer settings from the server and copies the catalog display options
        /// into this page model's members; a datallr task_type_id of 1 switches order_by to
        /// "catalogo.Id desc". SQLiteAsync.Update1 runs even when the settings request does not
        /// return 200, using whatever setting already holds.
        /// </summary>
        private async Task OrderByList()
        {
            try
            {
                GetSettingServer s = new GetSettingServer();
                await s.GetSettingsServer();
                if (s.status == 200)
                {
                    setting = await s.FillObject();

                    sendETA = setting.send_eta_when_creating_order;
                    productEstimatedTime = setting.product_estimated_time;
                    priceSelect = setting.show_price_type;
                    catalogCategories = setting.show_product_categories_in_catalog;
                    show_stock_lots = setting.show_product_stock_or_lots_in_catalog;
                    catalogFilter = setting.catalog_first_filter_by_categories;
                    catalogFilterRecharge = setting.catalog_custom_reload;

                    datallr detallr = new datallr();
                    detallr = db.Get<datallr>(a => a.contactId == userConnected.contactId);

                    if (detallr != null)
                    {
                        mydevice = detallr.task_type_id;
                        if (mydevice == 1)
                            order_by = "catalogo.Id desc";
                    }
                }
                SQLiteAsync db1 = new SQLiteAsync();
                await db1.Update1(userConnected.contactId, setting);
            }
            catch (Exception e)
            {
                LogCrash err = new LogCrash();
                err.message = e.Message;
                err.methodName = "OrderByList";
                err.page = "ShoppingCarPageModel";
                err.position = "try-catch";
                err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                await BasePageModel.db.InsertAsync(err);
            }
        }

        /// <summary>
        /// Re-sorts listCategoryOne by name, by code, or by price (descending for HIGHER_PRICE,
        /// ascending for LOWER_PRICE) and sets status to 0; an unrecognised option leaves both
        /// unchanged. Each branch builds a new ObservableCollection, so a binding still holding the
        /// old collection keeps the old order, and because LINQ ordering is stable, items with
        /// equal keys keep their previous relative order. A null option throws on Equals.
        /// </summary>
        private void OrderListBy(string option)
        {
            if (option.Equals(Name_Order))
            {
                listCategoryOne = new ObservableCollection<Orden>(from order in listCategoryOne
                                                                  orderby order.name
                                                                  select order);

                status = 0;
            }

            if (option.Equals(stringCode))
            {
                listCategoryOne = new ObservableCollection<Orden>(from order in listCategoryOne
                                                                  orderby order.code
                                                                  select order);

                status = 0;
            }

            if (option.Equals(HIGHER_PRICE))
            {
                listCategoryOne = new ObservableCollection<Orden>(listCategoryOne.OrderByDescending(a => a.precio));

                status = 0;
            }

            if (option.Equals(LOWER_PRICE))
            {
                listCategoryOne = new ObservableCollection<Orden>(listCategoryOne.OrderBy(a => a.precio));

                status = 0;
            }
        }

        /// <summary>
        /// While any services row exists it alerts that the order is still loading and returns;
        /// otherwise each recognised option sets status to 0 and any other option changes nothing.
        /// The alert is marshalled to the main thread because this method is started through
        /// Task.Run.
        /// </summary>
        private async Task ChangeProductFilter(string option)
        {
            try
            {
                var r = BasePageModel.db.Query<Data.Models.Service>("select * from services");
                if (r.Any())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await user.App.Current.MainPage.DisplayAlert(Constans.alert, "Estamos cargando tu orden, por favor espera", Constans.yes);
                    });
                    return;
                }

                int codigoProducto = 0;

                if (option.Equals(Name_Order))
                {
                    status = 0;
                }

                if (option.Equals(stringCode))
                {
                    status = 0;
                }

                if (option.Equals(LOWER_PRICE))
                {
                    status = 0;
                }

                if (option.Equals(HIGHER_PRICE))
                {
                    status = 0;
                }
            }
            catch (Exception e)
            {
                LogCrash err = new LogCrash();
                err.message = e.Message;
                err.methodName = "ChangeProductFilter";
                err.page = "ShoopingPageModel";
                err.position = "try-catch";
                err.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                await BasePageModel.db.InsertAsync(err);
            }
        }
    }
}
