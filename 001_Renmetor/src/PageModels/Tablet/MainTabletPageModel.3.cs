using System;
using System.Linq;
using Renmetor.Helpers;
using ImageCircle.Forms.Plugin.Abstractions;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Renmetor.Controls;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Renmetor.Datos;
using Renmetor.RequestProvider;
using Plugin.SecureStorage;
using System.Globalization;
using Renmetor.Modelo.SQL;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        private void CreateBanner()
        {
            var config = listConfig.Where(a => a.code.Equals("SM101")).FirstOrDefault();
            var rn = listConfig.Where(a => a.code.Equals("SM107")).FirstOrDefault();

            if (config == null)
            {
                numberItem = 6;
            }
            else
            {
                numberItem = String.IsNullOrEmpty(config.parameter) ? 0 : Convert.ToInt32(config.parameter);
            }
            if (rn == null)
            {
                numberCategory = 3;
            }
            else
            {
                numberCategory = String.IsNullOrEmpty(rn.parameter) ? 0 : Convert.ToInt32(rn.parameter);
            }

            var bn = listConfig.Where(a => a.code.Equals("SM135")).FirstOrDefault();
            var bn1 = listConfig.Where(a => a.code.Equals("SM136")).FirstOrDefault();
            var bn2 = listConfig.Where(a => a.code.Equals("SM137")).FirstOrDefault();


            if (bn == null)
            {
                ImageSource image = objectFill.convertToImage(variablesGlobal.notImageTablet);
                CarruselImage = new ObservableCollection<ImageSource>();
                CarruselImage.Add(image);
                return;
            }
            else if (String.IsNullOrEmpty(bn.parameter))
            {
                ImageSource image = objectFill.convertToImage(variablesGlobal.notImageTablet);
                CarruselImage = new ObservableCollection<ImageSource>();
                CarruselImage.Add(image);
                return;
            }

            else
            {
                ImageSource _banner850 = objectFill.convertToImage(bn.parameter);
                ImageSource _banner1024 = objectFill.convertToImage(bn1.parameter);
                ImageSource _banner1280 = objectFill.convertToImage(bn2.parameter);

                CarruselImage = new ObservableCollection<ImageSource>
                {
                    _banner850,
                    _banner1024,
                    _banner1280
                };
            }
        }

        public async void CreateView()
        {
            ValidateGuest();
            var appconfig = db.Get<AppConfig>(a => a.code.Equals("SO106"));
            var tiempo = appconfig == null ? 300000 : String.IsNullOrEmpty(appconfig.parameter) ? 300000 : Convert.ToInt32(appconfig.parameter);

            inTime = Convert.ToInt32(tiempo);

            try
            {
                Renmetor.Datos.variablesGlobal.vis_notLabel = false;
                Renmetor.Datos.variablesGlobal.vistaPlantillas = 0;
                var tabla = db.Table<OrderTables>();
                if (tabla != null)
                {
                    Renmetor.Datos.variablesGlobal.currentOrderTables = new OrderTables();
                    Renmetor.Datos.variablesGlobal.userCurrentOrder = new UserOrder();
                    Renmetor.Datos.variablesGlobal.currentTable = null;
                }

                var currentOrder = Renmetor.Datos.variablesGlobal.currentOrder;
                var currentPedidoId = Renmetor.Datos.variablesGlobal.currentPedidoTable;
                var cantidad = Renmetor.Datos.variablesGlobal.currentOrder.items.Count;

                if (currentPedidoId != null && cantidad <= 0)
                {
                    Renmetor.Datos.variablesGlobal.currentPedidoTable = null;
                    Renmetor.Datos.variablesGlobal.vis_notLabel = true;
                    var orderTable = db.Get<OrderTables>(a => a.OrderId == currentPedidoId.OrderId);

                    var responseHttpDeleteTable = await HttpClientHelper.deleteAsync(variablesGlobal.url + variablesGlobal.routeOrderTable + orderTable.Sk_Id, orderTable.OrderId, true, true);
                    if (!responseHttpDeleteTable.Status)
                    {
                        bool network = new ErrorHandle().ConectionNetwork();
                        if (!network)
                        {
                            if (!responseHttpDeleteTable.response.exito)
                            {
                                #region horadanormal
                                string[] horanormal = Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture).Split(' ');
                                string horadeldia = horanormal[1] + " " + horanormal[2];

                                DateTime fecha;
                                var time = TimeSpan.Parse(horadeldia);
                                fecha = DateTime.Today.Add(time);
                                DateTime hora24h = DateTime.Today.Add(time);

                                var strFecha = String.Format("{0:dd/MM/yyyy}", fecha) + " " + String.Format("{0:HH:mm:ss}", hora24h);
                                #endregion

                                var code = string.Empty;
                                if (String.IsNullOrEmpty(responseHttpDeleteTable.codeError))
                                {
                                    code = "U009-" + "|" + "Android" + "|" + "MainTabletPageModel" + "|" + "createview" + "|" + strFecha;
                                }
                                else
                                {
                                    code = responseHttpDeleteTable.codeError + "-" + "|" + "Android" + "|" + "MainTabletPageModel" + "|" + "createview" + "|" + strFecha;
                                }

                                Device.BeginInvokeOnMainThread(() => IsMain = false);
                                ErrorHandle _eh = new ErrorHandle();
                                _eh.notificationErrorAll(code);
                            }

                        }

                    }

                }

                objectFill = new FillObject();
                this.CreateBanner();

                ValidateGuest();

                if (departmentOneId != 0 && departamento != null)
                {
                    body = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        Spacing = 30,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    };

                    CreateBannerCategory(body, CarruselImage[0]);
                    CreateAllViewButton(body, departmentOneId, departamento.BindingContext.ToString());
                    ValidarCategorias(body);
                    var _end = this.UpdateUserPedidos();
                }
            }
            catch (Exception e)
            {
                Device.BeginInvokeOnMainThread(() => IsMain = false);
                ErrorHandle _eh = new ErrorHandle();
                _eh.notificationErrorAll("U011", e.StackTrace, e.Source);
            }

        }

        public void CreateBannerCategory(StackLayout body, ImageSource banner)
        {
            var banner_main = new CachedImage
            {
                HeightRequest = 170,
                BitmapOptimizations = true,
                Source = banner,
            };

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                banner_main.Aspect = Aspect.AspectFill;
            }
            else
                banner_main.Aspect = Aspect.AspectFit;

            body.Children.Add(banner_main);
        }

        public ImageSource CreateAllViewButton(StackLayout body, int departmentOneId, string departamento)
        {
            Grid leftRightGrid = new Grid
            {
                Margin = new Thickness(20, 0, 20, 0)
            };
            ColumnDefinition leftColumn = new ColumnDefinition();
            ColumnDefinition rightColumn = new ColumnDefinition();

            StackLayout result = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 0),
                Spacing = 3,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Label lb = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = departamento,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            lb.FontAttributes = FontAttributes.Bold;
            ConvertFontFamily(lb);
            TapGestureRecognizer tapSearch = new TapGestureRecognizer();
            tapSearch.SetBinding(TapGestureRecognizer.CommandProperty, "SearchDepartment");
            tapSearch.CommandParameter = departmentOneId;
            result.GestureRecognizers.Add(tapSearch);

            Label all = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Text = this.VerTodo,
                Margin = new Thickness(0, 0, 0, 0)
            };

            all.SetBinding(Label.FontSizeProperty, "BodySize");
            ConvertFontFamily(all);

            ButtonImageControl button = new ButtonImageControl
            {
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                EventCommandParameter = departmentOneId,
                Source = "adelante",
            };
            button.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Source = this, Path = "SearchDepartment" });

            result.Children.Add(all);
            result.Children.Add(button);

            leftRightGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            leftRightGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            leftRightGrid.Children.Add(lb, 0, 0);
            leftRightGrid.Children.Add(result, 1, 0);
            body.Children.Add(leftRightGrid);

            return imageBannerDepartment_1;
        }


        public void ConvertFontFamily(Label label)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                label.FontFamily = "SF-Pro-Display-Bold";
            }
            else
            {
                label.FontFamily = "SFNSDisplay-Bold.otf#SFNSDisplay Bold";
            }
        }

        public void CreateBanner(StackLayout body, ImageSource banner)
        {
            var banner_main = new CachedImage
            {
                Source = banner,
                Margin = new Thickness(20, 0, 20, 35),
            };

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                banner_main.Aspect = Aspect.AspectFill;
            }
            else
                banner_main.Aspect = Aspect.AspectFit;

            body.Children.Add(banner_main);
        }

        public void ValidarCategorias(StackLayout body)
        {
            if (body.Children.Count == 1)
            {
                IsMain = false;
                IsError = true;
                return;
            }
        }

        public async Task<bool> ValidateGuest()
        {

            int auth = 1;

            try
            {
                auth = Convert.ToInt32(CrossSecureStorage.Current.GetValue("login"));
            }
            catch (Exception e)
            {

            }
            if (auth == 0)
            {
                departmentOneId = 29;
            }
            else
            {
                GetInfoUser();

                departmentOneId = 12;
                Device.BeginInvokeOnMainThread(() =>
                {
                    var collectionDepartment = db.Table<ItemCategory>().Where(a => a.ParentId.Equals("12")).OrderBy(a => a.departmentId).FirstOrDefault();
                    if (collectionDepartment != null)
                    {
                        departmentOneId = collectionDepartment.departmentId - 1;
                    }
                    if (departmentOneId < 12)
                    {
                        departmentOneId = 12;
                    }
                    SearchDepartment = new Command((value) =>
                    {
                        NavigationService.NextPage(new ViewAllTabletPageModel("")
                        {
                            id_parent = value.ToString(),
                            itemCategory = null
                        });
                    });
                    CreateView();
                });
            }
            bool res = true;
            return res;
        }

        private void GetInfoUser()
        {


            customer = db.Get<Modelo.clienteModel>(a => a.contactId == userConnected.contactId);

            variablesGlobal.current_employee = variablesGlobal.current_employee != null ? variablesGlobal.current_employee : db.Get<Renmetor.Modelo.SQL.vw_employees>(e => e.userLoginId == userConnected.userLoginId && e.tenantId == userConnected.tenantId);

            customerModel = objectFill.Fill_Cliente(customer);
            customerModel.makeOrder = true;

            Device.BeginInvokeOnMainThread(() =>
            {
                userNamelb = variablesGlobal.current_employee.name;
                emaillb = variablesGlobal.current_employee.email;
                imageUser = customerModel.image;
            });


        }
    }
}
