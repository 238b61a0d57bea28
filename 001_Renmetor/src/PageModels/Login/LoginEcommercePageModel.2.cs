using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CarouselView.FormsPlugin.Abstractions;
using Newtonsoft.Json;
using Renmetor.Configurations;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.PageModels.RecoveryPassword;
using Renmetor.PageModels.ShopCar;
using Renmetor.Pages.ContactRegister;
using Renmetor.Pages.Principal.Home;
using Renmetor.Resx;
using Renmetor.Services;
using Renmetor.Services.SQLite;
using Xamarin.Auth;
using Xamarin.Forms;
namespace Renmetor.PageModels.Login {
    public partial class LoginEcommercePageModel : BasePageModel {
        public string FillTitle() {
            var r = db.Get<vw_Config>(a => a.code.Equals("SM109"));
            if (r == null) {
                return "Calrenor";
            } else {
                return r.parameter;
            }
        }

        public bool IsSocialConfig {
            get {
                return erc;
            }
            set {
                if (erc == value) {
                    return;
                }
                erc = value;
                RaisePropertyChanged("IsSocialConfig");
            }
        }

        public bool IsGuestConfig {
            get {
                return erd;
            }
            set {
                if (erd == value) {
                    return;
                }
                erd = value;
                RaisePropertyChanged("IsGuestConfig");
            }
        }

        public bool IsActiveCreateUser {
            get {
                return ere;
            }
            set {
                if (ere == value) {
                    return;
                }
                ere = value;
                RaisePropertyChanged("IsActiveCreateUser");
            }
        }

        public bool IsActiveChangePassword {
            get {
                return erf;
            }
            set {
                if (erf == value) {
                    return;
                }
                erf = value;
                RaisePropertyChanged("IsActiveChangePassword");
            }
        }

        public string usuario {
            get {
                return erg;
            }
            set {
                if (string.Equals(erg, value, StringComparison.Ordinal)) {
                    return;
                }
                erg = value;
                RaisePropertyChanged("usuario");
            }
        }

        public string clave {
            get {
                return erh;
            }
            set {
                if (string.Equals(erh, value, StringComparison.Ordinal)) {
                    return;
                }
                erh = value;
                RaisePropertyChanged("clave");
            }
        }

        public string _providerName {
            get {
                return eri;
            }
            set {
                if (string.Equals(eri, value, StringComparison.Ordinal)) {
                    return;
                }
                eri = value;
                RaisePropertyChanged("_providerName");
            }
        }

        public bool isPass {
            get {
                return erj;
            }
            set {
                if (erj == value) {
                    return;
                }
                erj = value;
                RaisePropertyChanged("isPass");
            }
        }

        public string iconPass {
            get {
                return erk;
            }
            set {
                if (string.Equals(erk, value, StringComparison.Ordinal)) {
                    return;
                }
                erk = value;
                RaisePropertyChanged("iconPass");
            }
        }

        /// <summary>
        /// Sincronizacion inteligente de los datos
        /// </summary>
        async void GetIntegrationConfig() {
            try {
                var synServer = new SyncServerModel();

                var listAddress = await synServer.GetAddress(userConnected, userConnected.contactId);
                if (listAddress != null) {
                    foreach (var item in listAddress) {
                        db.UpdateContactAddress(item);
                    }
                }

                var resultPaymentGateway = await synServer.GetPaymentGateway(userConnected);
                if (resultPaymentGateway != null) {
                    foreach (var item in resultPaymentGateway) {
                        db.UpdatePaymentGateway(item);
                    }
                }

                var resultEquivalencias = await RestClient.GetListado<intEquivalencia>("Suppliapi/intUrlWebServices/GetEquivalencia?username=" + userConnected.userName + "&pass=" + userConnected.password + "&tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password); ;
                if (resultEquivalencias != null) {
                    foreach (var item in resultEquivalencias) {
                        db.UpdateEquivalencia(item);
                    }
                }

                var resultUrlParameter = await RestClient.GetListado<intParameterUrlWebService>("Suppliapi/intUrlWebServices/GetParameterUrl?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                if (resultUrlParameter != null) {
                    foreach (var item in resultUrlParameter) {
                        db.UpdateUrlParameter(item);
                    }
                }

                var resultUrl = await RestClient.GetListado<intUrlWebServices>("Suppliapi/intUrlWebServices/GetUrl?username=" + userConnected.userName + "&pass=" + userConnected.password + "&tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                if (resultUrl != null) {
                    foreach (var u in resultUrl) {
                        u.urlComplete = u.urlBase + u.urlController + "?";
                        foreach (var item in resultUrlParameter.Where(a => a.intUrlWebServicesId == u.intUrlWebServicesId && a.tenantId == u.tenantId)) {
                            u.urlComplete += item.parameterKey + "=" + WebUtility.UrlEncode(item.parameterValue);
                        }
                        db.UpdateUrlWebServices(u);
                    }

                }

                var resultCustomField = await RestClient.GetListado<CustomField>("Suppliapi/CustomField/GetCustomField?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                if (resultCustomField != null) {
                    foreach (var item in resultCustomField) {
                        db.Insert(item);
                    }
                }

            } catch (Exception ex) {
            }
        }

        async void GetConfigCurrency() {
            try {
                var result = await RestClient.GetListado<vw_currencyRates>("Suppliapi/Currency/GetCurrency?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                if (result != null) {
                    var result2 = await RestClient.GetListado<genCurrency>("Suppliapi/Currency/GetGenCurrency?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                    foreach (var item in result) {
                        db.UpdateCurrency(item);
                    }
                    foreach (var item in result2) {
                        db.UpdateGenCurrency(item);
                    }
                    var resultCurrency = db.Get<vw_Config>(a => a.code.Equals("ADC06") && a.tenantId == userConnected.tenantId);
                    if (resultCurrency != null) {
                        Settings _Settings = new Settings();
                        _Settings.SaveCurrencyCurrent(resultCurrency.parameter, "code");
                    }
                }
            } catch (Exception ex) {
            }
        }

        private async Task < bool > CreateUserFacebook() {

            try {
                if (_isUserValid) {
                    var user = await RestClient.GetObject<clienteModel>("Suppliapi/clientes/coreGetClientePersona?Value=" + _idFacebook + "&comprobanteId=0" + "&tenantId=" + Constants.tenantData, Constants.falconUser, Constants.falconPassword);


                    if (user == null) {
                        user = _clienteModel;
                        user.customerType = 0;
                        var resp = await RestClient.PutObject(user.MakeServicePut(), Constants.falconUser, Constants.falconPassword);

                        if (resp.Contains(Strings.validateEmailExist)) {
                            return true;
                        } else {
                            var userF = await RestClient.GetObject<clienteModel>("Suppliapi/clientes/coreGetClientePersona?Value=" + user.email + "&comprobanteId=0", Constants.falconUser, Constants.falconPassword);
                            if (userF != null) {
                            user.contactId = userF.contactId;
                            await RestClient.PutObject(user.MakeServicePostFacebook().Replace("POST", "PUT"), Constants.falconUser, Constants.falconPassword);
                            _clienteModel = user;
                            }
                            _idFacebook = GetIdFacebook();
                            var vw_EcommerceUser = await RestClient.GetObject<userLogin>("Suppliapi/EcommerceUsers/tenantGetEcommerceByValue?Value=" + _idFacebook + "&TenantId=" + Constants.tenantData, Constants.falconUser, Constants.falconPassword);
                            if (vw_EcommerceUser != null) {
                                db.Delete<vw_EcommerceUsers>(vw_EcommerceUser.contactId);
                            }


                            var respLink = await RestClient.PutObject(user.MakeServiceLinkFacebook(), Constants.falconUser, Constants.falconPassword);
                            if (respLink.Contains("\"saveOk\":true")) {

                                userLogin userEF = await RestClient.GetObject<userLogin>("Suppliapi/EcommerceUsers/tenantGetEcommerceByValue?Value=" + _idFacebook + "&TenantId=" + Constants.tenantData, Constants.falconUser, Constants.falconPassword);
                                if (userEF != null) {
                                    userEF.nameStores = user.storesName;
                                    userEF.userStoreId = user.userStoreId;
                                    userEF.tenantId = Constants.tenantData;
                                    var userEFG = db.Get<vw_EcommerceUsers>(a => a.tenantId == userEF.tenantId && a.contactId == userEF.contactId);
                                    if (userEFG == null) {
                                        userEF.providerName = "Facebook";
                                        db.Insert(userEF);
                                        vw_EcommerceUsers vw_EcommerceUsers = new vw_EcommerceUsers();
                                        vw_EcommerceUsers.id = -1;
                                        vw_EcommerceUsers.key = _idFacebook;
                                        vw_EcommerceUsers.tenantId= userEF.tenantId;
                                        vw_EcommerceUsers.contactId = userEF.contactId;
                                        vw_EcommerceUsers.contactName = userEF.contactName;
                                        vw_EcommerceUsers.ecommerceUserMethodId =Convert.ToInt32( Resx.Resources.Counsel_25);
                                        var email = user.emails.FirstOrDefault(a=>a.emailTypeId == 6);
                                        if (email != null ) {
                                            vw_EcommerceUsers.email = email.email;
                                        } else {
                                            email = user.emails.FirstOrDefault();
                                            if (email != null) {
                                                vw_EcommerceUsers.email = email.email;
                                            } else {
                                                vw_EcommerceUsers.email = _email;
                                            }
                                        }
                                        vw_EcommerceUsers.userName =_emailFacebook;
                                        vw_EcommerceUsers.passwordAccess = key;
                                        vw_EcommerceUsers.phone = user.phones.FirstOrDefault() != null ? user.phones.FirstOrDefault().phoneNumber : "";
                                        vw_EcommerceUsers.useractive = true;
                                        vw_EcommerceUsers.sex = user.people != null ? user.people.sex : "";
                                        vw_EcommerceUsers.birthDate = user.people != null ? user.people.birthDate : "";
                                        vw_EcommerceUsers.profile = user.profile;
                                        vw_EcommerceUsers.providerName = "Facebook";
                                        vw_EcommerceUsers.typeReport = 1;
                                        vw_EcommerceUsers.nameStores = user.storesName;
                                        vw_EcommerceUsers.userStoreId = user.userStoreId;
                                        db.Insert(vw_EcommerceUsers);

                                        var users = await RestClient.GetListado<userLogin>("Suppliapi/EcommerceUsers/getUserOtrosByTenant?tenantId=" + Constants.tenantData, Constants.falconUser, Constants.falconPassword);
                                        if (users != null) {
                                            foreach (var item in users) {
                                                db.Insert(item);
                                                vw_EcommerceUsers vw_EcommerceUsersU = new vw_EcommerceUsers();
                                                vw_EcommerceUsersU.id = -1;
                                                vw_EcommerceUsersU.key = item.userName;
                                                vw_EcommerceUsersU.tenantId = item.tenantId;
                                                vw_EcommerceUsersU.contactId = item.contactId;
                                                vw_EcommerceUsersU.contactName = item.contactName;
                                                vw_EcommerceUsersU.ecommerceUserMethodId = item.ecommerceUserMethodId;

                                                vw_EcommerceUsersU.email = item.email;
                                                vw_EcommerceUsersU.userName = item.userName;
                                                vw_EcommerceUsersU.passwordAccess = item.password;
                                                vw_EcommerceUsersU.phone = item.phone;
                                                vw_EcommerceUsersU.useractive = item.useractive;
                                                vw_EcommerceUsersU.sex = item.sex;
                                                vw_EcommerceUsersU.birthDate = item.birthDate;
                                                vw_EcommerceUsersU.profile = item.profile;
                                                vw_EcommerceUsersU.providerName = item.providerName;
                                                vw_EcommerceUsersU.typeReport = item.typeReport;

                                                vw_EcommerceUsersU.isNew = item.isNew;
                                                vw_EcommerceUsersU.isNewTour = item.isNewTour;
                                                vw_EcommerceUsersU.isNewPreOrden = item.isNewPreOrden;
                                                vw_EcommerceUsersU.isNewTourPreOrden = item.isNewTourPreOrden;

                                                vw_EcommerceUsersU.quantityGirls = item.quantityGirls;
                                                vw_EcommerceUsersU.quantityBoys = item.quantityBoys;

                                                vw_EcommerceUsersU.typeDocument = item.typeDocument;
                                                vw_EcommerceUsersU.documentNumber = item.documentNumber;

                                                vw_EcommerceUsersU.rewardPoint = item.rewardPoint;
                                                vw_EcommerceUsersU.rewardPointPending = item.rewardPointPending;

                                                db.Insert(vw_EcommerceUsersU);
                                            }
                                        }
                                        return true;
                                    } else {
                                        return true;
                                    }
                                } else {
                                    return true;
                                }
                            } else {
                                return true;
                            }
                        }
                    } else {
                        var vw_EcommerceUser = await RestClient.GetObject<userLogin>("Suppliapi/EcommerceUsers/tenantGetEcommerceByValue?Value=" + _idFacebook + "&TenantId=" + Constants.tenantData, Constants.falconUser, Constants.falconPassword);
                        if (vw_EcommerceUser != null) {
                            db.Delete<vw_EcommerceUsers>(vw_EcommerceUser.contactId);
                        }
                        var respLink = await RestClient.PutObject(user.MakeServiceLinkFacebook(), Constants.falconUser, Constants.falconPassword);
                        if (respLink.Contains("\"saveOk\":true")) {

                            userLogin userEF = await RestClient.GetObject<userLogin>("Suppliapi/EcommerceUsers/tenantGetEcommerceByValue?Value=" + _idFacebook + "&TenantId=" + Constants.tenantData, Constants.falconUser, Constants.falconPassword);
                            if (userEF != null) {
                                userEF.nameStores = user.storesName;
                                userEF.userStoreId = user.userStoreId;
                                userEF.tenantId = Constants.tenantData;
                                var userEFG = db.Get<vw_EcommerceUsers>(a => a.tenantId == userEF.tenantId && a.contactId == userEF.contactId);
                                if (userEFG == null) {
                                    userEF.providerName = "Facebook";
                                    db.Insert(userEF);
                                    vw_EcommerceUsers vw_EcommerceUsers = new vw_EcommerceUsers();
                                    vw_EcommerceUsers.id = -1;
                                    vw_EcommerceUsers.key = _idFacebook;
                                    vw_EcommerceUsers.tenantId = userEF.tenantId;
                                    vw_EcommerceUsers.contactId = userEF.contactId;
                                    vw_EcommerceUsers.contactName = userEF.contactName;
                                    vw_EcommerceUsers.ecommerceUserMethodId = Convert.ToInt32(Resx.Resources.Counsel_25);
                                    var email = user.emails.FirstOrDefault(a => a.emailTypeId == 6);
                                    if (email != null) {
                                        vw_EcommerceUsers.email = email.email;
                                    } else {
                                        email = user.emails.FirstOrDefault();
                                        if (email != null) {
                                            vw_EcommerceUsers.email = email.email;
                                        } else {
                                            vw_EcommerceUsers.email = _email;
                                        }
                                    }
                                    vw_EcommerceUsers.userName =_emailFacebook;
                                    vw_EcommerceUsers.passwordAccess = key;
                                    vw_EcommerceUsers.phone = user.phones.FirstOrDefault() != null ? user.phones.FirstOrDefault().phoneNumber : "";
                                    vw_EcommerceUsers.useractive = true;
                                    vw_EcommerceUsers.sex = user.people != null ? user.people.sex : "";
                                    vw_EcommerceUsers.birthDate = user.people != null ? user.people.birthDate : "";
                                    vw_EcommerceUsers.profile = user.profile;
                                    vw_EcommerceUsers.providerName = "Facebook";
                                    vw_EcommerceUsers.typeReport = 1;
                                    vw_EcommerceUsers.nameStores = user.storesName;
                                    vw_EcommerceUsers.userStoreId = user.userStoreId;
                                    db.Insert(vw_EcommerceUsers);
                                    var users = await RestClient.GetListado<userLogin>("Suppliapi/EcommerceUsers/getUserOtrosByTenant?tenantId=" + Constants.tenantData, Constants.falconUser, Constants.falconPassword);
                                    if (users != null) {
                                        foreach (var item in users) {
                                            db.Insert(item);
                                            vw_EcommerceUsers vw_EcommerceUsersU = new vw_EcommerceUsers();
                                            vw_EcommerceUsersU.id = -1;
                                            vw_EcommerceUsersU.key = item.userName;
                                            vw_EcommerceUsersU.tenantId = item.tenantId;
                                            vw_EcommerceUsersU.contactId = item.contactId;
                                            vw_EcommerceUsersU.contactName = item.contactName;
                                            vw_EcommerceUsersU.ecommerceUserMethodId = item.ecommerceUserMethodId;

                                            vw_EcommerceUsersU.email = item.email;
                                            vw_EcommerceUsersU.userName = item.userName;
                                            vw_EcommerceUsersU.passwordAccess = item.password;
                                            vw_EcommerceUsersU.phone = item.phone;
                                            vw_EcommerceUsersU.useractive = item.useractive;
                                            vw_EcommerceUsersU.sex = item.sex;
                                            vw_EcommerceUsersU.birthDate = item.birthDate;
                                            vw_EcommerceUsersU.profile = item.profile;
                                            vw_EcommerceUsersU.providerName = item.providerName;
                                            vw_EcommerceUsersU.typeReport = item.typeReport;

                                            vw_EcommerceUsersU.isNew = item.isNew;
                                            vw_EcommerceUsersU.isNewTour = item.isNewTour;
                                            vw_EcommerceUsersU.isNewPreOrden = item.isNewPreOrden;
                                            vw_EcommerceUsersU.isNewTourPreOrden = item.isNewTourPreOrden;

                                            vw_EcommerceUsersU.quantityGirls = item.quantityGirls;
                                            vw_EcommerceUsersU.quantityBoys = item.quantityBoys;

                                            vw_EcommerceUsersU.typeDocument = item.typeDocument;
                                            vw_EcommerceUsersU.documentNumber = item.documentNumber;

                                            vw_EcommerceUsersU.rewardPoint = item.rewardPoint;
                                            vw_EcommerceUsersU.rewardPointPending = item.rewardPointPending;

                                            db.Insert(vw_EcommerceUsersU);
                                        }
                                        return true;
                                    } else {
                                        return true;
                                    }
                                } else {
                                    return true;
                                }
                            } else {
                                return true;
                            }
                        } else {
                            return true;
                        }
                    }
                } 
            }catch (Exception ex) {
                Debug.WriteLine("Error UserCreate: " + ex.ToString());
                return false;
            }
            return false;
        }

        async void LoginSocial(InfoSocial infoSocial, bool isLink) {
            try {
                if (infoSocial == null) {
                    clave = "";
                    return;
                }

                UserDialogs.Instance.ShowLoading(Resources.Searching);

                bool registroExitoso = false;

                if (isLink) {
                    usuario = infoSocial.email;
                    _idFacebook = infoSocial.userName;
                    _emailFacebook = infoSocial.email;
                    _provider = 3;
                    registroExitoso = await CreateUserFacebook();
                    db.UpdateUser(userConnected);
                } else {
                    usuario = infoSocial.email;
                    var filter = usuario.ConvertEmoji();
                    _idFacebook = infoSocial.userName;
                    _provider = 3;
                    key = usuario;
                    userConnected = await dataService.GetLoginEcomerceUser(usuario, usuario, Constants.tenantData, 3);
                    if (userConnected == null) {
                        registroExitoso = await CreateUserFacebook();
                        if (registroExitoso) {
                            db.UpdateUser(userConnected);
                        } else {
                            db.Delete<userLogin>(usuario);
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.ShowError(Resources._siNoConnection);
                            return;
                        }
                    } else {
                        if (_clienteModel != null) {
                            userConnected.phone = _clienteModel.phones.FirstOrDefault()?.phoneNumber;
                            userConnected.birthDate = _clienteModel.people?.birthDate;
                            GenLanguages language = _clienteModel.catalogs.FirstOrDefault(a => a.genCatalogSubId == 15);
                            if (language != null) {
                                userConnected.sex = language.value;
                            }
                        } else {
                            Debug.WriteLine("Datos erroneos Usuario !! ");
                        }
                        db.UpdateUser(userConnected);
                    }
                }

                if (userConnected != null) {
                    if (userConnected.useractive) {
                        if (userConnected.tenantId == Constants.tenantData) {
                            Settings _Settings = new Settings();
                            key = clave;
                            userConnected.password = _emailUnprotected + key;
                            _Settings.SaveUserLogged(userConnected, key, _email, _provider, userConnected.contactId, userConnected.tenantId);
                            var resultCurrency = db.Get<vw_Config>(a => a.code.Equals("ADC06") && a.tenantId == userConnected.tenantId);
                            if (resultCurrency != null) {
                                Settings _SettingsC = new Settings();
                                _SettingsC.SaveCurrencyCurrent(resultCurrency.parameter, "code");
                            }
                            GetIntegrationConfig();
                            GetConfigCurrency();
                            await userTask();
                            Xamarin.Forms.Application.Current.Properties["Password"] = _emailUnprotected + key;
                            var configMobile = await RestClient.GetObject<ConfigMobile>("Suppliapi/ConfigMobile/GetConfigMobile?tenantId=" + Constants.tenantData + "&platform=" + Device.RuntimePlatform + "&appVersion=" + DependencyService.Get<IDependencyAppInfo>().GetVersionName() + "&contactId=" + _clienteModel.contactId, userConnected.userName, userConnected.password);
                            if (configMobile != null) {
                                if (configMobile.AllowUseCode) {
                                    if (!configMobile.HasCode) {
                                        await this.OpenModalAsync < LogUsers > (new
                                            {
                                                infoSocial = infoSocial,
                                                isLink = isLink,
                                                configMobileCR = configMobile
                                            });
                                    } else {
                                        CoreMethods.PushPageModel<HomeEcommerce2PageModel>(new HomeEcommerce2PageModel
                                        {
                                            view = true
                                        }, true);
                                    }
                                } else {
                                    CoreMethods.PushPageModel<HomeEcommerce2PageModel>(new HomeEcommerce2PageModel
                                    {
                                        view = true
                                    }, true);
                                }
                            } else {
                                CoreMethods.PushPageModel<HomeEcommerce2PageModel>(new HomeEcommerce2PageModel
                                {
                                    view = true
                                }, true);
                            }
                        } else {
                            bool success = await DisplayAlert(Resources.Settings.System, Resources.UserHasLoggedIn, Resources.Yes, Resources.Cancel);
                            if (success == true) {
                                await dataService.CloseSession(userConnected.contactId, userConnected.tenantId);
                                userConnected.password = _emailUnprotected + key;
                                Xamarin.Forms.Application.Current.Properties["Password"] = _emailUnprotected + key;
                                userConnected = await dataService.GetLoginEcomerceUser(usuario, usuario, Constants.tenantData, 3);
                                Settings _Settings = new Settings();
                                key = clave;
                                userConnected.password = _emailUnprotected + key;
                                Xamarin.Forms.Application.Current.Properties["Password"] = _emailUnprotected + key;
                                _Settings.SaveUserLogged(userConnected, key, _email, _provider, userConnected.contactId, userConnected.tenantId);
                                var resultCurrency = db.Get<vw_Config>(a => a.code.Equals("ADC06") && a.tenantId == userConnected.tenantId);
                                if (resultCurrency != null) {
                                    Settings _SettingsC = new Settings();
                                    _SettingsC.SaveCurrencyCurrent(resultCurrency.parameter, "code");
                                }
                                GetIntegrationConfig();
                                GetConfigCurrency();
                                await userTask();
                                var configMobile = await RestClient.GetObject<ConfigMobile>("Suppliapi/ConfigMobile/GetConfigMobile?tenantId=" + Constants.tenantData + "&platform=" + Device.RuntimePlatform + "&appVersion=" + DependencyService.Get<IDependencyAppInfo>().GetVersionName() + "&contactId=" + _clienteModel.contactId, userConnected.userName, userConnected.password);
                                if (configMobile != null) {
                                    if (configMobile.AllowUseCode) {
                                        if (!configMobile.HasCode) {
                                            await this.OpenModalAsync < LogUsers > (new
                                                {
                                                    infoSocial = infoSocial,
                                                    isLink = isLink,
                                                    configMobileCR = configMobile
                                                });
                                        } else {
                                            CoreMethods.PushPageModel<HomeEcommerce2PageModel>(new HomeEcommerce2PageModel
                                            {
                                                view = true
                                            }, true);
                                        }
                                    } else {
                                        CoreMethods.PushPageModel<HomeEcommerce2PageModel>(new HomeEcommerce2PageModel
                                        {
                                            view = true
                                        }, true);
                                    }
                                } else {
                                    CoreMethods.PushPageModel<HomeEcommerce2PageModel>(new HomeEcommerce2PageModel
                                    {
                                        view = true
                                    }, true);
                                }
                            }
                        }
                        UserDialogs.Instance.HideLoading();
                    } else {
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.ShowError(Resources.SavedUserInactiveSuccessfully);
                    }
                } else {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.ShowError(Resources.UserNotAuthorized);
                }
            } catch (Exception e) {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.ShowError(e.Message);
                UserDialogs.Instance.ShowError(Resources.SorryTryLaterErrorStartingSession);
                Debug.WriteLine("Error >> login >> " + e.Message);
            }
        }
    }

}
