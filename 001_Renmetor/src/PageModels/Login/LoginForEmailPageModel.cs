/*
 * Signs a user in by email and password, then loads that user's data onto the device. The login
 * command checks the input and the connection, gets an auth token, and fetches the user's profile
 * and configuration in one request. If the profile belongs to the current tenant and is active, it
 * writes configuration, customer, currency, integration and order data to the local database, then
 * pushes the next page. Back, Login, RegisterUser and RecoveryAccount share the inherited status
 * flag, setting it to 1 while they run and back to 0 afterwards, so taps made meanwhile are
 * ignored. Static properties at the end read and write user name, password and remember-me entries
 * in the platform settings store.
 */
using Xamarin.Forms;
using FreshMvvm;
using System;
using System.Collections.Generic;
using Renmetor.Modelo;
using Renmetor.Helpers;
using System.Linq;
using Renmetor.Datos;
using System.Threading.Tasks;
using Renmetor.Modelo.SQL;
using System.Net.Http;
using Rg.Plugins.Popup.Extensions;
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using Plugin.SecureStorage;
using Microsoft.AppCenter.Crashes;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Renmetor.Services;
using Renmetor.Pages.ContentViews.PopupView;
using Humanizer;

namespace Renmetor.PageModels.Login
{
	public class LoginForEmailPageModel : BasePageModel
	{
		/// <summary>
		/// conex holds the result of the latest connectivity check. demo is never assigned here, so
		/// CreateTokenDevice always receives false.
		/// </summary>
		bool conex = false;
		bool demo = false;
		bool isB2B = false;
		#region register commands
		/// <summary>
		/// Backing fields for the four commands. Each setter raises a change notification only when
		/// the instance really changes, so bindings see the assignments made in the constructor.
		/// </summary>
		Command showPassword, login, createUser, recovery;
		public Command ShowPasswordCommand
		{
			get { return showPassword; }
			set
			{
				if (object.Equals(showPassword, value))
					return;

				showPassword = value;
				RaisePropertyChanged("ShowPasswordCommand");
			}
		}
		public Command LoginCommand
		{
			get { return login; }
			set
			{
				if (object.Equals(login, value))
					return;

				login = value;
				RaisePropertyChanged("LoginCommand");
			}
		}
		public Command CreateUserCommand
		{
			get { return createUser; }
			set
			{
				if (object.Equals(createUser, value))
					return;

				createUser = value;
				RaisePropertyChanged("CreateUserCommand");
			}
		}

		public Command RecoveryCommand
		{
			get { return recovery; }
			set
			{
				if (object.Equals(recovery, value))
					return;

				recovery = value;
				RaisePropertyChanged("RecoveryCommand");
			}
		}
		#endregion
		#region propiedad modelo

		/// <summary>
		/// Filled from the server profile during Login, then saved locally with InsertUsuario and
		/// posted to the UpdateLogin endpoint.
		/// </summary>
		userLogin user = new userLogin();

		/// <summary>
		/// isPass and iconPass change together: true goes with "ShowPass" and false with
		/// "HidePass". Both start in the true state, and ShowPassword is the only method here that
		/// flips them.
		/// </summary>
		bool isPassValue = true;
		public bool isPass
		{
			get { return isPassValue; }
			set
			{
				if (isPassValue == value)
					return;
				isPassValue = value;
				RaisePropertyChanged("isPass");
			}
		}

		string iconPassValue = "ShowPass";
		public string iconPass
		{
			get { return iconPassValue; }
			set
			{
				if (string.Equals(iconPassValue, value, StringComparison.Ordinal))
					return;
				iconPassValue = value;
				RaisePropertyChanged("iconPass");
			}
		}

		/// <summary>
		/// The typed user name and password. Login rejects the attempt when either is null or
		/// empty, and later sends both URL-encoded in the profile request.
		/// </summary>
		string usuarioText, claveText;
		public string usuario
		{
			get { return usuarioText; }
			set
			{
				if (string.Equals(usuarioText, value, StringComparison.Ordinal))
					return;

				usuarioText = value;
				RaisePropertyChanged("usuario");
			}
		}

		public string clave
		{
			get { return claveText; }
			set
			{
				if (string.Equals(claveText, value, StringComparison.Ordinal))
					return;

				claveText = value;
				RaisePropertyChanged("clave");
			}
		}

		/// <summary>
		/// Set once in the constructor from validate.IsShowElement against the local database. It
		/// is not re-read after login updates the configuration.
		/// </summary>
		private bool isActiveChangePassword;
		public bool IsActiveChangePassword
		{
			get { return isActiveChangePassword; }
			set
			{
				if (isActiveChangePassword == value)
					return;
				isActiveChangePassword = value;
				RaisePropertyChanged("IsActiveChangePassword");
			}
		}

		private bool isActiveCreateUser;
		public bool IsActiveCreateUser
		{
			get { return isActiveCreateUser; }
			set
			{
				if (isActiveCreateUser == value)
					return;
				isActiveCreateUser = value;
				RaisePropertyChanged("IsActiveCreateUser");
			}
		}
		#endregion

		/// <summary>
		/// The visibility flags are read before the commands are created. Each async handler has
		/// its own try/catch, because Command does not observe the Task the lambda returns.
		/// </summary>
		public LoginForEmailPageModel()
		{
			IsActiveCreateUser = validate.IsShowElement(db, "SM139");
			IsActiveChangePassword = validate.IsShowElement(db, "SM141");
			#region initialisition commands
			BackCommand = new Command(async () => await Back());
			ShowPasswordCommand = new Command(() => ShowPassword());
			LoginCommand = new Command(async () => await Login());
			CreateUserCommand = new Command(async () => await RegisterUser());
			RecoveryCommand = new Command(async () => await RecoveryAccount());
			#endregion

		}

		#region methods
		/// <summary>
		/// The status guard drops a second tap while a pop is running. The catch resets status so
		/// the page does not stay locked after a failure.
		/// </summary>
		async Task Back()
		{
			try
			{
				if (status == 0)
				{
					status = 1;

					await CoreMethods.PopPageModel();
					status = 0;
				}
			}
			catch (Exception ex)
			{
				var alert = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
				await alert.Show();
				Crashes.TrackError(ex);
				status = 0;
			}
		}

		void ShowPassword()
		{
			if (isPass)
			{
				isPass = false;
				iconPass = "HidePass";
			}
			else
			{
				isPass = true;
				iconPass = "ShowPass";
			}
		}

		/// <summary>
		/// The connectivity check runs before the empty-field test, so even blank input waits for
		/// CheckConnect. Every rejection branch hides the loading dialog if it is shown, shows a
		/// message and sets status back to 0.
		/// </summary>
		async Task Login()
		{
			try
			{
				if (status == 0)
				{
					status = 1;
					conex = await cn.CheckConnect();
					if (string.IsNullOrEmpty(usuario) || string.IsNullOrEmpty(clave))
					{
						var alert = new MessageBox("belneren_basic_icons_attention", ValidateUserName, "belneren_basic_icons_line_arrow_right");
						await alert.Show();
						status = 0;

					}
					else if (!conex)
					{
						if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
							Device.OpenUri(new Uri("https://www.google.com/"));
						status = 0;
					}
					else
					{
						UserDialogs.Instance.ShowLoading(SESSIONSTART, MaskType.Gradient);
						// A null token counts as "no token generated". Any exception thrown here
						// or later goes to the outer catch, which shows the connection prompt.
						var authToken = await RestClient.GetAuthenticationToken("Suppliapi/Login/AuthenticateEcommerce?tenantId=" + Constants.tenantData.ToString(), usuario, clave);

						if (authToken == null)
						{
							UserDialogs.Instance.HideLoading();
							var alert = new MessageBox("belneren_basic_icons_attention", NoGenerateToke, "belneren_basic_icons_line_arrow_right");
							await alert.Show();
							status = 0;
						}
						else
						{
							// A token equal to "0" or "1" gets the same message as empty fields,
							// and the token is not stored.
							if (authToken == "0" || authToken == "1")
							{
								UserDialogs.Instance.HideLoading();
								var alert = new MessageBox("belneren_basic_icons_attention", ValidateUserName, "belneren_basic_icons_line_arrow_right");
								await alert.Show();
								status = 0;
							}
							else
							{
								// The token is stored under "AthorizationToken" before the profile
								// request is made.
								CrossSecureStorage.Current.SetValue("AthorizationToken", authToken);

								var vw_app = await RestClient.Get<ConfigMobile>("Suppliapi/EcommerceUsers/GetEcommerceInfo?tenantIdAdmin=1&tenantId=" + Constants.tenantData.ToString() + "&userName=" + System.Net.WebUtility.UrlEncode(usuario) + "&password=" + System.Net.WebUtility.UrlEncode(clave) + "&providerName=" + variablesGlobal.ProviderName, usuario, clave);

								// If ResultEcommerceUser is null, an empty object is used instead
								// and goes on to the tenant check. If vw_app itself is null, the
								// property access throws and the outer catch handles it.
								vw_EcommerceUsers info_usuario = new vw_EcommerceUsers();

								if (vw_app.ResultEcommerceUser != null)
									info_usuario = vw_app.ResultEcommerceUser;

								// A profile from another tenant gets the same message as bad
								// credentials, so the user cannot tell the two cases apart.
								if (info_usuario.tenantId != Constants.tenantData)
								{
									UserDialogs.Instance.HideLoading();
									var alert = new MessageBox("belneren_basic_icons_attention", ValidateUserName, "belneren_basic_icons_line_arrow_right");
									await alert.Show();
									status = 0;
								}
								else
								{
									if (!info_usuario.active)
									{
										UserDialogs.Instance.HideLoading();
										var alert = new MessageBox("belneren_basic_icons_attention", MessageUserInactive, "belneren_basic_icons_line_arrow_right");
										await alert.Show();
										status = 0;
									}
									else
									{
										#region config to user login
										// accountRepId is forced to 0. usu and pass keep the typed
										// values next to the server's password fields.
										user.accountRepId = 0;
										user.useractive = info_usuario.active;
										user.confirmKey = info_usuario.confirmKey;
										user.contactId = Convert.ToInt32(info_usuario.contactId);
										user.createdById = info_usuario.createdById;
										user.email = info_usuario.email;
										user.insertDateTime = info_usuario.insertDateTime;
										user.isLocked = info_usuario.isLocked;
										user.iterations = info_usuario.iterations;
										user.lastLoginDateTime = info_usuario.lastLoginDateTime;
										user.lastPasswordReset = info_usuario.lastPasswordReset;
										user.modifyDateTime = info_usuario.modifyDateTime;
										user.offset = info_usuario.offset;
										user.password = info_usuario.password;
										user.password2 = info_usuario.password2;
										user.secretAnswer = info_usuario.secretAnswer;
										user.secretQuestion = info_usuario.secretQuestion;
										user.tenantId = info_usuario.tenantId;
										user.updatedById = info_usuario.updatedById;
										user.userLoginId = info_usuario.userLoginId;
										user.userLoginTypeId = info_usuario.userLoginTypeId;
										user.userName = info_usuario.userName;
										user.external_userId = info_usuario.external_userId;
										user.isGuest = Convert.ToBoolean(info_usuario.isGuest);
										user.usu = usuario;
										user.pass = clave;

										user.facebookClientId = info_usuario.facebookClientId;
										user.facebookMail = info_usuario.facebookMail;
										user.googleClientId = info_usuario.googleClientId;
										user.googleMail = info_usuario.googleMail;
										// userConnected is the inherited session record that every
										// later request uses. Its password is the typed clave.
										// IsB2B is true only when accountTypeId equals 3; for
										// example, 3 gives true and 1 gives false.
										userConnected = new UserLog
										{
											accountRepId = user.accountRepId,
											active = info_usuario.active,
											contactId = Convert.ToInt32(info_usuario.contactId),
											createdById = info_usuario.createdById,
											email = info_usuario.email,
											insertDateTime = info_usuario.insertDateTime,
											isLocked = info_usuario.isLocked,
											lastLoginDateTime = info_usuario.lastLoginDateTime,
											lastPasswordReset = info_usuario.lastPasswordReset,
											modifyDateTime = info_usuario.modifyDateTime,
											password = clave,
											tenantId = info_usuario.tenantId,
											updatedById = info_usuario.updatedById,
											userLoginId = info_usuario.userLoginId,
											userLoginRole = "Ecommerce",
											userLoginTypeId = info_usuario.userLoginTypeId,
											userName = info_usuario.userName,
											external_userId = info_usuario.external_userId,
											isGuest = Convert.ToBoolean(info_usuario.isGuest),
											employeeId = 0,
											IsB2B =  info_usuario.accountTypeId == 3 ? true: false,
											ExternalIdGuest = vw_app.externalGuestId
										};
										#endregion

										#region update config

										// Each optional part of the response is written only when
										// it is present. Missing parts leave the existing local
										// rows as they are.
										if (vw_app.ResultConfig != null)
										{
											foreach (vw_Config a in vw_app.ResultConfig)
											{
												db.UpdateConfig(a);
											}
										}

										if (vw_app.ResultEmployee != null)
										{
											db.UpdateEmployeeInfo(vw_app.ResultEmployee);
											variablesGlobal.current_employee = new vw_employees();
											variablesGlobal.current_employee = vw_app.ResultEmployee;
										}

										if (vw_app.ResultGender != null)
										{
											db.InsertListNew<contactGender>(vw_app.ResultGender);
											variablesGlobal.genders = vw_app.ResultGender;
										}
										
										if (vw_app.ResultBusiness != null)
										{
											db.InsertListNew<accountBusiness>(vw_app.ResultBusiness);
										}

										if (vw_app.BusinessPromotionResult != null)
										{
											db.InsertListNew<vw_itemPromotionBusiness>(vw_app.BusinessPromotionResult);
										}

										#endregion

										// The customer is built from the profile and the session
										// before orders and wishlist are downloaded, because both
										// of those use c and c.accountId.
										clienteModel c = fill_object.ModelEcommerceToClienteModel(info_usuario, userConnected);
										db.UpdateCustomer(c);

										if (vw_app.ResultCountry != null)
										{
											db.InsertListNew<genCountry>(vw_app.ResultCountry);
										}

										if (vw_app.ResultCategories != null)
										{
											db.InsertListNew<accountCategory>(vw_app.ResultCategories);//Guardar en la tabala de categorias(Main)
										}

										//Guarda la moneda que se utiliza en cada tenant y actualiza las tasas de cambios.
										GetConfigCurrency();
										// GetConfigCurrency is async void and returns at its first
										// await. The steps below therefore continue without
										// waiting for the currency data, and its errors are caught
										// inside it.
										await GetIntegrationConfig();
										db.UpdateEcommerceUsers(info_usuario);
										//Actualizar la ultima de vez que el usuario accedio al sistema.
										user.lastLoginDateTime = DateTime.Now;
										// The user is saved with the current time as
										// lastLoginDateTime. CleanLog then runs before the
										// downloads that follow.
										db.InsertUsuario(user);
										db.CleanLog();
										await fill_object.GetOrdersClient(c, userConnected);
										await fill_object.DescargaAranceles(userConnected);
										await fill_object.DownloadWhislist(userConnected, c.accountId);

										userConnected.lastLoginDateTime = DateTime.Now;
										// userConnected is stamped with the current time and
										// inserted as a new UserLog row.
										db.Insert<UserLog>(userConnected);

										// Tenant id, login id, a dash, then the device model,
										// platform and version. For example, tenant 5 and login 42
										// give "542-" followed by model, platform and version.
										string deviceInform = (userConnected.tenantId.ToString() + userConnected.userLoginId.ToString() + "-" + CrossDeviceInfo.Current.Model + CrossDeviceInfo.Current.Platform.ToString() + CrossDeviceInfo.Current.Version).ToString();

										fill_object.CreateTokenDevice(info_usuario, deviceInform, demo);

										// Not awaited, so navigation goes on without the result of
										// this update.
										RestClient.Post<userLogin>("Suppliapi/userLogin/UpdateLogin", user, userConnected.userName, userConnected.password);

										log.RegisterLogSession(userConnected, true, false, null);

										CrossSecureStorage.Current.SetValue("isLogin", "2");
										// "isLogin" is stored as "2" after a successful login.
										// ConfiScreenMain returns whether to open the business
										// main page.
										bool esB2B = db.ConfiScreenMain(userConnected);

										// A pending guest checkout resumes with the logged-in
										// customer, on the phone or the tablet checkout page.
										// Otherwise a B2B user gets BusinessMainPageModel with
										// "Login" on both idioms, and other users get the phone or
										// tablet main page.
										if (variablesGlobal.objCheckout != null && variablesGlobal.objCheckout.validateIsGuest)
										{
											variablesGlobal.objCheckout.CustomerInfo = c;

											if (Device.Idiom == TargetIdiom.Phone)
												await CoreMethods.PushPageModel<PageModels.Ecommerce.CheckOutEcommercePageModel>(variablesGlobal.objCheckout);
											else
												await CoreMethods.PushPageModel<PageModels.Tablet.CheckoutCatalogoPageModel>(variablesGlobal.objCheckout);

										}
										else
										{
											if (Device.Idiom == TargetIdiom.Phone)
											{

												if (esB2B)
													await CoreMethods.PushPageModel<PageModels.Ecommerce.BusinessMainPageModel>("Login");

												else
													await CoreMethods.PushPageModel<PageModels.Ecommerce.MainEcommercePageModel>();

											}

											else
											{

												if (esB2B)
													await CoreMethods.PushPageModel<PageModels.Ecommerce.BusinessMainPageModel>("Login");

												else
													await CoreMethods.PushPageModel<PageModels.Tablet.MainTabletPageModel>();
											}
										}
										// status is reset only after the navigation has been
										// awaited. If any step throws, the catch resets it
										// instead.
										status = 0;
									}

								}

							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Every exception from the login sequence, including server and database errors,
				// ends in the same connection prompt.
				UserDialogs.Instance.HideLoading();

				if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
					Device.OpenUri(new Uri("https://www.google.com/"));

				Crashes.TrackError(ex);
				status = 0;
			}
		}

		/// <summary>
		/// Refreshes addresses, payment gateways, equivalences, URL parameters, service URLs and
		/// custom fields, in that order. Errors are logged and swallowed so login continues, and
		/// any sections written before the failure stay written.
		/// </summary>
		async Task GetIntegrationConfig()
		{
			try
			{
			#region Integration config
			List<intParameterUrlWebService> valueParameter;
			var addresses = await new SyncServerModel().GetAddress(userConnected, userConnected.contactId);
			if (addresses != null)
				foreach (var a in addresses)
					db.UpdateContactAddress(a);
			var apiKey = await new SyncServerModel().GetPaymentGateway(userConnected);
			if (apiKey != null)
				foreach (var a in apiKey)
				{
					db.UpdatePaymentGateway(a);
				}

			var equivalences = await RestClient.GetListado<intEquivalencia>("Suppliapi/intUrlWebServices/GetEquivalencia?username=" + System.Net.WebUtility.UrlEncode(userConnected.userName) + "&pass=" + System.Net.WebUtility.UrlEncode(userConnected.password) + "&tenantId=" + userConnected.tenantId.ToString(), userConnected.userName, userConnected.password);
			if (equivalences != null)
				foreach (var a in equivalences)
					db.UpdateEquivalencia(a);

			// The parameters are fetched before the URLs because each URL is assembled from them
			// below. A null result is treated as an empty list.
			valueParameter = await RestClient.GetListado<intParameterUrlWebService>("Suppliapi/intUrlWebServices/GetParameterUrl?tenantId=" + userConnected.tenantId.ToString(), userConnected.userName, userConnected.password);
			if (valueParameter != null)
				foreach (var a in valueParameter)
				{
					db.UpdateUrlParameter(a);
				}
			var urlParameter = await RestClient.GetListado<intUrlWebServices>("Suppliapi/intUrlWebServices/GetUrl?username=" + System.Net.WebUtility.UrlEncode(userConnected.userName) + "&pass=" + System.Net.WebUtility.UrlEncode(userConnected.password) + "&tenantId=" + userConnected.tenantId.ToString(), userConnected.userName, userConnected.password);
			if (urlParameter != null)
				foreach (var a in urlParameter)
				{
					// The URL starts as base plus controller plus "?", and each parameter adds
					// key=value, prefixed with "&" after the first one. For example, "B/" and "C"
					// with k1=v1 and k2="a b" give "B/C?k1=v1&k2=a+b". With no parameters the URL
					// ends in "?".
					a.urlComplete = a.urlBase + a.urlController + "?";
					// A parameter applies only when both the service id and the tenant match.
					var parameter = (valueParameter ?? new List<intParameterUrlWebService>()).Where(x => x.intUrlWebServicesId == a.intUrlWebServicesId && x.tenantId == a.tenantId);
					foreach (var b in parameter)
					{
						a.urlComplete += (a.urlComplete.EndsWith("?") ? "" : "&") + b.parameterKey + "=" + System.Net.WebUtility.UrlEncode(b.parameterValue);
					}
					db.UpdateUrlWebServices(a);
				}

			// Custom fields are written with Insert, not an update, on every login.
			var listCustomField = await RestClient.GetListado<Modelo.CustomField>("Suppliapi/CustomField/GetCustomField?tenantId=" + userConnected.tenantId.ToString(), userConnected.userName, userConnected.password);
			if (listCustomField != null)
				foreach (var a in listCustomField)
					db.Insert(a);

			#endregion
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
		}

		/// <summary>
		/// Fetches rates and currency definitions, writes both, then saves as current the currency
		/// named by the tenant's ADC06 configuration row. That row comes from the ResultConfig
		/// entries that Login writes before calling this method.
		/// </summary>
		async void GetConfigCurrency()
		{
			try
			{
			var currencyRates = await RestClient.GetListado<vw_currencyRates>("Suppliapi/Currency/GetCurrency?tenantId=" + userConnected.tenantId.ToString(), userConnected.userName, userConnected.password);
			var currencyGen = await RestClient.GetListado<genCurrency>("Suppliapi/Currency/GetGenCurrency?tenantId=" + userConnected.tenantId.ToString(), userConnected.userName, userConnected.password);

			if (currencyRates != null)
				foreach (var a in currencyRates)
				{
					db.UpdateCurrency(a);
				}

			if (currencyGen != null)
				foreach (var a in currencyGen)
				{
					db.UpdateGenCurrency(a);
				}

			vw_Config config = db.Get<vw_Config>(a => a.code.Equals("ADC06") && a.tenantId == userConnected.tenantId);
			if (config != null)
				new Settings().SaveCurrencyCurrent(config.parameter, "code");
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
		}

		/// <summary>
		/// The loading dialog is shown before the connectivity check and hidden on both branches,
		/// so it does not stay on screen when the registration page opens.
		/// </summary>
		async Task RegisterUser()
		{
			try
			{
				if (status == 0)
				{
					status = 1;
					UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Gradient);
					conex = await cn.CheckConnect();
					if (!conex)
					{
						if (await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_CONEXION, OpenBrowser, stringCancel))
							Device.OpenUri(new Uri("https://www.google.com/"));
						UserDialogs.Instance.HideLoading();
						status = 0;
					}
					else
					{
						UserDialogs.Instance.HideLoading();
						await CoreMethods.PushPageModel<Security.CreationFormPageModel>();
						status = 0;
					}
				}
			}
			catch (Exception ex)
			{
				UserDialogs.Instance.HideLoading();
				Crashes.TrackError(ex);
				MessageBox alert = new MessageBox("belneren_basic_icons_attention", NoIngresarAlRegistro, "belneren_basic_icons_line_arrow_right");
				await alert.Show();
				status = 0;
			}
		}
		/// <summary>
		/// status is reset after the try/catch, so a failed navigation does not lock the page.
		/// </summary>
		async Task RecoveryAccount()
		{
			if (status == 0)
			{
				status = 1;
				try
				{
					await CoreMethods.PushPageModel<Security.RecoveryAccountPageModel>();
				}
				catch (Exception ex)
				{
					Crashes.TrackError(ex);
				}
				status = 0;
			}
		}
		#endregion
		/// <summary>
		///  variables to store a user infornmation
		/// </summary>
		const string UsernameKey = "Username";
		/// <summary>
		/// Setting keys and their defaults. Remember-me is stored as a string, and reads return
		/// "false" until it is set.
		/// </summary>
		static readonly string UsernameDefault = string.Empty;

		const string PasswordKey = "Password";
		static readonly string PasswordDefault = string.Empty;

		const string RememberMe = "RememberMe";
		static readonly string RememberMeDefault = "false";

		/// <summary>
		/// Clear with no arguments empties the whole default settings store, not just the three
		/// keys below.
		/// </summary>
		public static void ClearEverything()
		{
			AppSettings.Clear();
		}

		static ISettings AppSettings
		{
			get { return CrossSettings.Current; }
		}

		public static string Username
		{
			get { return AppSettings.GetValueOrDefault(UsernameKey, UsernameDefault); }
			set { AppSettings.AddOrUpdateValue(UsernameKey, value); }
		}

		public static string Password
		{
			get { return AppSettings.GetValueOrDefault(PasswordKey, PasswordDefault); }
			set { AppSettings.AddOrUpdateValue(PasswordKey, value); }
		}

		public static string GetRememberMe
		{
			get { return AppSettings.GetValueOrDefault(RememberMe, RememberMeDefault); }
			set { AppSettings.AddOrUpdateValue(RememberMe, value); }
		}
	}

}
