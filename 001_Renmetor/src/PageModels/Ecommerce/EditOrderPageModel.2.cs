using Acr.UserDialogs;
using Humanizer;
using Plugin.SecureStorage;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Renmetor.Controls;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace Renmetor.PageModels.Ecommerce
{
    [QueryProperty(nameof(ObjId), nameof(ObjId))]
    public partial class EditOrderPageModel : BasePageModel
    {
        FillList fillList = new FillList();
        #region mostrar busqueda por departamento

        private Command<Orden> _FavoriteCommand;
        public Command<Orden> FavoriteCommand => _FavoriteCommand ?? (_FavoriteCommand = new Command<Orden>(async (Orden productSelected) =>
        {
            try
            {
                bool value = await Application.Current.MainPage.DisplayAlert("Advertencia", "Adicionar a Mi Lista", "SI", "No");
                if (value == false) { return; }
                bool Userfavorite = false;
                if (CrossSecureStorage.Current.HasKey("Userfavorite"))
                {
                    Userfavorite = Convert.ToBoolean(CrossSecureStorage.Current.GetValue("Userfavorite"));
                }
                UserDialogs.Instance.ShowLoading(favorite, MaskType.Black);

                App.uriBase = Settings.UriBase;
                ConstructorAPI<TeamResponse<Prospecto>> constructorProspecto = new ConstructorAPI<TeamResponse<Prospecto>>() { PathAPI = "api/Prospectos", Filter = "" };
                var userResult = await constructorProspecto.GetAll();
                if ((bool)userResult.Result)
                {
                    var userSelected = userResult.Response.Data.list.Where(w => w.formulario != null && w.formulario.Length > 3 && int.Parse(w.formulario) == OrderHeader.Id).FirstOrDefault();
                    if (userSelected != null)
                    {
                        userSelected.favorite = Userfavorite;
                        string jsonString = JsonHelper.ToJson(userSelected);
                        ConstructorAPI<Prospecto> constructorCustomer = new ConstructorAPI<Prospecto>() { PathAPI = "api/Prospectos", JsonSend = userSelected, IdSelected = userSelected.prospectoId };
                        var customerResult = await constructorCustomer.PutInformation();
                        if ((bool)customerResult.Result)
                        {
                            ToastConfig.SuccessToast(ConstRenmetor.Success);
                        }
                    }
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await App.Current.MainPage.DisplayAlert("Error", $"{ex.Message}", "Ok");
                FirebaseCrash.Log("SaveUserFavorite " + ex.Message, this.GetType());
            }
        }));

        private Command<Orden> _FullScreenCommand;
        public Command<Orden> FullScreenCommand => _FullScreenCommand ?? (_FullScreenCommand = new Command<Orden>(async (Orden product) =>
        {
            await App.Current.MainPage.Navigation.PushAsync(new ImagenPageView(product) { BackgroundColor = Color.Black });
        }));


        private Command _SearchCategory;
        public Command SearchCategory => _SearchCategory ?? (_SearchCategory = new Command(async () =>
        {
            await Shell.Current.GoToAsync("//CatalogPageView");
        }));


        private Command _SearchItemCommand;
        public Command SearchItemCommand => _SearchItemCommand ?? (_SearchItemCommand = new Command(async () =>
        {
            BasePageModel.itemList.orderInfo = orderInfo;
            await Shell.Current.GoToAsync("//SearchProductPageView");
        }));

        private Command<int> _SearchDepartment;
        public Command<int> SearchDepartment => _SearchDepartment ?? (_SearchDepartment = new Command<int>(async (int id) =>
        {
            try
            {
                BasePageModel.itemList.orderInfo = orderInfo;
                BasePageModel.itemList.departamentoId = id;
                await Shell.Current.GoToAsync("//SearchProductPageView");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
            }
        }));

        private Command<int> _SearchFamily;
        public Command<int> SearchFamily => _SearchFamily ?? (_SearchFamily = new Command<int>(async (int id) =>
        {
            try
            {
                BasePageModel.itemList.orderInfo = orderInfo;
                BasePageModel.itemList.familyId = id;
                await Shell.Current.GoToAsync("//SearchProductPageView");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
            }
        }));

        private Command<int> _SearchLine;
        public Command<int> SearchLine => _SearchLine ?? (_SearchLine = new Command<int>(async (int id) =>
        {
            BasePageModel.itemList.orderInfo = orderInfo;
            BasePageModel.itemList.lineId = id;
            await Shell.Current.GoToAsync("//SearchProductPageView");
            PromotionPageModel.showIndicator = false;
        }));

        
        private Command<ButtonImageControl> _DepartamentoCommand;
        public Command<ButtonImageControl> DepartamentoCommand => _DepartamentoCommand ?? (_DepartamentoCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
        {
            try
            {
                string value = button.ClassId;
                isPending = false;

                ArbolCatalogo = new ObservableCollection<vw_Catalogo>(BasePageModel.db.GetList<vw_Catalogo>(i => i.tenantId == userConnected.tenantId && i.activeFamilia == true && button.ClassId == "FAV" ? i.FavoriteDepartamento == value : i.genDepartamentoId.ToString() == value));
                var administrator = ArbolCatalogo.Where(i => i.tenantId == userConnected.tenantId);
                fillList.LabelSimple(administrator, stack_label_deparment, departamento, "Departamento", $"Ninguna {deparment}", ButtonType.Push, false);
                Icon = "departament";
                checklb = deparment;

            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
            }
        }));

        private Command<ButtonImageControl> _FamiliaCommand;
        public Command<ButtonImageControl> FamiliaCommand => _FamiliaCommand ?? (_FamiliaCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
        {
            try
            {
                string value = button.ClassId;
                isPending = false;
                var id = int.Parse(value);
                ArbolCatalogo = new ObservableCollection<vw_Catalogo>(BasePageModel.db.GetList<vw_Catalogo>(i => i.tenantId == userConnected.tenantId && i.activeLinea == true && i.genFamiliaId == id));
                var administrator = ArbolCatalogo.Where(i => i.tenantId == userConnected.tenantId);
                fillList.LabelSimple(administrator, stack_label_deparment, departamento, "Departamento", $"Ninguna {deparment}", ButtonType.Familia, false);
                Icon = "familia";
                checklb = familia;

            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
            }
        }));

        private Command<ButtonImageControl> _LineaCommand;
        public Command<ButtonImageControl> LineaCommand => _LineaCommand ?? (_LineaCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
        {
            try
            {
                string value = button.ClassId;
                isPending = false;
                var id = int.Parse(value);
                ArbolCatalogo = new ObservableCollection<vw_Catalogo>(BasePageModel.db.GetList<vw_Catalogo>(i => i.tenantId == userConnected.tenantId && i.activeLinea == true && i.genLineaId == id));
                var administrator = ArbolCatalogo.Where(i => i.tenantId == userConnected.tenantId);
                fillList.LabelSimple(administrator, stack_label_deparment, departamento, "Departamento", $"Ninguna {deparment}", ButtonType.Line, false);
                Icon = "linea";
                checklb = linea;

            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
            }
        }));


        private Command<ButtonImageControl> _SubLineaCommand;
        public Command<ButtonImageControl> SubLineaCommand => _SubLineaCommand ?? (_SubLineaCommand = new Command<ButtonImageControl>(async (ButtonImageControl button) =>
        {
            try
            {
                string value = button.ClassId;
                isPending = false;
                var id = int.Parse(value);
                ArbolCatalogo = new ObservableCollection<vw_Catalogo>(BasePageModel.db.GetList<vw_Catalogo>(i => i.tenantId == userConnected.tenantId && i.activeSubLinea == true && i.genSubLineaId == id));
                var administrator = ArbolCatalogo.Where(i => i.tenantId == userConnected.tenantId);
                fillList.LabelSimple(administrator, stack_label_deparment, departamento, "Departamento", $"Ninguna {deparment}", ButtonType.SubLine, false);
                Icon = "sublinea";
                checklb = subLinea;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
            }
        }));

        private Command<Orden> _InfoPromotionCommand;
        public Command<Orden> InfoPromotionCommand => _InfoPromotionCommand ?? (_InfoPromotionCommand = new Command<Orden>(async (Orden orden) =>
        {
            try
            {
                UserDialogs.Instance.Alert(new AlertConfig()
                {
                    Title = "Información",
                    Message = orden.name + Environment.NewLine + orden.condicion,
                    CancelText = "Ok",
                });
                return;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");

                return;
            }
        }));


        #endregion

        public override void Init(object initData)
        {
            base.Init(initData);
            orderInfo = (CheckOut)initData;
            OrderHeader = orderInfo.updateOrder;
            customerModel = orderInfo.CustomerInfo;
            list_all_item = new ObservableCollection<Orden>(orderInfo.ProductList);
            TitleHeader = Details;
            checklb = "Total";
            Icon = "";
            departamento = CurrentPage.FindByName<StackLayout>("Departamento");
            listCategoryOne = new ObservableCollection<Orden>(list_all_item.Where(a => a.cantidad > 0).OrderBy(p => p.name));

            #region Validacion Elementos

            isShow = validate.IsShowElement(db, "SM111");
            validate.IsShowElement(db, "SM114");
            #endregion

            #region ListProducto
            listViewProduct ??= new ListView();
            listViewProduct.ItemsSource = listCategoryOne.Where(a => a.cantidad > 0).OrderBy(p => p.name);
            quantityItem = listCategoryOne.Count;
            balance = promotion.calcularBalance(listCategoryOne);
            IsMedium = true;
            #endregion
            shoppingCarItem = ShoppingCarItem();
            isPending = shoppingCarItem > 0 ? true : false;


            #region Menu Catalogo           
            ArbolCatalogo = new ObservableCollection<vw_Catalogo>();
            ArbolCatalogo = helper_product.CreateViewDeparment(departamento, stringAll, SearchDepartment, DepartamentoCommand, db, userConnected);
            #endregion
            orderInfo = new CheckOut
            {
                ProductSelected = listCategoryOne.Where(a => a.totalAmount > 0).ToList(),
                ProductList = list_all_item.ToList(),
                CustomerInfo = customerModel,
                updateOrder = OrderHeader.Id > 0 ? OrderHeader.sincro ? null : OrderHeader : null
            };
            UserDialogs.Instance.HideLoading();
        }

        private async Task<bool> DeleteItem(Orden item)
        {
            bool answer = await DisplayAlert(ConstRenmetor.WARNING, ConstRenmetor.QUESTION_DELETE, ConstRenmetor.YES, ConstRenmetor.NO);
            if (!answer) { return false; }
            listCategoryOne.Remove(item);
            item.cantidad = 0;
            item.listPrice = "0";
            listViewProduct.SelectedItem = null;
            listViewProduct.ItemsSource = listCategoryOne;
            orderInfo.ProductSelected = listCategoryOne.ToList();
            var listDelete = db.GetList<OrderDetail>($"where OrderId = {OrderHeader.Id} and ProductId = {item.id}");
            if (listDelete.Count == 0) { return false; }
            bool isDelete = OrderHeader.DeleteItem(listDelete);
            OrderHeader.Discount = 0;
            balance = promotion.calcularBalance(listCategoryOne);
            ToastConfig.SuccessToast(ConstRenmetor.Success);
            return true;
        }

        #region Actions

        public void ListarCatalogo()
        {
            departamento.Children.Clear();

            var stringTodo = new Label()
            {
                Text = "> " + stringAll.ToUpper(),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                var stack = (StackLayout)sender;
                SearchDepartment?.Execute(0);
            };
            var btnTodo = new ButtonImageControl()
            {
                WidthRequest = 40,
                HeightRequest = 40,
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            var StackTodo = new StackLayout()
            {
                Margin = new Thickness(20, 10, 20, 0),
                ClassId = "0",
                BackgroundColor = Color.WhiteSmoke,
                Orientation = StackOrientation.Horizontal,
                GestureRecognizers = { tapGestureRecognizer },
                Children = { stringTodo, btnTodo }
            };
            departamento.Children.Add(StackTodo);

            var stringFavorito = new Label()
            {
                Text = "> " + favorite.ToUpper(),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start
            };
            var tapGestureRecognizerFavorito = new TapGestureRecognizer();
            tapGestureRecognizerFavorito.Tapped += (sender, e) =>
            {
                var button = new ButtonImageControl { ClassId = "FAV" };
                DepartamentoCommand?.Execute(button);
            };
            var btnFavorito = new ButtonImageControl()
            {
                WidthRequest = 40,
                HeightRequest = 40,
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            var stackFavorito = new StackLayout()
            {
                Margin = new Thickness(20, 10, 20, 0),
                ClassId = "FAV",
                BackgroundColor = Color.WhiteSmoke,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { stringFavorito, btnFavorito },
                GestureRecognizers = { tapGestureRecognizerFavorito }
            };
            departamento.Children.Add(stackFavorito);

            var ArbolMenu = BasePageModel.db.GetArbol(userConnected.tenantId);
            ArbolCatalogo = new ObservableCollection<vw_Catalogo>(BasePageModel.db.GetList<vw_Catalogo>(a => a.tenantId == userConnected.tenantId && a.activeDepartamento == true));
            foreach (var item in ArbolMenu)
            {
                var stringCategoria = new Label()
                {
                    Text = "> " + item.Departamento.ToUpper(),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start

                };

                var tapItemCategory = new TapGestureRecognizer();
                tapItemCategory.Tapped += (sender, e) =>
                {
                    var stack = (StackLayout)sender;
                    SearchDepartment?.Execute(item.genDepartamentoId);
                };
                StackLayout StackComplete = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand };
                var stackHeader = new StackLayout()
                {
                    Margin = new Thickness(20, 10, 20, 0),
                    ClassId = item.genDepartamentoId.ToString(),
                    BackgroundColor = Color.WhiteSmoke,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var button = new ButtonImageControl()
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Source = "add",
                    IsOpaque = true,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    ClassId = item.genDepartamentoId.ToString()
                };
                var tapGestureRecognizerCategory = new TapGestureRecognizer();
                tapGestureRecognizerCategory.Tapped += (sender, e) =>
                {
                    var button = (ButtonImageControl)sender;
                    DepartamentoCommand?.Execute(button);
                };
                button.GestureRecognizers.Add(tapGestureRecognizerCategory);
                stackHeader.Children.Add(stringCategoria);
                stackHeader.Children.Add(button);
                StackComplete.GestureRecognizers.Add(tapItemCategory);
                StackComplete.Children.Add(stackHeader);
                departamento.Children.Add(StackComplete);
            }
        }

        public int ShoppingCarItem()
        {
            int quantity = listCategoryOne.Where(c => c.cantidad > 0).Count();
            CrossSecureStorage.Current.SetValue("isShopping", quantity.ToString());
            return quantity;
        }

        private async void OrderCategory()
        {
            try
            {
                if (OrderHeader.listItemCategoria == null || OrderHeader.listItemCategoria.Count == 0)
                {
                    OrderHeader.listItemCategoria = await OrderHeader.AddItemCategory(listCategoryOne.ToList(), OrderHeader.Id);
                }
                list_itemId = OrderHeader.listItemCategoria.Select(s => s.genCatalogoId).ToList();
                lista_secundaria = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId) == false).ToList();
                foreach (OrderCategory order in OrderHeader.listItemCategoria.Where(a => a.Activo == true))
                {
                    Orden orden = listCategoryOne.Where(s => s.genCatalogoId == order.genCatalogoId).FirstOrDefault();
                    order.Cantidad = orden != null ? orden.cantidad : 0;
                    order.listPrice = orden != null ? orden.listPrice : "0.0";
                    order.Discount = orden != null ? orden.discount : 0;
                    order.totalAmount = orden != null ? orden.totalAmount : 0;
                    order.unitPriceMin = orden != null ? orden.unitPriceMin : 0;
                    order.priceQuantityDiscount = orden != null ? orden.priceQuantityDiscount : "0";
                }
                listOrderCategories = OrderHeader.listItemCategoria.OrderBy(p => p.Codigo).ToList();
                Renmetor.ModelView.OrderCategory.fillList.Construct(listOrderCategories, stackItemCategory, gridHeader, order_category, listCategoryOne, OrderCategoryCommand,
                    OrderHeader.tipoPrecioId);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");

            }
        }

        #endregion

        #region Abrir ventanas
        private Command _ExitPhoneCommand;
        public Command ExitPhoneCommand => _ExitPhoneCommand ?? (_ExitPhoneCommand = new Command(async () =>
        {
            try
            {
                UserDialogs.Instance.Alert(new AlertConfig()
                {
                    Title = "Información",
                    Message = "Descargando de la nube...",
                    CancelText = "Ok",
                });
                return;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
                return;
            }
        }));

        private Command _ExitCommand;
        public Command ExitCommand => _ExitCommand ?? (_ExitCommand = new Command(async () =>
        {
            try
            {
                try
                {
                    await Shell.Current.GoToAsync("..");
                }
                catch (Exception)
                {

                    throw;
                }
                return;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
                return;
            }
        }));

        #endregion

        #region ListaCommand

        private Command<Orden> _FocusCommand;
        public Command<Orden> FocusCommand => _FocusCommand ?? (_FocusCommand = new Command<Orden>((Orden orden_original) =>
        {
            cantidad_original = orden_original.cantidad;
        }));

        private Command<Orden> _PlusCommand;
        public Command<Orden> PlusCommand => _PlusCommand ?? (_PlusCommand = new Command<Orden>(async (Orden orden) =>
        {
            try
            {
                if (orden.stock < 1 && configPlugin.InventoryControl)
                {
                    return;
                }
                cantidad_original = orden.cantidad;
                orden.cantidad = orden.cantidad + 1;
                balance = promotion.calcularBalance(listCategoryOne);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");

            }
        }));

        private Command<Orden> _MinusCommand;
        public Command<Orden> MinusCommand => _MinusCommand ?? (_MinusCommand = new Command<Orden>(async (Orden orden) =>
        {
            try
            {
                if (orden.cantidad < 1) { return; }
                cantidad_original = orden.cantidad;
                orden.cantidad -= 1;
                orden.precioQuantityDiscount = orden.cantidad > 0 ? orden.precioQuantityDiscount : "0";
                orden.Discount = orden.cantidad >= 1 ? orden.Discount : 0;
                balance = promotion.calcularBalance(listCategoryOne);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");

            }
        }));


        private Command<Orden> _CompletedCommand;
        public Command<Orden> CompletedCommand => _CompletedCommand ?? (_CompletedCommand = new Command<Orden>(async (Orden orden) =>
        {
            try
            {
                if (orden.cantidad == cantidad_original)
                {
                    orden.cantidad = orden.cantidad >= 1 ? orden.cantidad : cantidad_original;
                    return;
                }
                if (orden.stock < 1 && configPlugin.InventoryControl)
                {
                    orden.cantidad = cantidad_original;
                    return;
                }
                balance = promotion.calcularBalance(listCategoryOne);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");

            }
        }));

        private Command _SearchCommand;
        public Command SearchCommand => _SearchCommand ?? (_SearchCommand = new Command(() =>
        {
            if (SearchText.Length == 0)
            {
                listViewProduct.ItemsSource = orderInfo.ProductSelected;
                quantityItem = orderInfo.ProductSelected.Count;
                return;
            }
            var producto = SearchText;
            listViewProduct.ItemsSource = orderInfo.ProductSelected
                .Where(c => c.name.ToUpper().Contains(producto.ToUpper())
                || c.code.ToUpper().Contains(producto.ToUpper())
                || c.listPrice.Contains(producto.ToUpper())
                || c.Departamento.ToUpper().Contains(producto.ToUpper())
                || c.Familia.ToUpper().Contains(producto.ToUpper())
                || c.Linea.ToUpper().Contains(producto.ToUpper())
                || c.SubLinea.ToUpper().Contains(producto.ToUpper()));
            quantityItem = orderInfo.ProductSelected
                .Where(c => c.name.ToUpper().Contains(producto.ToUpper())
                || c.code.ToUpper().Contains(producto.ToUpper())
                || c.listPrice.Contains(producto.ToUpper())
                || c.Departamento.ToUpper().Contains(producto.ToUpper())
                || c.Familia.ToUpper().Contains(producto.ToUpper())
                || c.Linea.ToUpper().Contains(producto.ToUpper())
                || c.SubLinea.ToUpper().Contains(producto.ToUpper())).Count();
        }));


        private Command<Orden> _DeleteCommand;
        public Command<Orden> DeleteCommand => _DeleteCommand ?? (_DeleteCommand = new Command<Orden>(async (Orden item) =>
        {
            try
            {
                await DeleteItem(item);
                return;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
                return;
            }
        }));

        private Command<object> _SelectedCommand;
        public Command<object> SelectedCommand => _SelectedCommand ?? (_SelectedCommand = new Command<object>(async (object obj) =>
        {
            try
            {
                if (listViewProduct.SelectedItem == null) { return; }
                editable = obj as Orden;
                createOrderProductPage.OrderVIewModel = editable;
                await Shell.Current.GoToAsync(nameof(CreateOrderProductPage));
                return;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
                return;
            }
        }));

        private Command<Orden> _ImagenCommand;
        public Command<Orden> ImagenCommand => _ImagenCommand ?? (_ImagenCommand = new Command<Orden>(async (Orden orden) =>
        {
            App.Current.MainPage.Navigation.PushAsync(new ImagenPageView(orden) { BackgroundColor = Color.Black });
        }));

        private Command _CheckOutCommand;
        public Command CheckOutCommand => _CheckOutCommand ?? (_CheckOutCommand = new Command(async () =>
        {
            try
            {
                if (!(bool)await helperSecurity.ValidateTime()) return;

                if (listCategoryOne.Where(a => a.cantidad > 0).Count() == 0)
                {
                    await DisplayAlert(ConstRenmetor.WARNING, RequiredPurchaseItem, ConstRenmetor.Accept);
                    return;
                }
                listProductsSave.Clear();
                foreach (var item in listCategoryOne.Where(a => a.cantidad > 0 && !string.IsNullOrEmpty(a.levelAuthorizationString)).ToList())
                {
                    item.OrderStateId = 2;
                    listProductsSave.Add(item);
                }
                if (listProductsSave.Count == 0)
                {
                    await DisplayAlert("Productos", "No hay productos que guardar", "Ok");
                    return;
                }
                await Shell.Current.GoToAsync(nameof(CreateOrderPage));

            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
                return;
            }

        }));

        private Command _CategoryCommand;
        public Command CategoryCommand => _CategoryCommand ?? (_CategoryCommand = new Command( () =>
        {
            try
            {
                departamento.IsVisible = departamento.IsVisible ? false : true;
            }
            catch (Exception ex)
            {
                DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");
                return;
            }

        }));


        private Command _OrderCategoryCommand;
        public Command OrderCategoryCommand => _OrderCategoryCommand ?? (_OrderCategoryCommand = new Command(async () =>
        {
            try
            {

                OrderCategory();
                return;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Información", $"Active el plugin en el conector Web {ex.Message}{Environment.NewLine}{ex.StackTrace}", "Ok");

            }
        }));

        private Command _ShoopingCarCommand;
        public Command ShoopingCarCommand => _ShoopingCarCommand ?? (_ShoopingCarCommand = new Command(() =>
        {
            listViewProduct.ItemsSource = orderInfo.ProductList.Where(a => a.cantidad > 0).OrderBy(p => p.name);
            quantityItem = listCategoryOne.Count();
            balance = promotion.calcularBalance(listCategoryOne);
        }));


        #endregion

    }
}
