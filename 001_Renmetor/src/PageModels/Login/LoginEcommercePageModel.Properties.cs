/*
 * Holds the login page model's bindable state and the data pulls that fill the local store for the
 * signed-in account. Each property setter returns early when the value is unchanged, so bound
 * views are notified only on real changes. FillTitle and the currency step read config rows from
 * the local database `db`. GetIntegrationConfig and GetConfigCurrency both rely on `userConnected`
 * already carrying tenantId, userName and password, which every request sends. In
 * GetIntegrationConfig, URL parameters are stored before the URL list that is built from them.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CarouselView.FormsPlugin.Abstractions;
using Newtonsoft.Json;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Services;
using Xamarin.Auth;
using Xamarin.Forms;
namespace Renmetor.PageModels.Login {
    public partial class LoginEcommercePageModel : BasePageModel {
        /// <summary>
        /// Each field backs exactly one property below, in declaration order: erc to IsSocialConfig
        /// through erk to iconPass.
        /// </summary>
        bool erc, erd, ere, erf, erj;
        string erg, erh, eri, erk;
        /// <summary>
        /// Returns the parameter of the config row whose code matches, with no tenant filter, and
        /// falls back to a fixed title when `db.Get` yields null.
        /// </summary>
        public string FillTitle() {
            var r = db.Get<vw_Config>(a => a.code.Equals("SM109"));
            if (r == null) {
                return "Calrenor";
            } else {
                return r.parameter;
            }
        }

        /// <summary>
        /// The equality check suppresses RaisePropertyChanged when a binding writes back the same
        /// value, so no redundant refresh reaches the view.
        /// </summary>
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
                // Ordinal comparison treats a change in letter case as a real change, while null
                // to null counts as equal and raises nothing.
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

        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly,
        /// including the leading underscore, or bound controls will not refresh; renaming the
        /// property means renaming the literal too.
        /// </summary>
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

        /// <summary>
        /// Setting isPass does not touch iconPass; callers must set both if they need them to stay
        /// in step.
        /// </summary>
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
        async Task GetIntegrationConfig() {
            // All steps share one try, so a failure stops every later step while rows written by
            // earlier steps stay in the store.
            try {
                var synServer = new SyncServerModel();

                // Addresses are requested for the connected user's contactId, and each returned
                // item is written one by one.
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

                // userName and password are URL-encoded before going into the query, while
                // tenantId is appended unencoded.
                var resultEquivalencias = await RestClient.GetListado<intEquivalencia>("Suppliapi/intUrlWebServices/GetEquivalencia?username=" + WebUtility.UrlEncode(userConnected.userName) + "&pass=" + WebUtility.UrlEncode(userConnected.password) + "&tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password); ;
                if (resultEquivalencias != null) {
                    foreach (var item in resultEquivalencias) {
                        db.UpdateEquivalencia(item);
                    }
                }

                // This list must be fetched before the URL list, because the loop that builds each
                // complete URL filters it.
                var resultUrlParameter = await RestClient.GetListado<intParameterUrlWebService>("Suppliapi/intUrlWebServices/GetParameterUrl?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                if (resultUrlParameter != null) {
                    foreach (var item in resultUrlParameter) {
                        db.UpdateUrlParameter(item);
                    }
                }

                var resultUrl = await RestClient.GetListado<intUrlWebServices>("Suppliapi/intUrlWebServices/GetUrl?username=" + WebUtility.UrlEncode(userConnected.userName) + "&pass=" + WebUtility.UrlEncode(userConnected.password) + "&tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                if (resultUrl != null) {
                    foreach (var u in resultUrl) {
                        // Example: urlBase "b/" plus urlController "c" gives "b/c?"; parameters
                        // k1=v1 then k2=v2 yield "b/c?k1=v1&k2=v2", since the first one follows
                        // the "?" with no separator. With no matching parameters the URL ends in
                        // "?".
                        u.urlComplete = u.urlBase + u.urlController + "?";
                        // A parameter applies only when both its service id and its tenantId match
                        // the URL row, and only its value is encoded.
                        foreach (var item in resultUrlParameter.Where(a => a.intUrlWebServicesId == u.intUrlWebServicesId && a.tenantId == u.tenantId)) {
                            u.urlComplete += (u.urlComplete.EndsWith("?") ? "" : "&") + item.parameterKey + "=" + WebUtility.UrlEncode(item.parameterValue);
                        }
                        db.UpdateUrlWebServices(u);
                    }

                }

                // Custom fields go through db.Insert rather than an Update* method like the other
                // lists.
                var resultCustomField = await RestClient.GetListado<CustomField>("Suppliapi/CustomField/GetCustomField?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                if (resultCustomField != null) {
                    foreach (var item in resultCustomField) {
                        db.Insert(item);
                    }
                }

            } catch (Exception ex) {
            }
        }

        /// <summary>
        /// Being async void, callers cannot await this method, so the currency writes may finish
        /// after the caller moves on.
        /// </summary>
        async void GetConfigCurrency() {
            try {
                var result = await RestClient.GetListado<vw_currencyRates>("Suppliapi/Currency/GetCurrency?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                if (result != null) {
                    // Currency definitions are requested only when the rates call returned a list.
                    var result2 = await RestClient.GetListado<genCurrency>("Suppliapi/Currency/GetGenCurrency?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                    foreach (var item in result) {
                        db.UpdateCurrency(item);
                    }
                    foreach (var item in result2) {
                        db.UpdateGenCurrency(item);
                    }
                    // Unlike FillTitle, this config lookup also filters on the connected tenant.
                    var resultCurrency = db.Get<vw_Config>(a => a.code.Equals("ADC06") && a.tenantId == userConnected.tenantId);
                    if (resultCurrency != null) {
                        // The config row's parameter is saved as the current currency, passed
                        // together with the literal "code".
                        Settings _Settings = new Settings();
                        _Settings.SaveCurrencyCurrent(resultCurrency.parameter, "code");
                    }
                }
            } catch (Exception ex) {
            }
        }


    }

}
