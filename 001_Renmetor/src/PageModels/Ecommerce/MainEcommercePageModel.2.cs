using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FreshMvvm;
using Refractored.XamForms.PullToRefresh;
using Renmetor.Helpers;
using Renmetor.Helpers.Api;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Controls;
using Xamarin.Forms;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using System.Windows.Input;
using Plugin.SecureStorage;
using Plugin.Media;
using Rg.Plugins.Popup.Services;
using Humanizer;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        #region Variables
            private ListView ctrlFavoritos = new ListView();
            private bool isFavorite = true;
            CalculateAmount convert = new CalculateAmount();
            MainEcommerceHelpers mainHelpers = new MainEcommerceHelpers();
            private List<ordenModel> products = new List<ordenModel>();
            FillList listFill = new FillList();
            private ListView OptionMenuList = new ListView();
            clienteModel customer = new clienteModel();
            StackLayout body = new StackLayout();
            Xamarin.Forms.CarouselView carouselBanners = new Xamarin.Forms.CarouselView();
            private List<vw_Config> listConfig = new List<vw_Config>();
            SyncFirstTime syncInfo = new SyncFirstTime();
            string colorButton = "#FF0000";
        #endregion

        #region StringsProperties
        public string title_department1
        {
            get => gdo;
            set
            {
                if (gdo == value)
                {
                    return;
                }

                gdo = value;
                RaisePropertyChanged("title_department1");
            }
        }

        public string titleError
        {
            get => gdp;
            set
            {
                if (gdp == value)
                {
                    return;
                }

                gdp = value;
                RaisePropertyChanged("titleError");
            }
        }

        public string textError
        {
            get => gdq;
            set
            {
                if (gdq == value)
                {
                    return;
                }

                gdq = value;
                RaisePropertyChanged("textError");
            }
        }

        public string genCategory
        {
            get => gdr;
            set
            {
                if (gdr == value)
                {
                    return;
                }

                gdr = value;
                RaisePropertyChanged("genCategory");
            }
        }

        public string emaillb
        {
            get => gds;
            set
            {
                if (gds == value)
                {
                    return;
                }

                gds = value;
                RaisePropertyChanged("emaillb");
            }
        }

        public string CategorySelected
        {
            get => gdt;
            set
            {
                if (gdt == value)
                {
                    return;
                }

                gdt = value;
                RaisePropertyChanged("CategorySelected");
            }
        }

        #endregion

        #region Const Variables

        public decimal totalOrder
        {
            get => gdu;
            set
            {
                if (Equals(gdu, value))
                {
                    return;
                }

                gdu = value;
                RaisePropertyChanged("totalOrder");
            }
        }

        public decimal balance
        {
            get => gdv;
            set
            {
                if (Equals(gdv, value))
                {
                    return;
                }

                gdv = value;
                RaisePropertyChanged("balance");
            }      
        }

        public bool menu
        {
            get => gdw;
            set
            {
                if (gdw == value)
                {
                    return;
                }

                gdw = value;
                RaisePropertyChanged("menu");
            }
        }

        public bool menuCategory
        {
            get => gdx;
            set
            {
                if (gdx == value)
                {
                    return;
                }

                gdx = value;
                RaisePropertyChanged("menuCategory");
            }
        }
        #endregion

        #region ModelViewProperties
        public OptionMenu OptionMenuSelected
        {
            get => _optionMenuSelected;
            set
            {
                if (Equals(_optionMenuSelected, value))
                {
                    return;
                }

                _optionMenuSelected = value;
                RaisePropertyChanged("OptionMenuSelected");
                NavigationMenu(value);
            }
        }
        #endregion

        #region SearchProperties
        public string SearchMainText
        {
            get => _searchMainText;
            set
            {
                if (_searchMainText == value)
                {
                    return;
                }

                _searchMainText = value;
                RaisePropertyChanged("SearchMainText");
                SearchMainCommand?.Execute(value);
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (_searchText == value)
                {
                    return;
                }

                _searchText = value;
                RaisePropertyChanged("SearchText");
                SearchCommand?.Execute(value);
            }
        }
        #endregion

        #region Publics Methods
        private List<Modelo.SQL.contactAddress> GetAddress() =>
          db.GetList<Modelo.SQL.contactAddress>(a => a.active == true && a.contactId == customer.contactId && a.tenantId == customer.tenantId);

        public int ShoppingCarItem()
        {
            var count = listCategoryOne.Where(c => c.cantidad > 0).Count();
            CrossSecureStorage.Current.SetValue("isShopping", count.ToString());
            return count;
        }
        #endregion

        #region MethodsOverride

        public bool IsNotifications
        {
            get => isNotifications;
            set
            {
                if (isNotifications == value)
                {
                    return;
                }

                isNotifications = value;
                RaisePropertyChanged("IsNotifications");
            }
        }

        public int PendingNotification
        {
            get => pendingNotification;
            set
            {
                if (pendingNotification == value)
                {
                    return;
                }

                pendingNotification = value;
                RaisePropertyChanged("PendingNotification");
            }
        }

        public Orden OrdenSelected
        {
            get => _ordenSelected;
            set
            {
                if (Equals(_ordenSelected, value))
                {
                    return;
                }

                _ordenSelected = value;
                RaisePropertyChanged("OrdenSelected");
                if (value != null && value != null)
                {
                    ImagenCommand?.Execute(value);
                }
            }
        }

        public bool enablePushNotification
        {
            get => gdy;
            set
            {
                if (gdy == value)
                {
                    return;
                }

                gdy = value;
                RaisePropertyChanged("enablePushNotification");
            }
        }

        public MainEcommercePageModel()
        {
            listCategoryOne = new ObservableCollection<Orden>();
            ArbolCatalogo = new ObservableCollection<vw_Catalogo>();
            conexion = new Connectivity();
            downloadData = new DownLoadFirstTime();

            checklb = stringTotalOrder;
            totalOrder = decimal.Zero;
            isShoopingCar = false;

            OrderListCommand = new Command(async () =>
            {
                if (shoppingCarItem == 0)
                    return;

                if (CoreMethods.InternetConnection())
                    if (!await CoreMethods.RenewToken())
                    {
                        return;
                    }

                CoreMethods.PushPageModel<OrdersPageModel>();
            });

            CloseSessionCommand = new Command(async () =>
            {
                var answer = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
                    .SetMessage("Está seguro que desea cerrar la sesión actual?")
                    .SetTitle("Salir")
                    .SetCancel("No")
                    .SetOkText("Si"));

                if (answer)
                {
                    if (CoreMethods.InternetConnection())
                    {
                        var ws = new WSMethods();
                        await ws.ProfileLogout(userConnected);

                        CrossSecureStorage.Current.DeleteKey("currency");
                        CrossSecureStorage.Current.DeleteKey("session");
                        CoreMethods.PushPageModel<LoginPageModel>();
                        await CoreMethods.PopPageModel(true, true);
                    }
                    else
                    {
                        CrossSecureStorage.Current.DeleteKey("currency");
                        CrossSecureStorage.Current.DeleteKey("session");
                        CoreMethods.PushPageModel<LoginPageModel>();
                        await CoreMethods.PopPageModel(true, true);
                    }
                }
            });

            RefreshCommand = new Command<string>(async type =>
            {
                switch (type)
                {
                    case "category":
                        if (CoreMethods.InternetConnection())
                            CoreMethods.PushPageModel<CategoriesPageModel>(new { title = "Categorias Generales" });
                        else
                            CoreMethods.PushPageModel<ConnectionPageModel>();
                        break;

                    case "subcategory":
                        if (CoreMethods.InternetConnection())
                            CoreMethods.PushPageModel<CategoriesPageModel>(new { title = department2, id = departmentTwoId, background = departmentTwoColor });
                        else
                            CoreMethods.PushPageModel<ConnectionPageModel>();
                        break;

                    case "subline":
                        if (CoreMethods.InternetConnection())
                            CoreMethods.PushPageModel<CategoriesPageModel>(new { title = department3, id = departmentThreeId, background = departmentThreeColor });
                        else
                            CoreMethods.PushPageModel<ConnectionPageModel>();
                        break;
                }

                await DownloadDataAsync();
            });

            OrderCategoryCommand = new Command(async () =>
            {
                var answer = await UserDialogs.Instance.ActionSheetAsync("Ordenar Categorias", "Cancelar", null, null, "Alfabeticamente", "Masvistos");

                switch (answer)
                {
                    case "Alfabeticamente":
                        try
                        {
                            var filtro = db.GetList<vw_Catalogo>(a => a.isGeneric == true).OrderBy(b => b.category1).ToList();
                            CoreMethods.PushPageModel<CategoriesPageModel>(new { title = "Categorias Generales", category = filtro });
                        }
                        catch (Exception ex)
                        {
                            setError("FirstTime->downloadInfoUser","Error al ordenar la consulta",ex);
                        }
                        break;

                    case "Masvistos":
                        try
                        {
                            var filtro = db.GetList<vw_TopCategory>(a => a.isGeneral == true).OrderByDescending(b => b.c_views).ToList();
                            CoreMethods.PushPageModel<CategoriesPageModel>(new { title = "Categorias Generales", view = filtro });
                        }
                        catch (Exception ex)
                        {
                            setError("FirstTime->downloadInfoUser","Error al ordenar la consulta",ex);
                        }
                        break;
                }
            });

            ChangeImageCommand = new Command(async () =>
            {
                var answer = await UserDialogs.Instance.ActionSheetAsync("Opciones para Foto", "Cancelar", null, null, "Tomar Foto", "Desde Galeria");
                switch (answer)
                {
                    case "Tomar Foto":
                        if (await CrossMedia.Current.Initialize())
                        {
                            var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                            {
                                SaveToAlbum = true
                            });

                            if (file == null)
                                return;

                            var answerImage = await UserDialogs.Instance.ConfirmAsync("Guardar imagen?", "Opciones para Foto", "Confirmar", "Cancelar");
                            if (answerImage)
                            {
                                SetProfileImage(file);

                                userConnected = db.GetLog();
                                customer = db.GetElement<clienteModel>();
                                customer.image = ImageSource.FromFile(userConnected.Picture);

                            }
                            else
                            {
                                userConnected = db.GetLog();
                                customer = db.GetElement<clienteModel>();
                                customer.image = ImageSource.FromFile(userConnected.Picture);
                            }
                        }

                        break;
                    case "Desde Galeria":
                        PendingNotification = PendingNotifications();
                        IsNotifications = PendingNotification > 0 ? true : false;
                        break;
                }
            });

            PushCommand = new Command(() =>
            {
                CoreMethods.PushPageModel<NotificationsMessagesPageModel>();
            });

            SearchCategory = new Command(async () =>
            {
                var result = (await UserDialogs.Instance.PromptAsync(new PromptConfig
                {
                    CancelText = "Close",
                    InputType = InputType.Default,
                    Message = "Buscar Categoria",
                    OkText = "Buscar",
                    Title = null
                })).Text;

                decimal onlyNum;
                var catalogo = db.GetElement<vw_Catalogo>(a => a.category2.ToLower() == result.ToLower());
                try
                {
                    if (catalogo != null)
                    {
                        CoreMethods.PushPageModel<CategoriesPageModel>(new
                        {
                            title = "Categorias",
                            category = catalogo.category1,
                            id = catalogo.department2Id,
                            supertitle = catalogo.category1
                        });
                    }
                    else if (decimal.TryParse(result, out onlyNum))
                    {
                        var codBar = db.GetElement<itemModel>(a => a.barCode.Contains(result));

                       var item = db.GetElement<vw_Catalogo>(a => (a.itemId == codBar.itemId) || (a.barCode.Contains(result)));

                        try
                        {
                            if (item != null)
                            {
                                CoreMethods.PushPageModel<CategoryPageModel>(new
                                {
                                    product = item,
                                    bigTitle = genCategory + " - " + item.category1,
                                    title = item.category2
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            setError("FirstTime->downloadInfoUser", "Error al ordenar la consulta",ex);
                        }
                    }
                    else
                    {
                        var catalogotop =
                            db.GetList<vw_Catalogo>(
                                (c) => c.category2.StartsWith(result) || c.item.StartsWith(result) || c.description.StartsWith(result) || c.category1.StartsWith(result));
                            
                        if (catalogotop.Count > 0)
                            CoreMethods.PushPageModel<CategoriesPageModel>(new
                            {
                                title = "Categorias",
                                category = "TOP",
                                id = catalogotop.First().department2Id,
                                supertitle = catalogotop.First().category1
                            });
                        else
                            await DisplayAlert("Mensaje", "Categoria no encontrada. {SKU} Lamamos {UPC}", "Ok");
                    }
                }
                catch(Exception ex)
                {
                    setError("MainPage->Consulta", "Error al realizar consulta", ex);
                }
               


            });

            InfoPromotionCommand = new Command<Orden>(async (Orden orden) =>
            {
                await PopupNavigation.PushAsync(new ViewInfoProduct(orden, "Christmas+ $ 100")
                );
            });

            ProfileCommand = new Command(() =>
            {
                CoreMethods.PushPageModel<ProfilePageModel>();
            });

            DepartamentoCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                CoreMethods.PushPageModel<CategoriesPageModel>(new
                {
                    title = button.EventCommandParameter as string,
                    id = button.EventCommandId,
                    background = button.banner.CodeColor
                });
            });

            FamiliaCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                CoreMethods.PushPageModel<CategoriesPageModel>(new
                {
                    title = button.EventCommandParameter as string,
                    id = button.EventCommandId,
                    background = button.banner.CodeColor
                });
            });

            LineaCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                CoreMethods.PushPageModel<CategoriesPageModel>(new
                {
                    title = button.EventCommandParameter as string,
                    id = button.EventCommandId,
                    background = button.banner.CodeColor
                });
            });

            SubLineaCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                CoreMethods.PushPageModel<CategoriesPageModel>(
                    new
                    {
                        title = button.EventCommandParameter as string,
                        id = button.EventCommandId,
                        background = button.banner.CodeColor
                    });
            });

            ViewCommand = new Command(async () =>
            {
                await PopupNavigation.PushAsync(new OrderPopupPage(listCategoryOne)
                );
            });

            ShoopingCarCommand = new Command(async () =>
            {
                if (shoppingCarItem == 0)
                    return;

                if (CoreMethods.InternetConnection())
                    if (!await CoreMethods.RenewToken())
                    {
                        LogOut();
                        CoreMethods.PushPageModel<WelcomePageModel>();
                        await CoreMethods.PopPageModel();
                        return;
                    }


                CoreMethods.PushPageModel<ShoppingCarPageModel>(new { lista = listCategoryOne });
            });

            FavoriteCommand = new Command<Orden>(async productSelected =>
            {
                if (productSelected.isFavorite == false)
                {
                    vsPictureAnimation();
                    await mainHelpers.AddWishlist(customer,productSelected);
                    productSelected.isFavorite = true;
                }
                else
                {
                    await mainHelpers.RemoveWishlist(customer,productSelected);
                    productSelected.isFavorite = false;
                }
            });
         
            SlideMenuCommand = new Command(() => { menu = !menu; });

         
            wishlistCommand = new Command(async () =>
            {
                if (CrossSecureStorage.Current.GetValue("favorites") == "True")
                {
                    List<vw_Catalogo> wishlistList = db.GetList<vw_Catalogo>(b => b.isFavorite == true);
                    CoreMethods.PushPageModel<CategoriesPageModel>(new { title = "Favoritos", category = wishlistList, im = isShoopingCar });

                    await DownloadDataAsync();
                }
                else
                {
                    PopupNavigation.PushAsync(new NotShoppingCarSessionPopup());
                }
            });

            PlusCommand = new Command<Orden>(async (Orden orden) =>
            {
                var item = listCategoryOne.Where(a => a.itemId == orden.itemId).First();
                item.cantidad = item.cantidad + 1;

                totalOrder = calculateMaster.calculateTotalMaster(listCategoryOne);
                balance = promotion.calcularBalance(listCategoryOne);
                shoppingCarItem = ShoppingCarItem();
                checklb = stringTotalOrder;
                await mainHelpers.CartItems(customer, orden,1);

            });

            MinusCommand = new Command<Orden>(async (Orden orden) =>
            {
                var item = listCategoryOne.Where(a => a.itemId == orden.itemId).First();

                if (item.cantidad == 1)
                {
                    bool answer = await DisplayAlert("Mensaje Aviso", mesageDeleteCart, "Ok", "Cancelar");
                    if (answer)
                    {
                        item.isPending = false;
                        item.cantidad = item.cantidad - 1;
                        totalOrder = calculateMaster.calculateTotalMaster(listCategoryOne);
                        shoppingCarItem = this.ShoppingCarItem();
                        if (shoppingCarItem == 0)
                        {
                            listCategoryOne.Clear();
                        }
                        this.checklb = stringTotalOrder;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    item.cantidad = item.cantidad - 1;
                    totalOrder = calculateMaster.calculateTotalMaster(listCategoryOne);
                    shoppingCarItem = this.ShoppingCarItem();
                    checklb = stringTotalOrder;
                    await mainHelpers.CartItems(customer, orden, -1);
                }
            });

            CompletedCommand = new Command<Orden>(async (Orden orden) =>
            {
                bool answer = await DisplayAlert("Mensaje Aviso", mesageDeleteCart, "Ok", "Cancelar");
                if (answer)
                {
                    var item = listCategoryOne.Where(a => a.itemId == orden.itemId).First();

                    item.isPending = false;
                    item.cantidad = 0;
                    totalOrder = calculateMaster.calculateTotalMaster(listCategoryOne);
                    shoppingCarItem = this.ShoppingCarItem();
                    if (shoppingCarItem == 0)
                    {
                        listCategoryOne.Clear();
                    }
                    checklb = stringTotalOrder;
                    await vsPictureAnimation(onAppear: false);
                    await mainHelpers.DeleteCartItem(customer, orden);
                }
                else
                {
                    return;
                }
            });

            CheckOutCommand = new Command(async () =>
            {
                if (CoreMethods.InternetConnection())
                    if (!await CoreMethods.RenewToken())
                    {
                        LogOut();
                        return;
                    }

                try
                {
                    userConnected = db.GetLog();

                    if (isShoopingCar)
                    {
                        if (userConnected.NombreCompleto != "Cool Cat")
                        {
                            var getAddress = GetAddress();
                            if (getAddress.Count() == 0)
                            {
                                var answer = await DisplayAlert(titleshipping, textShipping, "Ok", "Cancelar");
                                if (answer)
                                {
                                    CoreMethods.PushPageModel<CheckOutPageModel>(new { lista = listCategoryOne });
                                }
                            }
                            else
                            {
                                CoreMethods.PushPageModel<CheckOutPageModel>(new { lista = listCategoryOne });
                            }
                        }
                        else
                        {
                            CoreMethods.PushPageModel<CheckOutPageModel>(new { lista = listCategoryOne });
                        }
                    }
                    else
                    {
                        var answer = await DisplayAlert(titleShoping, message1, "Ok", "Cancelar");
                        if (answer)
                        {
                            if (CoreMethods.InternetConnection())
                                CoreMethods.PushPageModel<CategoriesPageModel>(new { title = "TOP", category = "TOP", id = 0 });
                            else
                                CoreMethods.PushPageModel<ConnectionPageModel>();
                        }
                    }
                }
                catch (Exception ex)
                {
                    setError("FirstTime->downloadInfoUser","Error al obtener usuario", ex);
                }

             });

            ImagenCommand = new Command<Orden>(async (Orden orden) =>
            {
                try
                {
                    if (orden.imageNotification != null)
                    {
                        var notification = db.GetElement<pushNotificationsModel>(a => a.imageNotification == orden.imageNotification);
                        if (notification != null)
                        {
                            notification.views = notification.views + 1;
                            db.Update(notification);
                        }
                    }
                }
                catch(Exception ex)
                {
                    setError("MainEcommercePage->ImageClikCommand", "Error al abrir PushNotification", ex);
                }

                await PopupNavigation.PushAsync(new ViewInfoProduct(orden, "hola")
                );
            });

            SearchCommand = new Command(() =>
            {
                ShoppingCarItem();
                CoreMethods.PushPageModel<SearchPageModel>(new { body = new ContentView() { Content = body }, orden = listCategoryOne });
            });

            SearchMainCommand = new Command(async () =>
            {
                var value = SearchMainText;

                var pageSearch = new SearchPageModel();

                try
                {
                
                    await pageSearch.SearchCategories(value, false);
                }
                catch(Exception ex)
                {
                    setError("MainPage->Consulta", "Error al realizar consulta", ex);
                }

                if (pageSearch.listSubcategory.Any())
                {
                    CoreMethods.PushPageModel<CategoriesPageModel>(new
                    {
                        title = value,
                        id = pageSearch.listSubcategory[0].department2Id,
                        query = value
                    });

                    await DownloadDataAsync();
                }
                else
                {
                    await DisplayAlert("Notificacion", "No hay resultados en la categoria buscada", "ok");
                }
            });

            CategoryCommand = new Command(() =>
            {
                genCategory = "TODAS";
                menuCategory = false;
            });

            ChangeFilterStatusCommand = new Command<string>(async (string option) =>
            {
                listCategoryOne = async().Result;
                var result = ResultFilter(option);

                if (result.Any())
                {
                    List<vw_Catalogo> nuevaConsulta = result.ToList();
                    CoreMethods.PushPageModel<CategoriesPageModel>(new { title = CategorySelected, category = nuevaConsulta, im = isShoopingCar });
                    genCategory = option;
                    menuCategory = false;
                }
                else
                {
                    await DisplayAlert("Notificacion", "No hay resutaldos con la opcion seleccionada", "Aceptar");
                }
            });

            SearchDepartment = new Command<int>(async (int id) =>
            {
                var result = db.GetList<vw_Catalogo>(a => a.department2Id == id);

                if (result.Any())
                {
                    CoreMethods.PushPageModel<CategoriesPageModel>(new
                    {
                        title = "Departamento",
                        id,
                        category = "ConsultaDepartamento",
                        supertitle = result.First().category1
                    });

                    await DownloadDataAsync();
                }
                else
                {
                    await DisplayAlert("Mensaje", "No hay resutaldos", "Ok");
                }
            });

            SearchFamily = new Command<int>(async (int id) =>
            {
                var result = db.GetList<vw_Catalogo>(a => a.department3Id == id);
                if (result.Any())
                {
                    CoreMethods.PushPageModel<CategoriesPageModel>(new { title = "Familias", id, category = "ConsultaFamilia", supertitle = result.First().category1 });

                    await DownloadDataAsync();
                }
                else
                {
                    await DisplayAlert("Mensaje", "No hay resutaldos", "Ok");
                }
            });

            SearchLine = new Command<int>(async (int id) =>
            {
                var result = db.GetList<vw_Catalogo>(a => a.department4Id == id);

                if (result.Any())
                {
                    CoreMethods.PushPageModel<CategoriesPageModel>(new { title = "Lineas", id, category = "ConsultaLinea", supertitle = result.First().category1 });
                    await DownloadDataAsync();
                }
                else
                {
                    await DisplayAlert("Mensaje", "No hay resutaldos", "Ok");
                }
            });

            GoToViewMain = new Command(async () =>
            {
                CoreMethods.PushPageModel<MainEcommercePageModel>(new { flag = true });
                await calculateAmountDelete();
            });

                FullScreenCommand = new Command<Orden>(async (Orden product) =>
                 {
                     int nextImage = 0;
                     var imageList = new List<string>();
                     foreach (var item in ArbolCatalogo)
                     {
                         if (!imageList.Contains(item.bannerCatalogo) && item.bannerCatalogo != null)
                             imageList.Add(item.bannerCatalogo);
                     }

                     CoreMethods.PushPageModel<FullScreenPageModel>(new { imageList, dsmart = "d5" });

                     foreach (var image in imageList)
                     {
                         if (image == product.banner)
                             nextImage = imageList.IndexOf(image);
                     }
                 });
        }

        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);
                listConfig = db.GetList<vw_Config>();

                await UserDialogs.Instance.LoadingIndicatorAsync(Label, Type);

                try
                {
                    listFill.fillAsyncMethod();
                }
                catch (Exception ex)
                {
                    setError("FirstTime->downloadInfoUser","Error al cargar informacion", ex);
                }

                if (FirstTime)
                    await DownloadDataAsync();
                else
                {
                    if (daysFilter <= -90)
                    {
                        var result = await CoreMethods.DisplayAlert("Mensaje", "Han transcurrido mas de 30 dias por favor desliza hacia abajo para reactualizar la aplicación obtener las últimas novedades en productos", "Desliza", "Cancelar");
                        if (result)
                            await DownloadDataAsync();
                    }
                }

                GetInfoUser();

                if (days > 7)
                {
                    BasePageModel.db.Delete<pushNotificationsModel>(a => a.created == true);
                }

                carouselBanners.HeightRequest = 250;
                carouselBanners.ItemTemplate = new DataTemplate(() =>
                {
                    var item = new TapGestureRecognizer();
                    item.Command = ChangeImageCommand;

                    var img = new FFImageLoading.Forms.CachedImage
                    {
                        HeightRequest = 250,
                        DownsampleToViewSize = false,
                        Aspect = Aspect.AspectFill
                    };
                    img.SetBinding(Image.SourceProperty, "Image");

                    img.GestureRecognizers.Add(item);
                    var slayout = new StackLayout();
                    slayout.Margin = new Thickness(0, 0, 0, 0);
                    slayout.Children.Add(img);
                    slayout.HorizontalOptions = LayoutOptions.FillAndExpand;

                    return slayout;
                });

                await downloadInfoUser();

            }
            catch (Exception ex)
            {
                setError("FirstTime->downloadInfoUser", "Error al iniciar main", ex);
            }
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            stringSymbol = CrossSecureStorage.Current.GetValue("currency", null);
            balance = promotion.calcularBalance(listCategoryOne);
            shoppingCarItem = ShoppingCarItem();
            isPending = shoppingCarItem > 0;
            PendingNotification = PendingNotifications();
            IsNotifications = PendingNotification > 0 ? true : false;

            if (listCategoryOne == null)
            {
                CrossSecureStorage.Current.SetValue("isShopping", "0");
            }
            else
            {
                var count = listCategoryOne.Where(a => a.cantidad > 0).ToList().Count();
                CrossSecureStorage.Current.SetValue("isShopping", count.ToString());
            }

            userConnected = db.GetLog();
            GetInfoUser();
        }

        public async void NavigationMenu(OptionMenu optionSelected)
        {
            try
            {
                switch (optionSelected.option)
                {
                    case 0:
                        CoreMethods.PushPageModel<ProfilePageModel>();
                        break;

                    case 1:
                        CoreMethods.PushPageModel<OrdersPageModel>();
                        break;

                    case 3:
                        CoreMethods.PushPageModel<ExtraPagePageModel>();
                        break;

                    case 6:
                        SelectConfiguration();
                        break;


                    case 10:
                        CoreMethods.OpenUrl(configuracion_App.wb2);
                        break;

                    case 11:
                        await DownloadDataAsync();
                        break;

                    case 17:
                        if (CoreMethods.InternetConnection())
                            CoreMethods.PushPageModel<CategoriesPageModel>(new { title = "TOP", category = "TOP", background = "#f4d42e" });
                        else
                            CoreMethods.PushPageModel<ConnectionPageModel>();
                        break;
                }

                OptionMenuSelected = null;
                OptionMenuList.SelectedItem = null;
            }
            catch (Exception ex)
            {
                setError("MainEcommercepageModel->Navigation", "Opcion no valida",ex);
            }

            App.profile = false;
        }

        #endregion

        public ImageSource CreateAllViewButton(StackLayout body, int departmentOneId, string departamento)
        {
            Grid super = new Grid
            {
                Margin = new Thickness(0, 10, 0, 0),
            };
            super.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            super.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var body2 = new StackLayout
            {
                Spacing = 3,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var department = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = departamento,
                HorizontalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
            };
            ConvertFontFamily(department);

            var AllDepartment = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Text = VerTodo,
                Margin = new Thickness(0, 0, 0, 0)
            };
            AllDepartment.SetBinding(Label.FontSizeProperty, "BodySize");
            ConvertFontFamily(AllDepartment);

            TapGestureRecognizer AllProductsD = new TapGestureRecognizer();
            AllProductsD.SetBinding(TapGestureRecognizer.CommandProperty, "SearchDepartment");
            AllProductsD.CommandParameter = departmentOneId;
            body2.GestureRecognizers.Add(AllProductsD);

            var image_arrowD = new ButtonImageControl
            {
                WidthRequest = 15,
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = "adelante",
                EventCommandParameter = departmentOneId,
            };
            image_arrowD.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Source = this, Path = "SearchDepartment" });

            body2.Children.Add(AllDepartment);
            body2.Children.Add(image_arrowD);

            super.Children.Add(department, 0, 0);
            super.Children.Add(body2, 1, 0);
            body.Children.Add(super);
            return imageBannerDepartment_1;
        }

    }
}
