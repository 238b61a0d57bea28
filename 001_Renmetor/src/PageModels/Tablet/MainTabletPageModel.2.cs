using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Humanizer;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.SecureStorage;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.APIS;
using Renmetor.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using xForms = Xamarin.Forms;
using Renmetor.Modelo.SQL;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        #region propiedades

        private CalculateAmount convert = new CalculateAmount();
        private bool btj = true;
        List<Modelo.ordenModel> products = new List<Modelo.ordenModel>();
        FillList listFill = new FillList();
        FillObject objectFill = new FillObject();
        ModelView.Cliente customerModel = new ModelView.Cliente();
        #endregion

        #region comandos
        public Command InfoPromotionCommand
        {
            get { return bvk; }
            set
            {
                if (Equals(bvk, value))
                    return;
                bvk = value;
                RaisePropertyChanged(nameof(InfoPromotionCommand));

            }
        }

        public Command SearchMainCommand
        {
            get { return bvl; }
            set
            {
                if (Equals(bvl, value))
                    return;
                bvl = value;
                RaisePropertyChanged(nameof(SearchMainCommand));

            }
        }

        public Command SincronizarDatos
        {
            get { return bvm; }
            set
            {
                if (Equals(bvm, value))
                    return;
                bvm = value;
                RaisePropertyChanged(nameof(SincronizarDatos));

            }
        }

        public Command PushCommand
        {
            get { return bvn; }
            set
            {
                if (Equals(bvn, value))
                    return;
                bvn = value;
                RaisePropertyChanged(nameof(PushCommand));

            }
        }

        public Command SearchCategory
        {
            get { return bvo; }
            set
            {
                if (Equals(bvo, value))
                    return;
                bvo = value;
                RaisePropertyChanged(nameof(SearchCategory));

            }
        }

        public Command ChangeImageCommand
        {
            get { return bvp; }
            set
            {
                if (Equals(bvp, value)) return;
                bvp = value;
                RaisePropertyChanged(nameof(ChangeImageCommand));
            }
        }

        public Command CloseSessionCommand
        {
            get { return bvq; }
            set
            {
                if (Equals(bvq, value))
                    return;
                bvq = value;
                RaisePropertyChanged(nameof(CloseSessionCommand));
            }
        }
        public Command SearchBarCommand
        {
            get { return bvr; }
            set
            {
                if (Equals(bvr, value))
                    return;
                bvr = value;
                RaisePropertyChanged(nameof(SearchBarCommand));
            }
        }

        public Command ShoopingCarCommand
        {
            get { return bvs; }
            set
            {
                if (Equals(bvs, value))
                    return;
                bvs = value;
                RaisePropertyChanged(nameof(ShoopingCarCommand));
            }
        }

        public Command FullScreenCommand
        {
            get { return bvt; }
            set
            {
                if (Equals(bvt, value))
                    return;
                bvt = value;
                RaisePropertyChanged(nameof(FullScreenCommand));
            }
        }

        public Command GoToViewMain
        {
            get { return bvu; }
            set
            {
                if (Equals(bvu, value))
                    return;
                bvu = value;
                RaisePropertyChanged(nameof(GoToViewMain));
            }
        }
        #endregion

        #region variables
        ListView OptionMenuList = new ListView();
        Modelo.clienteModel customer = new clienteModel();

        public bool menu
        {
            get { return bvv; }
            set
            {
                if (bvv == value)
                    return;
                bvv = value;
                RaisePropertyChanged(nameof(menu));
            }
        }

        public bool menuCategory
        {
            get { return bvw; }
            set
            {
                if (bvw == value)
                    return;
                bvw = value;
                RaisePropertyChanged(nameof(menuCategory));
            }
        }

        public bool isvisiblecheckout
        {
            get { return bvx; }
            set
            {
                if (bvx == value)
                    return;
                bvx = value;
                RaisePropertyChanged(nameof(isvisiblecheckout));

            }
        }

        public ModelView.OptionMenu OptionMenuSelected
        {
            get { return _optionMenuSelected; }
            set
            {
                if (Equals(_optionMenuSelected, value))
                    return;
                _optionMenuSelected = value;
                RaisePropertyChanged(nameof(OptionMenuSelected));
                NavigationMenu(value);
            }
        }

        public string SearchMainText
        {
            get { return _searchMainText; }
            set
            {
                if (string.Equals(_searchMainText, value, StringComparison.Ordinal))
                    return;
                _searchMainText = value;
                RaisePropertyChanged(nameof(SearchMainText));
                SearchMainCommand?.Execute(value);
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (string.Equals(_searchText, value, StringComparison.Ordinal))
                    return;
                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
                SearchCommand?.Execute(value);
            }
        }

        public bool IsRefresh
        {
            get { return _isRefresh; }
            set
            {
                if (_isRefresh == value)
                    return;
                _isRefresh = value;
                RaisePropertyChanged(nameof(IsRefresh));
            }
        }

        public string icon_search
        {
            get { return (ShowSearchBar == false) ? "search_gray" : "Search"; }
        }

        StackLayout body = new StackLayout();

        List<Modelo.SQL.vw_Config> listConfig = new List<vw_Config>();
        public string iconEspecial
        {
            get
            {
                return this.IconEspecial;
            }
            set
            {
                if (this.IconEspecial != value)
                {
                    this.IconEspecial = value;
                    RaisePropertyChanged(nameof(iconEspecial));
                }
            }
        }

        //Helpers
        MainEcommerceHelpers mainHelpers = new MainEcommerceHelpers();
        CarouselView carouselBanners = new CarouselView();
        SyncFirstTime syncInfo = new SyncFirstTime();
        List<Modelo.orderHeader> CollectionOrders = new List<Modelo.orderHeader>();

        public bool ShowSearchBar
        {
            get { return bvy; }
            set
            {
                if (bvy == value)
                    return;
                bvy = value;
                RaisePropertyChanged(nameof(icon_search));

                RaisePropertyChanged(nameof(NotShowSearchBar));
                RaisePropertyChanged(nameof(ShowSearchBar));

            }
        }

        public bool NotShowSearchBar
        {
            get { return !ShowSearchBar; }
        }

        public ModelView.Orden OrdenSelected
        {
            get { return _ordenSelected; }
            set
            {
                if (Equals(_ordenSelected, value))
                    return;
                _ordenSelected = value;
                RaisePropertyChanged(nameof(OrdenSelected));
                if (value == null) return;
                if (value != null)
                    ImagenCommand?.Execute(value);
            }
        }


        public bool enablePushNotification
        {
            get { return bvz; }
            set
            {
                if (bvz == value)
                    return;
                bvz = value;
                RaisePropertyChanged(nameof(enablePushNotification));
            }
        }
        #endregion

        public MainTabletPageModel()
        {
            listCategoryOne = new ObservableCollection<ModelView.Orden>();
            conexion = new Helpers.Connectivity();
            downloadData = new DownLoadFirstTime();
            OrderListCommand = new Command(async () =>
            {
                if (Settings.UserIsAuthenticated)
                {
                    if (isPending)
                    {
                        products = new List<Modelo.ordenModel>();
                        foreach (ModelView.Orden product in listCategoryOne.Where(c => c.cantidad > 0))
                        {
                            Modelo.ordenModel producto = new Modelo.ordenModel();
                            producto.codigoProducto = $"{product.tenantId}-" + product.itemId;
                            producto.cantidadOrdenada = product.cantidad;
                            producto.calculateAmountItem = Math.Round(promotion.OperacionTotal(product), 2);
                            producto.suggestedWholesalePrice = product.suggestedWholesalePrice;
                            producto.addedToOrder = DateTimeOffset.Now;
                            producto.stockUnitPiecesPerPackage = product.stockUnitPiecesPerPackage > 0 ? product.stockUnitPiecesPerPackage : 1;
                            producto.estadoOrden = "C";
                            producto.notas = "";
                            producto.tenantId = Convert.ToInt32(product.tenantId);
                            producto.contactId = customer.contactId;
                            producto.accountId = customer.accountId;
                            producto.orderId = null;
                            producto.pricingMethod = 1;
                            producto.orderLineNumber = products.Count;
                            products.Add(producto);
                        }
                        Page pageContact;
                        Ordermodel obj = new Ordermodel();
                        var savedItems = Convert.ToInt64(CrossSecureStorage.Current.GetValue("SavedItemList"));
                        var item = await HelperWoo.GetAddress($"api/method/supplierAppAPI.api.get_melrolix_fecha_de_entrega_agregada?melrolix_enlace_fecha_de_entrega_agregada={savedItems}")
                            .ConfigureAwait(false);
                        if (item != null)
                        {
                            contactAddress valueAdress = JsonConvert.DeserializeObject<contactAddress>(item.ConvertToString()) ?? new contactAddress();
                            if (valueAdress != null)
                            {
                                obj.contactAddress = valueAdress.addressTitle;
                                obj.address = valueAdress.address;
                                obj.showComplete = false;
                                obj.numberPhone = valueAdress.phone;
                                obj.fullName = valueAdress.fullName;
                                obj.addressId = valueAdress.addressId;
                                obj.listOrder = products;
                                obj.value = Math.Round(balance, 2);
                                obj.shipping = "0.00";
                                obj.postalCode = valueAdress.postalCode;
                                obj.cardCode = "00000000000";
                                obj.type = 1;
                                obj.secondaryAddressId = savedItems;
                                pageContact = new View.MainPages.CheckOutSummaryPage(obj);
                            }
                        }
                        else
                        {
                            contactAddress valueAdress1 = GetAddress().FirstOrDefault() ?? new contactAddress();
                            obj.contactAddress = valueAdress1.addressTitle;
                            obj.address = valueAdress1.address;
                            obj.showComplete = false;
                            obj.numberPhone = valueAdress1.phone;
                            obj.fullName = valueAdress1.fullName;
                            obj.addressId = valueAdress1.addressId;
                            obj.listOrder = products;
                            obj.value = Math.Round(balance, 2);
                            obj.shipping = "0.00";
                            obj.postalCode = valueAdress1.postalCode;
                            obj.cardCode = "00000000000";
                            obj.type = 1;
                            obj.secondaryAddressId = savedItems;
                            pageContact = new View.MainPages.CheckOutSummaryPage(obj);
                        }
                        NavigationPage page = new NavigationPage(pageContact);
                        page.BarBackgroundColor = Color.White;
                        NavigationPage.SetHasNavigationBar(page, false);
                        await CoreMethods.PushPageModel<OrderDetailPageModel>(obj);
                    }
                    else
                        ShowAlert("Renmetor", $"{Strings.MsgInfoEmptyOrder}", "Aceptar");
                }
                else
                    await ShowMessage(Strings.MsgUserNoAutheticated);
            });

            SearchBarCommand = new Command(() =>
            {
                ChangeStatusSeachBar();
            });

            ChangeImageCommand = new Command(async () =>
            {
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await ShowAlert("Aviso", Resources.Strings.CanNotGetPhoto, AceptarButton);
                    return;
                }
                var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "Receipts",
                    Name = "test.jpg"
                });
                IsLoading = true;
                if (file == null)
                {
                    await ShowAlert("Aviso", Resources.Strings.UserCanceledPhoto, AceptarButton);
                    IsLoading = false;
                    return;
                }
                socialImg = file.Path;
                IsLoading = false;
                await SaveProfile();
                if (IsModalvisible == false)
                    await ShowModalProfile();
            });

            ShoopingCarCommand = new Command(async () =>
            {
                validate.IsOrder = true;
                if (Settings.UserIsAuthenticated)
                {
                    if (Settings.UserIsAuthenticated)
                    {
                        if (isPending)
                        {
                            await Task.Delay(500);
                            await CoreMethods.PushPageModel<ShoppingCarPageModel>(Strings.CarroCompra, false, true);
                        }
                        else
                        {
                            AddItemInShoppingCar();
                            await CoreMethods.PushPageModel<ShoppingCarPageModel>(Strings.CarroCompra, false, true);
                        }
                    }
                }
            });

            ProfileCommand = new Command(async () =>
            {
                validate.IsOrder = false;
                if (Settings.UserIsAuthenticated)
                    await CoreMethods.PushPageModel<PerfilPageModel>();
                else
                    await ShowMessage(Strings.MsgUserNoAutheticated);
            });

            PushCommand = new Command(async () =>
            {
                await CrossPermission();
            });

            SincronizarDatos = new Command(async () =>
            {
                var connected = await ValidateConnection();
                if (connected == false) return;
                var option = await ShowConfirmation(Strings.MsgCloudToDevice, Strings.MsgCloudToDeviceTitle);
                if (option == false) return;
                IsBusy = true;
                Device.BeginInvokeOnMainThread(async () =>
                  await syncInfo.DownloadAllData(1)
                );
                Device.BeginInvokeOnMainThread(async () =>
                    await syncInfo.DownLoadAllImages(customer.contactId.ToString()));
                Device.BeginInvokeOnMainThread(() =>
                  syncInfo.MainDownLoadAllImages("banner"));
                Device.BeginInvokeOnMainThread(() =>
                  syncInfo.MainDownLoadAllImages("logo"));
                await ShowMessage(Strings.DataUploadedFromCloudSuccessfully);
                IsBusy = false;
            });

            SearchCategory = new Command(async () =>
            {
                if (ShowSearchBar) return;
                await CoreMethods.PushPageModel<CategoriesPageModel>($"{Strings.search_by}", false, true);
            });

            InfoPromotionCommand = new Command<ModelView.Orden>(async (ModelView.Orden orden) =>
            {
                ModelView.Orden product = listCategoryOne.Where(b => b.itemId == orden.itemId).FirstOrDefault();
                promotions = promotion.GetPromotion(product);
                bvk = new Command(() => { });
                CoreMethods.PushPageModel<PromotionDetailPageModel>(promotions);
            });

            DepartamentoCommand = new Command<Controls.ButtonImageControl>(async (Controls.ButtonImageControl button) =>
            {
                if (Convert.ToInt32(button.CommandParameter) > 0)
                    await CoreMethods.PushPageModel<CatalogPageModel>(button.TextValue);
            });

            FamiliaCommand = new Command<Controls.ButtonImageControl>(async (Controls.ButtonImageControl button) =>
            {
                if (Convert.ToInt32(button.CommandParameter) > 0)
                    await CoreMethods.PushPageModel<FamilyPageModel>(button);
            });

            LineaCommand = new Command<Controls.ButtonImageControl>(async (Controls.ButtonImageControl button) =>
            {
                if (Convert.ToInt32(button.CommandParameter) > 0)
                    await CoreMethods.PushPageModel<LinePageModel>(button);
            });

            SubLineaCommand = new Command<Controls.ButtonImageControl>(async (Controls.ButtonImageControl button) =>
            {
                if (Convert.ToInt32(button.CommandParameter) > 0)
                    await CoreMethods.PushPageModel<CategoryPageModel>(button);
            });

            ViewCommand = new Command(() =>
            {
                if (IsMedium == false && IsLarge == false)
                {
                    IsMedium = true;
                    TitleHeader = $"{Strings.MediumTitle}";
                    ViewTitle = Large;
                    MediumTitle = $"{Strings.MediumTitle}";
                    LargeTitle = $"{Strings.LargeTitle}";
                    IsDetail = false;

                }
                else if (IsMedium == false && IsLarge == true)
                {
                    TitleHeader = $"{Strings.LargeTitle}";
                    MediumTitle = $"{Strings.MediumTitle}";
                    LargeTitle = $"{Strings.LargeTitle}";
                    ViewTitle = Details;
                    IsMedium = true;
                    IsLarge = false;
                    IsDetail = false;
                }
                else if (IsMedium == true && IsLarge == false)
                {
                    TitleHeader = $"{Strings.stringItems}";
                    MediumTitle = $"{Strings.MediumTitle}";
                    LargeTitle = $"{Strings.LargeTitle}";
                    Details = $"{Strings.Details}";
                    ViewTitle = $"{Strings.stringItems}";
                    IsDetail = true;
                    IsMedium = false;
                    IsLarge = false;
                }
            });

            FavoriteCommand = new Command<ModelView.Orden>(async (ModelView.Orden productSelected) =>
            {
                if (Settings.UserIsAuthenticated == false)
                    await ShowMessage(Strings.MsgUserNoAutheticated);
                else
                {
                    IsLoading = true;
                    productSelected.wishlist = !productSelected.wishlist;
                    Modelo.wishList whislistCreate = objectFill.FillWishList(productSelected);
                    var kate = await HelperWoo.PostItem($"api/method/supplierAppAPI.api.crear_o_actualizar_favoritos_y_canasta_de_compra", whislistCreate);
                    if (kate != null)
                    {
                        string x = kate.ToString();
                        Modelo.wishListValidate wishList = JsonConvert.DeserializeObject<Modelo.wishListValidate>(x) ?? new Modelo.wishListValidate();
                        Exception ex = new Exception(wishList.message.msg);
                        ManageException(ex);
                        productSelected.cart_item_name = wishList.message.msg;
                        RaisePropertyChanged(nameof(listCategoryOne));
                    }
                    IsLoading = false;

                }
            });

            SlideMenuCommand = new Command(() =>
            {
                menu = !menu;
            });

            wishlistCommand = new Command(async () =>
            {
                if (Settings.UserIsAuthenticated)
                {
                    await CoreMethods.PushPageModel<WishListPageModel>("");
                }
                else
                    await ShowMessage(Strings.MsgUserNoAutheticated);
            });

            PlusCommand = new Command<ModelView.Orden>(async (ModelView.Orden orden) =>
            {
                if (Settings.UserIsAuthenticated)
                {
                    if (orden.blocked == true) return;
                    convert.increment(orden, 1);
                    HelperWoo.UpdateElementQty = orden;
                    MessagingCenter.Send<object, bool>(this, "updateEventQty", true);
                }
                else
                    await ShowMessage(Strings.MsgUserNoAutheticated);
            });

            MinusCommand = new Command<ModelView.Orden>((ModelView.Orden orden) =>
            {
                if (orden.blocked == true) return;
                convert.decrement(orden, 1);
                HelperWoo.UpdateElementQty = orden;
                MessagingCenter.Send<object, bool>(this, "updateEventQty", true);
            });

            CompletedCommand = new Command<ModelView.Orden>((ModelView.Orden orden) =>
            {
                if (orden.blocked == true) return;
                orden.cantidad = orden.stockMaximumOrderQuantity;
                HelperWoo.UpdateElementQty = orden;
                MessagingCenter.Send<object, bool>(this, "updateEventQty", true);
            });

            CheckOutCommand = new Command(async () =>
            {
                if (Settings.UserIsAuthenticated)
                {
                    if (isPending)
                    {
                        products = new List<Modelo.ordenModel>();
                        foreach (ModelView.Orden product in listCategoryOne.Where(c => c.cantidad > 0))
                        {
                            Modelo.ordenModel producto = new Modelo.ordenModel();
                            producto.codigoProducto = product.line_item_name;
                            producto.cantidadOrdenada = product.cantidad;
                            producto.calculateAmountItem = Math.Round(promotion.OperacionTotal(product), 2);
                            producto.suggestedWholesalePrice = product.suggestedWholesalePrice;
                            producto.addedToOrder = DateTimeOffset.Now;
                            producto.stockUnitPiecesPerPackage = product.stockUnitPiecesPerPackage > 0 ? product.stockUnitPiecesPerPackage : 1;
                            producto.estadoOrden = "C";
                            producto.notas = "";
                            producto.orderCartId = product.orderCartId;
                            producto.tenantId = String.IsNullOrEmpty(product.line_item_name) ? 1 : Convert.ToInt32(product.line_item_name.Substring(0, 1));
                            producto.contactId = customer.contactId;
                            producto.accountId = customer.accountId;
                            producto.orderId = null;
                            producto.pricingMethod = 1;
                            producto.orderLineNumber = products.Count;
                            products.Add(producto);
                            BasePageModel.db.AddOrUpdateObjetc(products);
                        }
                        Modelo.orderHeader obj = new Modelo.orderHeader();
                        var address = GetAddress().FirstOrDefault() ?? new Modelo.SQL.contactAddress();
                        obj.contactAddress = address.addressTitle;
                        obj.address = address.address;
                        obj.showComplete = false;
                        obj.numberPhone = address.phone;
                        obj.fullName = address.fullName;
                        obj.addressId = address.addressId;
                        obj.listOrder = products;
                        obj.valueInmodel = balance;
                        obj.shipping = "0.00";
                        obj.postalCode = address.postalCode;
                        obj.type = 1;
                        await CoreMethods.PushPageModel<OrderDetailPageModel>(obj);
                    }
                    else
                        ShowAlert("Renmetor", $"{Strings.MsgInfoEmptyOrder}", "Aceptar");
                }
                else
                    await ShowMessage(Strings.MsgUserNoAutheticated);
            });

            ImagenCommand = new Command<ModelView.Orden>((ModelView.Orden orden) =>
            {
                if (orden == null) return;
                orden.visibleControls = !orden.visibleControls;
                if (OrdenSelected != null)
                    OrdenSelected.visibleControls = false;
                OrdenSelected = orden;
            });

            SearchCommand = new Command(async () =>
            {
                if (string.IsNullOrEmpty(SearchText))
                    return;
                await CoreMethods.PushPageModel<CatalogPageModel>($"{Strings.search_by} && {SearchText}", false, true);
            });

            SearchMainCommand = new Command(async () =>
            {
                if (string.IsNullOrEmpty(SearchMainText))
                    return;
                await CoreMethods.PushPageModel<CatalogPageModel>($"{Strings.search_by} && {SearchMainText}", false, true);
            });

            SearchDepartment = new Command<int>(async (int id) =>
            {
                foreach (vw_Department obj in departmentList)
                {
                    if (id == obj.id)
                        await CoreMethods.PushPageModel<CatalogPageModel>($"{Strings.search_by}-{ obj.title }");
                }
            });
            SearchFamily = new Command<int>(async (int id) =>
            {
                foreach (vw_Family obj in FamilyList)
                {
                    if (id == obj.id)
                        await CoreMethods.PushPageModel<CatalogPageModel>($"{Strings.search_by}-{ obj.title }");
                }
            });

            FullScreenCommand = new Command<ModelView.Orden>(async (ModelView.Orden product) =>
            {
                await CoreMethods.PushPageModel<FullProductViewPageModel>(product);
            });

            SearchLine = new Command<int>(async (int id) =>
            {
                foreach (vw_Line obj in lineList)
                {
                    if (id == obj.id)
                        await CoreMethods.PushPageModel<CatalogPageModel>($"{Strings.search_by}-{ obj.title }");
                }
            });

            RefreshCommand = new Command<string>(async (string type) =>
            {
                if (type == "products")
                    await syncInfo.DownloadAllData(1);
                else if (type == "banner")
                    syncInfo.MainDownLoadAllImages("banner");
                else if (type == "tags")
                    syncInfo.MainDownLoadAllImages("logo");
            });

            GoToViewMain = new Command(async () =>
            {
                if (Settings.UserIsAuthenticated)
                    await CoreMethods.PushPageModel<MainTabletPageModel>();
                else
                {
                    var parametro = System.Convert.ToInt64(Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("ishomepage"));
                    if (parametro == 1)
                        await LimpiarStack($"///{Strings.WelcomePage}");
                }
            });

            CategoryCommand = new Command(async () =>
            {
                await CoreMethods.PushPageModel<CategoriesPageModel>($"{Strings.search_by}", false, true);
            });

            ChangeFilterStatusCommand = new Command<string>((string option) =>
            {
                switch (option)
                {
                    case "show_all":
                        showAll = isSelected ? false : true;
                        hideAllLine = false;
                        break;
                    case "all_line":
                        hideAllLine = isSelected ? false : true;
                        showAll = false;
                        break;
                }
                foreach (vw_Line line in lineList)
                {
                    if (showAll)
                        line.isSelected = isSelected;
                    if (hideAllLine)
                        line.isSelected = hideAllLine;
                    foreach (vw_Department department in line.listDepartment)
                    {
                        if (showAll)
                            department.isSelected = isSelected;
                        if (hideAllLine)
                            department.isSelected = hideAllLine;
                        foreach (vw_Family family in department.listFamily)
                        {
                            if (showAll)
                                family.isSelected = isSelected;
                            if (hideAllLine)
                                family.isSelected = hideAllLine;
                            foreach (vw_Category category in family.listCategory)
                            {
                                if (showAll)
                                    category.isSelected = isSelected;
                                if (hideAllLine)
                                    category.isSelected = hideAllLine;
                            }
                        }
                    }
                }
            });

            CloseSessionCommand = new Command(async () =>
            {
                var option = await ShowConfirmation(Strings.MsgLogOut, Strings.Alert);
                if (option == false) return;
                customerModel.registeredVersion = $"{Constants.api}|{DeviceInfo.Model}|{DeviceInfo.Platform}|{Settings.TokenDevice}|{AppSettings.CurrentAppVersion}";
                customerModel.registrationToken = string.Empty;
                var x = await HelperAuth.PostItem($"api/method/supplierAppAPI.api.actualizar_perfil_comprador", customerModel);
                if (x != null)
                {
                    Settings.Message = JsonConvert.SerializeObject(customerModel);
                    var clientValidate = System.Convert.ToInt64(x.ToString());
                    if (clientValidate == 1)
                    {
                        db.DeleteIdTable(Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("contactId"), "contactId");
                        usercloseSession();
                    }
                }
                else
                    ShowMessage(x.ToString());
            });
        }

        public override async void Init(object initData)
        {
            base.Init(initData);
            try
            {
                products = new List<Modelo.ordenModel>();
                IsLoading = true;
                newOrderNumber = false;
                getFavoritos = 0;
                stringItems = AppResources.items;
                stringSymbol = CrossSecureStorage.Current.GetValue("currency", null);
                customer = BasePageModel.db.GetFirsNullable<clienteModel>();
                var unded = BasePageModel.db.GetFirs<Unded>();
                if (unded != null)
                    stringUnded = unded.desclarg_udmed;
                IsLogoTitle = validate.IsShowElement(db, "SM123");
                IsTextTitle = (!IsLogoTitle);
                GetInfoUser();
                if (Settings.UserIsAuthenticated)
                {
                    ClearSQLForCustomer();
                    ResetDataDataBase();
                    httpWoocomerce.CreateUrl();
                    btj = !btj;
                    if (btj == true)
                    {
                        IsLoading = true;
                        Device.BeginInvokeOnMainThread(async () =>
                        await syncInfo.DownloadAllData(customer.contactId));
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await syncInfo.DownLoadAllImages(customer.contactId.ToString());
                        });
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            syncInfo.MainDownLoadAllImages("banner");
                            syncInfo.MainDownLoadAllImages("logo");
                        });
                        if (Settings.EnableSync != null)
                            StringEnableSync = (bool)Settings.EnableSync ? $"{Strings.Disable} {Strings.RealTime}" : $"{Strings.Enable} {Strings.RealTime}";

                        enablePushNotification = Settings.EnableSync != null && (bool)Settings.EnableSync;
                    }
                }
                else
                {
                    Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("contactId", "");
                    var customerModel = db.GetFirsNullable<clienteModel>();
                    if (customerModel != null)
                        customerModel.contactId = 0;
                }
                await SetPaymentMethods();
                foreach (vw_MCPushItem push in db.GetList<vw_MCPushItem>())
                    FillPushMenu(push);
                viewimage = socialImg;
                numberNotifications = db.GetList<MCNotification>().Count;
                var tDate = Convert.ToDateTime(GetStorage("timeStamp"));
                var Banners = db.GetList<ModelView.vw_imageXtenant>().Where(c => c.active == true && c.elementId == Plugin.SecureStorage.CrossSecureStorage.Current.GetValue("tenantId"));
                if (Banners != null)
                {
                    CreateBanners(Banners, 3, cuponRenmetorImage, sizeBanner, 12, BasePageModel.db, this);
                    _timer.Change(0, (Convert.ToDateTime(tDate).Second * 1) * 1000 * delay);
                }
                LoadProductHighLight();
                countOfItemId = validate.IsOrder ? ShoppingCarItem() : 0;
                var config = await BasePageModel.HelperWoo.GetData($"api/method/supplierAppAPI.api.fetch_suppliapp_config");
                if (config != null)
                {
                    BasePageModel.db.AddOrUpdateObjetc(config.message);
                    HelperWoo.AddConfigPropertiesFromJson(config);
                }
                isPending = countOfItemId > 0 ? true : false;
                if (countOfItemId > 0)
                    Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("isShopping", countOfItemId.ToString());
                repeatQOrden();
                IsLoading = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await GetInfoUser();
                });
                await sendRegisteredVersion();

            }
            catch (Exception e)
            {
                var error = e.InnerException ?? e;
                DependencyService.Get<IMessage>().ShortMessage(error.Message);
            }
        }

        public async void NavigationMenu(ModelView.OptionMenu optionSelected)
        {
            try
            {
                if (optionSelected == null) return;
                menu = false;
                switch (optionSelected.name)
                {
                    case 1: // Carrito de compra
                        if (Settings.UserIsAuthenticated)
                        {
                            if (isPending)
                            {
                                await CoreMethods.PushPageModel<ShoppingCarPageModel>();
                            }
                            else
                                ShowAlert("Renmetor", $"{Strings.MsgInfoEmptyOrder}", "Aceptar");
                        }
                        else
                            await ShowMessage(Strings.MsgUserNoAutheticated);


                        break;
                    case 2: // Listas de Compras
                        if (Settings.UserIsAuthenticated)
                            await CoreMethods.PushPageModel<ShoppingListPageModel>();
                        else
                            await ShowMessage(Strings.MsgUserNoAutheticated);
                        break;
                    case 3: // Wishlist
                        if (Settings.UserIsAuthenticated)
                            await CoreMethods.PushPageModel<WishListPageModel>(optionSelected.name);
                        else
                            await ShowMessage(Strings.MsgUserNoAutheticated);
                        break;
                    case 4: // Ordenes
                        if (Settings.UserIsAuthenticated)
                            await CoreMethods.PushPageModel<OrdersPageModel>(optionSelected.name);
                        else
                            await ShowMessage(Strings.MsgUserNoAutheticated);
                        break;
                    case 5: // Direcciones
                        if (Settings.UserIsAuthenticated)
                            await CoreMethods.PushPageModel<AddressbookPageModel>();
                        else
                            await ShowMessage(Strings.MsgUserNoAutheticated);
                        break;
                    case 6: // Perfil
                        break;
                    case 7: // Pagos
                        if (Settings.UserIsAuthenticated)
                        {
                            var result = await BasePageModel.HelperWoo.GetData($"api/method/supplierAppAPI.api.fetch_suppliapp_config");
                            if (result != null)
                            {
                                HelperWoo.AddConfigPropertiesFromJson(result);
                            }
                        }
                        else
                            await ShowMessage(Strings.MsgUserNoAutheticated);
                        break;
                    case 8:
                        CategoryCommand?.Execute(null);
                        break;
                    case 9: // Reportes
                        if (Settings.UserIsAuthenticated)
                        {
                            if (!Settings.sendReports)
                                await CoreMethods.PushPageModel<ReportsPageModel>();
                            else
                                await CoreMethods.PushPageModel<ReportsProductsPageModel>();
                        }
                        else
                            await ShowMessage(Strings.MsgUserNoAutheticated);
                        break;
                    case 10: // Notificaciones
                        if (Settings.UserIsAuthenticated)
                            await CoreMethods.PushPageModel<NotificationsPageModel>();
                        else
                            await ShowMessage(Strings.MsgUserNoAutheticated);
                        break;
                    case 11: // Ayuda y Soporte
                        DependencyService.Get<IMessage>().ShortMessage(Messagestate.Enabledfunction.ToString());
                        await CoreMethods.PushPageModel<AyudaPageModel>();
                        break;
                    case 12: // Información legal
                        await CoreMethods.PushPageModel<InfoLegalPageModel>();
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.SetFrom(this);
                Track(ex);
                DependencyService.Get<IMessage>().ShortMessage(ex.Message);
            }
        }

        async Task<bool> ValidateConnection()
        {
            var connectivity = DependencyService.Get<Helpers.Connectivity>();
            return true;
        }

        async Task<bool> ShowMessage(string message)
        {
            return await DisplayAlert("Renmetor", message, AceptarButton, CancelButton);
        }

        List<Modelo.SQL.contactAddress> GetAddress()
        {
            return BasePageModel.db.GetList<Modelo.SQL.contactAddress>(a => a.active == true && a.contactId == customerModel.contactId && a.tenantId == customerModel.tenantId);
        }

        public int ShoppingCarItem()
        {
            int total = listCategoryOne.Where(c => c.cantidad > 0).Count();
            Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("isShopping", total.ToString());
            return total;
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            if (returnedData.GetType() == typeof(string))
            {
                var value = returnedData as string;
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Equals(LargeTitle))
                    {
                        TitleHeader = stringItems;
                        IsDetail = false;
                        IsMedium = false;
                        IsLarge = true;
                    }
                    else if (value.Equals(MediumTitle))
                    {
                        TitleHeader = stringItems;
                        IsDetail = false;
                        IsMedium = true;
                        IsLarge = false;
                    }
                    else if (value.Equals(Details))
                    {
                        TitleHeader = stringItems;
                        IsDetail = true;
                        IsMedium = false;
                        IsLarge = false;
                    }
                }
            }
            stringSymbol = CrossSecureStorage.Current.GetValue("currency", null);
            balance = promotion.calcularBalance(listCategoryOne);
            shoppingCarItem = ShoppingCarItem();
            isPending = shoppingCarItem > 0 ? true : false;
            if (listCategoryOne != null)
            {
                int isShopping = listCategoryOne.Where(a => a.cantidad > 0).ToList().Count();
                Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("isShopping", isShopping.ToString());
            }
            else
                Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("isShopping", 0.ToString());

            GetInfoUser();
        }

        private void AddItemInShoppingCar()
        {
            foreach (ModelView.Orden product in listCategoryOne.Where(a => a.cantidad > 0))
            {
                Modelo.ShoppingCar shoppingCar = new Modelo.ShoppingCar();
                shoppingCar.cantidad = product.cantidad;
                shoppingCar.itemId = product.itemId;
                shoppingCar.tenantId = product.tenantId;
                shoppingCar.accountId = customer.accountId;
                BasePageModel.db.UpdateShoopingCar(shoppingCar);
            }
        }

        private void SetTitle()
        {
            IsLogoTitle = validate.IsShowElement(BasePageModel.db, "SM123");
            IsTextTitle = (!IsLogoTitle);
        }
    }
}
