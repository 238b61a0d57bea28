using System;
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FreshMvvm;
using Humanizer;
using Microsoft.AppCenter.Crashes;
using Plugin.SecureStorage;
using Refractored.XamForms.PullToRefresh;
using Renmetor.Controls;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Services;
using Renmetor.ViewModel;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
	public partial class MainEcommercePageModel : BasePageModel
	{
		public async void ValidarCategorias(StackLayout body)
		{
			try
			{
				UserDialogs.Instance.ShowLoading(wait_info);

				IsError = false;
				body.Children.Clear();
				int tenantId = userConnected.tenantId;
				IEnumerable<string> categories = log.GetCategories();
				string Sql = Sqls.Get("catalog1");
				Catalogos = await db.QueryAsync<vw_Catalogo>(Sql, tenantId);

				IEnumerable<vw_Catalogo> Departamentos = Catalogos.Where(a => a.activeDepartamento && a.departamentoActive && a.genDepartamentoId > 0)
																 .ToList();
				IEnumerable<vw_Catalogo> Familias = Catalogos.Where(a => a.departamentoActive && a.activeFamilia && a.genFamiliaId > 0
																					   && a.activeDepartamento && a.genDepartamentoId > 0).ToList();

				IEnumerable<vw_Catalogo> Lineas = Catalogos.Where(a => a.departamentoActive && a.activeLinea && a.genLineaId > 0 && a.activeDepartamento
																					&& a.activeFamilia && a.activeSubLinea)
																 .Select(a => a)
																 .ToList()
					.GroupBy(a => a.genLineaId)
					.Select(a => a.First());

				IEnumerable<vw_Catalogo> SubLineas = Catalogos.Where(a => a.departamentoActive && a.activeDepartamento && a.activeFamilia && a.activeLinea && a.activeSubLinea
																				   && a.genSubLineaId > 0)
																	.Select(a => a)
																	.ToList()
					.GroupBy(a => a.genSubLineaId)
					.Select(a => a.First());

				if ((Departamentos != null && Departamentos.Count() > 0) && (Familias != null && Familias.Count() > 0) &&
					(Lineas != null && Lineas.Count() > 0))
				{
					manageMainViewRecords.WriteLog(Sql);
					IsMain = true;

					StackLayout bodyDepartment = new StackLayout
					{
						Orientation = StackOrientation.Vertical,
						VerticalOptions = LayoutOptions.Start,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Padding = new Thickness(0, 0, 0, 30)
					};

					foreach (vw_Catalogo d in Departamentos)
					{
						int id_ = d.genDepartamentoId;
						item_catalog json = new item_catalog { item_id = id_.ToString(), item_url = d.ArchivoUrlDepartamento };
						string name = categories.Where(a => a == json.item_id_string).Any().ToString();

						string path_image_departament = !File.Exists(d.departamentosImagen) ? app.GetNoImageProduct()
								: new ResizeImages().Resize(d.departamentosImagen, Device.RuntimePlatform, 294, "VOL_1");

						ButtonImageControl image_dep = new ButtonImageControl
						{
							Source = ImageSource.FromFile(path_image_departament),
							HorizontalOptions = LayoutOptions.FillAndExpand,
							VerticalOptions = LayoutOptions.Fill,
							HeightRequest = 50,
							Aspect = Aspect.AspectFit,
							Name = name,
						};
						image_dep.Clicked += OnCommandFamilyCalled;

						FamiliaCommand = new Command((object obj) =>
						{
							if (image_dep.Name == "True")
							{
								UserDialogs.Instance.ShowLoading(wait_info);
								log.GetFiles(json);
								UserDialogs.Instance.HideLoading();
								IsRefresh = true;

								for (int k = 0; k < Departamentos.Count(); k++)
								{
									if (bodyDepartment.Children[k].Equals(image_dep))
									{
										((ButtonImageControl)bodyDepartment.Children[k]).Name = "False";
										break;
									}
								}

								bodyDepartment.Children.Clear();
							}
							else
							{
								validate.BorderStyle(image_dep);
							}

							image_dep.AutomationId = id_.ToString();
							foreach (vw_Catalogo vw_catalogo in Departamentos)
							{
								if (vw_catalogo.genDepartamentoId.Equals(id_))
								{
									q = new int[] { id_ };
								}
							}

							body.Children.Clear();
							ValidarCategoriasPorFamilia(body, id_);
						});

						image_dep.Command = FamiliaCommand;
						bodyDepartment.Children.Add(image_dep);
					}

					body.Children.Add(bodyDepartment);
				}
				else
				{
					IsError = true;
				}

				UserDialogs.Instance.HideLoading();
			}
			catch (Exception e)
			{
				Crashes.TrackError(e);
			}
		}

		public async Task<bool> ValidateGuest()
		{
			//activar web service de sincronizacion
			string page_principal = "MainTabbedPage";
			string host_name = "sync.example";
			int port = 43001;

			try
			{
				customer = db.Get<clienteModel>(a => a.contactId == userConnected.contactId);
				IConfig dd = db.Get<Config>(a => a.Id == 7);
				Renmetor.Datos.variablesGlobal.current_employee = Renmetor.Datos.variablesGlobal.current_employee != null ? Renmetor.Datos.variablesGlobal.current_employee : db.Get<vw_employees>(e => e.userLoginId == userConnected.userLoginId && e.tenantId == userConnected.tenantId);

				Guest = db.Get<guest>(a => a.tenantId == userConnected.tenantId && a.accountId == customer.accountId);

				if ((bool)userConnected.isGuest && Guest != null)
				{
					DateTime tomorrow = Guest.expirationDate.AddDays(1);
					string username = userConnected.userName;
					string password = userConnected.password;
					Domain d = db.Get<Domain>(a => a.AccountId == customer.accountId && a.TenantId == userConnected.tenantId);

					if (d != null && host_name.Length > 0 && username.Length > 0 && password.Length > 0)
					{
						using (InformationNetwork info = new InformationNetwork(host_name, port, username, password))
						{
							bool connect = info.IsConnectedToHost();

							if (connect)
							{
								string url = string.Format("{0}?AccountId={1}&TenantId={2}&isGuestUser={3}", Constants.ValidateGuestUser, customer.accountId,
									userConnected.tenantId, Guest.active);

								guest w = await Services.RestClient.Get<guest>(url, username, password);

								if (w != null)
								{
									w.status = true;
									db.UpdateGuest(w);
								}

								url = string.Format(Constants.GetTaxes, customer.accountId, userConnected.tenantId);
								IEnumerable<vw_customer_taxes> json_tax = await Services.RestClient.Get<IEnumerable<vw_customer_taxes>>(url, username, password);

								if (json_tax != null && json_tax.Count() > 0)
								{
									foreach (vw_customer_taxes ct in json_tax)
									{
										customer_taxes tt = new customer_taxes() { AccountId = customer.accountId, tax1 = ct.tax1, tax2 = ct.tax2, taxCode = ct.taxCode, taxId = ct.taxId, TenantId = userConnected.tenantId };
										db.UpdateTaxes(tt);
									}

								}

								if (!(bool)Guest.active)
								{
									UserDialogs.Instance.Alert(List_Guest_User.span[0].Text + " "
										   + Guest.expirationDate.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture)
										   + "o ponte en contacto con el administrador para habilitar la inscripción en el sistema", "Guest User", "OK");

									if (imageUser != null)
									{
										IngresoUsuario.user_photoB64 = imageUser?.ToByteArray();
									}

									Guest = db.Get<guest>(a => a.tenantId == userConnected.tenantId && a.accountId == customer.accountId);
									await CoreMethods.PushPageModel<ConfigurationMainPageModel>(new { Username = userConnected.userName, expiration = Guest?.expirationDate, guest_user = (userConnected.isGuest == null) ? false : userConnected.isGuest });

									return pagemodel;
								}
							}
							else
							{
								UserDialogs.Instance.Alert("Error al conectarse con la base de datos", "Renmetor CRM", "OK");
							}
						}
					}
				}
				else
				{
					GetInteralInfo(dd);

					Guest = db.Get<guest>(a => a.tenantId == userConnected.tenantId && a.accountId == customer.accountId);

					if (userConnected.isGuest == null)
					{
						await CoreMethods.PushPageModel<ConfigurationMainPageModel>(new { Username = userConnected.userName, expiration = Guest?.expirationDate, guest_user = (userConnected.isGuest == null) ? false : userConnected.isGuest }, false, true);
					}
					else
					{
						if ((bool)userConnected.isGuest && Guest == null)
						{
							await CoreMethods.PushPageModel<ConfigurationMainPageModel>(new { Username = userConnected.userName, expiration = Guest?.expirationDate, guest_user = (userConnected.isGuest == null) ? false : userConnected.isGuest }, false, true);
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.WriteLine(ex.ToString());
				Crashes.TrackError(ex);
			}

			return false;
		}

		void GetInfoUser()
		{
			customer = db.Get<clienteModel>(a => a.contactId == userConnected.contactId);
			Renmetor.Datos.variablesGlobal.current_employee = Renmetor.Datos.variablesGlobal.current_employee != null ? Renmetor.Datos.variablesGlobal.current_employee : db.Get<vw_employees>(e => e.userLoginId == userConnected.userLoginId && e.tenantId == userConnected.tenantId);

			userNamelb = variablesGlobal.current_employee.name;
			emaillb = variablesGlobal.current_employee.email;

			if (variablesGlobal.current_employee.image != null)
			{
				byte[] imageBytes = Convert.FromBase64String(variablesGlobal.current_employee.image);
				imageUser = ImageSource.FromStream(() =>
				{
					return new MemoryStream(imageBytes);
				});
			}
			else
			{
				byte[] imageBytes = Convert.FromBase64String(variablesGlobal.NoImagenProfile);
				imageUser = ImageSource.FromStream(() =>
				{
					return new MemoryStream(imageBytes);
				});
			}
		}

		private void SetTitle()
		{
			IsLogoTitle = validate.IsShowElement(db, "SM123"); //logo renmetor
			IsTextTitle = !IsLogoTitle;
		}

		public async void CreateView()
		{
			listCategoryOne = new ObservableCollection<Orden>();
			manageMainViewRecords = new MainViewRecords();
			var body = new StackLayout();

			try
			{
				await log.Add("Valida si es Guest User.");
				pagemodel = await ValidateGuest();
				GetInfoUser();
				log.RegisterAction(userConnected, 2);

				var wait = await ValidateConnection();
				var ss = log.Validate_WS(wait);
				UserDialogs.Instance.ShowLoading(wait_info);

				SetTitle();
				convert = new CalculateAmount();
				await log.Add("Obtiene la lista de clientes del usuario " + "UserName:" + userNamelb);
				customer = db.Get<clienteModel>(a => a.contactId == userConnected.contactId);

				await log.Add("Obtiene los productos del catalogo de acuerdo a la compañia " + "Compañia: " + userComany.GetString());
				string sql = Sqls.Get("catalogo.2");
				Ordens = await db.QueryAsync<vw_Orden>(sql, userComany.GetString());

				await log.Add("Recorre y agrega los productos a la lista para mostrarlos en la aplicación");
				IEnumerable<string> categories = log.GetCategories();
				foreach (vw_Orden k in Ordens)
				{
					item_catalog json_item = new item_catalog { item_id = k.itemId.ToString(), item_url = k.fileUrl };
					string base64_encode = categories.Where(a => a == json_item.item_id_string).FirstOrDefault();

					using (var stream = new MemoryStream(Convert.FromBase64String(base64_encode)))
					{
						string path_image = app.Save("image_download.png", stream, k.fileExtension).bytesPath;

						Orden i = new Orden
						{
							casa = k.cataOneId > 0 ? k.cataOne : "",
							linea = k.cataThreeId > 0 ? k.cataThree : "",
							subLinea = k.cataFourId > 0 ? k.cataFour : "",
							itemId = k.itemId,
							code = k.code,
							FamiliaId = k.genFamiliaId,
							Familia = k.cataTwo,
							DepartamentoId = k.genDepartamentoId,
							Departamento = k.cataOne,
							name = k.name,
							sku = k.codeItem,
							precio = k.price,
							cantidad = k.quantity,
							listPrice = convert.FormattedNumber(k.price),
							description = k.description,
							image = path_image,
							minQty = k.minQty,
							tenantId = k.tenantId,
							accountId = k.accountId,
							currency = stringSymbol,
							discount = k.discount,
							genCatalogoId = k.genCatalogoId,
							orderId = -1,
							lastItem = false,
							lastStatus = 3,
							typeOrder = 1,
							status = 3,
							lastPrice = convert.convertCurrency(k.price),
							totalAmount = decimal.Zero,
							priority = k.priority,
							isFavorite = false,
							isHave = k.isHave,
							isSpecial = k.IsSpecial
						};

						listCategoryOne.Add(i);

						bool val2 = id_approval == CatalogType.Approvals.GetHashCode() && userConnected.isApprover != null
									&& userConnected.isApprover == true;

						if (!val2 && k.price <= decimal.Zero)
						{
							listCategoryOne.Remove(i);
						}
					}
				}

				convert.RefreshAmountWS(listCategoryOne);

				UserDialogs.Instance.HideLoading();

				await log.Add("Crea la vista con los productos para mostrarlos en la vista principal");
				ValidarCategorias(body);
			}
			catch (Exception e)
			{
				Crashes.TrackError(e);
				ValidarCategorias(body);
			}
		}

		void AddItemInShoppingCar()
		{
			var data = from c in listCategoryOne where c.cantidad > decimal.Zero select c;

			foreach (var item in data)
			{
				ShoppingCar i = new ShoppingCar();

				i.cantidad = item.cantidad;
				i.itemId = item.itemId;
				i.tenantId = item.tenantId;
				i.accountId = customer.accountId;

				db.UpdateShoopingCar(i);

				Task.Run(() =>
				{
					log.RegisterAction(userConnected, 2, variablesGlobal.current_employee.accountId.Value, item.cantidad, item.itemId);
				});
			}
		}

		private async Task<bool> ValidateConnection()
		{
			bool http_request_url = variablesGlobal.is_http_connection; //conexion a internet
			bool connection_info = variablesGlobal.is_connected_host; //concexión con la bd
			bool wait = false;

			if (http_request_url && connection_info) //si hay conexion a internet sincroniza la información
			{
				db.Catalogo(userConnected.userName, userConnected.password);
				string message_sync = variablesGlobal.is_connect_sqldataserve_sincro ? SYNC_SUCCES : SYNC_FAIL;
			}
			else if (!http_request_url && connection_info)
			{
				string message_http = ERROR_HTTP_CONNECTION;
			}
			else if (http_request_url && !connection_info)
			{
				string message_host = ERROR_HOST_CONNECTION;
			}

			return wait;
		}

		private async Task OrderByList()
		{
			if (details_list.IsVisible) //Lista de detalles
			{
				SearchOptions option = await details_list.ShowAsync(GetType().Name, MethodBase.GetCurrentMethod().Name);

				if (option != null)
				{
					OrderListBy(option.ActionCancel);
				}
			}
			else if (list_large.IsVisible) //Lista de productos vista large
			{
				SearchOptions option = await list_large.ShowAsync(GetType().Name, MethodBase.GetCurrentMethod().Name);

				if (option != null)
				{
					OrderListBy(option.ActionCancel);
				}
			}
			else if (list_medium.IsVisible) //Lista de productos vista medium
			{
				SearchOptions option = await list_medium.ShowAsync(GetType().Name, MethodBase.GetCurrentMethod().Name);

				if (option != null)
				{
					OrderListBy(option.ActionCancel);
				}
			}
		}

		private void OrderListBy(string option)
		{
			if (option.Equals(Name_Order))
			{
				listCategoryOne = new ObservableCollection<Orden>(from a in listCategoryOne orderby a.name select a);
				status = 0;
			}
			else if (option.Equals(stringCode))
			{
				listCategoryOne = new ObservableCollection<Orden>(from a in listCategoryOne orderby a.code select a);
				status = 0;
			}
			else if (option.Equals(HIGHER_PRICE))
			{
				listCategoryOne = new ObservableCollection<Orden>(from a in listCategoryOne orderby a.precio descending select a);
				status = 0;
			}
			else if (option.Equals(LOWER_PRICE))
			{
				listCategoryOne = new ObservableCollection<Orden>(from a in listCategoryOne orderby a.precio select a);
				status = 0;
			}
		}

		private void ViewListBy(string option)
		{
			List<Orden> list = new List<Orden>();

			if (CategorySelected != null && CategorySelected != TODOS_FILTRO)
			{
				list = helper_product.SearchDepartmentItem(listCategoryOne, q, filterSpecial);
			}
			else
			{
				list = helper_product.SearchDepartmentItem(listCategoryOne, null, filterSpecial);
			}

			if (listCategoryOne != null && listCategoryOne.Count() > 0)
			{
				if (option.Equals(LargeTitle))
				{
					listViewProduct.ItemsSource = list;
					quantityItem = list.Count;
					SearchText = "";

					IsMain = false;
					IsMedium = false;
					IsDetail = false;
					IsLarge = true;
					IsError = false;
				}
				else if (option.Equals(MediumTitle))
				{
					listViewProduct.ItemsSource = list;
					quantityItem = list.Count;
					SearchText = "";

					IsMain = false;
					IsLarge = false;
					IsDetail = false;
					IsMedium = true;
					IsError = false;
				}
				else if (option.Equals(Details))
				{
					listViewProduct.ItemsSource = list;
					quantityItem = list.Count;
					SearchText = "";

					IsMain = false;
					IsLarge = false;
					IsMedium = false;
					IsDetail = true;
					IsError = false;
				}
				else if (option.Equals(Main))
				{
					SearchText = "";
					CategorySelected = TODOS_FILTRO;
					q = null;

					IsLarge = false;
					IsMedium = false;
					IsDetail = false;
					IsMain = true;

					ValidarCategorias(body);
				}
			}
		}

		private async Task ChangeProductFilter(string option)
		{
			await Task.Delay(1);

			if (options_product.IsVisible)
			{
				SearchOptions option_filter = await options_product.ShowAsync(GetType().Name, MethodBase.GetCurrentMethod().Name);

				if (option_filter != null)
				{
					OrderListBy(option_filter.ActionCancel);
					ViewListBy(option);
				}
			}
		}

		void RefreshList()
		{
			IsRefresh = false;
			pullcontrol.IsRefreshing = false;
		}

		void Error()
		{
			IsRefresh = false;
			pullcontrol.IsRefreshing = false;
		}

		void ConvertCurrency()
		{
			foreach (Orden productWs in listCategoryOne)
			{
				productWs.precio = convert.convertCurrency(productWs.precio);
				productWs.totalAmount = convert.convertCurrency(productWs.totalAmount);
				productWs.lastPrice = convert.convertCurrency(productWs.lastPrice);
				productWs.listPrice = convert.convertCurrency(productWs.precio).ToString();
				productWs.currency = stringSymbol;
			}
		}

		void OnCommandFamilyCalled(object sender, EventArgs e)
		{
			ButtonImageControl ss = (ButtonImageControl)sender;
			FamiliaCommand?.Execute(ss);
		}

		void OnCommandLineCalled(object sender, EventArgs e)
		{
			ButtonImageControl fd = (ButtonImageControl)sender;
			LineaCommand?.Execute(fd);
		}

		void OnCommandSubLineCalled(object sender, EventArgs e)
		{
			StackLayout layout = (StackLayout)sender;
			SubLineaCommand?.Execute(layout);
		}

		void loadingCatalog()
		{
			UserDialogs.Instance.ShowLoading(wait_info_product, MaskType.None);
		}
	}
}
