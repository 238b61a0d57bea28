/*
 * Turns data from the server and local tables into the app's models during login, and downloads a
 * user's orders, tariffs and wishlist into the local database. Each download method calls
 * RestClient with the connected user's tenant id and credentials, bulk-inserts the non-null
 * results through a DataAcces block, reports any exception to App Center Crashes and returns
 * false. CreateTokenAuthenticate keeps a successful login token in secure storage, and
 * CreateTokenDevice registers the device under the App Center install id. ModelPostJalsaTro and
 * StringPaymentType turn a finished order into the invoice payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using ModernHttpClient;
using System.Threading.Tasks;
using Renmetor.Services;
using Xamarin.Forms;
using Renmetor.ModelView;
using Plugin.SecureStorage;
using System.IO;
using ZXing.Net.Mobile.Forms;
using Renmetor.Datos;
using Renmetor.ModelView.Integrations;

namespace Renmetor.Helpers
{
    public partial class FillObject
    {
        /// <summary>
        /// Reads push-notification enablement from the downloaded configuration rows.
        /// </summary>
        public bool FillEnablePushNotification(List<vw_Config> listConfig)
        {
            // Only the first row with code "SM144" is used, so a duplicate code is ignored.
            var isActive = listConfig.Where(a => a.code.Equals("SM144"))
                                     .FirstOrDefault();
            // A missing "SM144" row means push notifications are off.
            if (isActive == null)
            {
                return false;
            }
            // Only the exact parameter "1" enables them; "true", " 1" or any other value gives
            // false.
            return isActive.parameter == "1" ? true : false;
        }
        /// <summary>
        /// Accepts either an absolute URI or base64 image data and returns a Xamarin.Forms
        /// ImageSource for it.
        /// </summary>
        public ImageSource ConvertImage(string base64)
        {
            Uri uri;
            
            // An absolute URI is loaded from its address; any other string is treated as base64.
            if (Uri.TryCreate(base64, UriKind.Absolute, out uri))
            {
                return ImageSource.FromUri(uri);
            }
            else
            {
                // A string that is neither an absolute URI nor valid base64 makes
                // Convert.FromBase64String throw a FormatException here.
                var imageBytes = Convert.FromBase64String(base64);
                // The factory opens a new MemoryStream over the same bytes on each call, so the
                // image can be loaded again without decoding it twice.
                return ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
        } 

        /// <summary>
        /// Builds a local customer from an e-commerce user row; the id of the logged-in user goes
        /// into userLoginId.
        /// </summary>
        public clienteModel ModelEcommerceToClienteModel(vw_EcommerceUsers EcommerceUsers, UserLog userConnected)
        {
            clienteModel customer = new clienteModel();
            customer.userLoginId = userConnected.userLoginId;
            // The account rep and gender ids have no source in the row and are set to 0.
            customer.accountRepId = 0;
            customer.name = EcommerceUsers.name;
            customer.companyName = EcommerceUsers.accountCompanyName;
            customer.companyName2 = EcommerceUsers.companyName2;
            customer.addressLine = EcommerceUsers.addressLine;
            customer.addressLine2 = EcommerceUsers.addressLine2;
            customer.addressLine3 = EcommerceUsers.addressLine3;
            customer.creditLine = Convert.ToDecimal(EcommerceUsers.creditLine);
            // Available credit starts equal to the full credit line.
            customer.creditoDisponible = Convert.ToDecimal(EcommerceUsers.creditLine);
            customer.email = EcommerceUsers.email;
            customer.accountNumber = EcommerceUsers.accountNumber;
            customer.tenantId = EcommerceUsers.tenantId;
            customer.createdById = EcommerceUsers.createdById;
            customer.insertDateTime = EcommerceUsers.insertDateTime;
            customer.contactGenderId = 0;
            customer.active = Convert.ToBoolean(EcommerceUsers.active);
            customer.accountId = Convert.ToInt32(EcommerceUsers.accountId);
            // The last-order amount is filled from the account balance.
            customer.amountLastOrder = Convert.ToDecimal(EcommerceUsers.balance);
            customer.contactId = Convert.ToInt32(EcommerceUsers.primaryContactId);
            // Marked as synchronized because the data came from the server.
            customer.sincronizado = true;
            customer.accountCategoryId = EcommerceUsers.accountCategoryId;
            customer.montoMinimoEnOrden = EcommerceUsers.montoMinimoEnOrden;
            customer.lastName = EcommerceUsers.lastName;
            customer.external_accountId = EcommerceUsers.external_accountId;
            customer.number = EcommerceUsers.number;
            // A missing birthday is replaced by the current date and time.
            customer.datebirthday = EcommerceUsers.datebirthday.HasValue ? EcommerceUsers.datebirthday.Value : DateTime.Now;

            

            // A customer without an image gets the app's placeholder image.
            if (EcommerceUsers.image == null)
            {
                customer.image = variablesGlobal.notImage;
            }
            else
            {
                customer.image = EcommerceUsers.image;
            }
            
            return customer;
        }



        //Genera y guarda la llave en seguridad del dispositivo
        public async Task< bool> CreateTokenAuthenticate(string userName, string password)
        {
            // The login endpoint is scoped to the configured tenant.
            var account = await RestClient.GetAuthenticationToken("Suppliapi/Login/AuthenticateEcommerce?tenantId="+ Constants.tenantData.ToString(), userName, password);

            // The replies "0" and "1" count as failed logins, as does a null reply; any other
            // string is kept as the token.
            if (account != null && account != "0" && account != "1")
            {
                // Stored under the key "AthorizationToken", spelled as shown.
                CrossSecureStorage.Current.SetValue("AthorizationToken", account);

                return true;
            }
            return false;
        }
        //Genera la información para realizar el post de la orden
        public Post_Invoice ModelPostJalsaTro(OrderInfo orderInfo)
        {
            Post_Invoice postInvoice = new Post_Invoice();
            postInvoice.cedula = orderInfo.Header.id_customer;
            postInvoice.codigo_cliente = orderInfo.CustomerInfo.ExternalIdGuest;
            postInvoice.email = orderInfo.CustomerInfo.email;
            // Only the date is sent, in yyyy-MM-dd format, even though the field name suggests
            // date and time.
            postInvoice.fecha_hora = DateTime.Now.ToString("yyyy-MM-dd");
            postInvoice.nombre_cliente = orderInfo.Header.contactName;
            // Memo, payment type, payment reference and delivery address are put together in one
            // free-text notes field; the payment type is first turned into display text by
            // StringPaymentType.
            postInvoice.notas = "nota : "+orderInfo.Header.memo +", forma de pago : "+StringPaymentType(orderInfo.paymentType)+", Numero de referencia de pago : "+orderInfo.payment_reference_number +"Direccion :" + orderInfo.Header.addressLine; 
            postInvoice.orden_compra = orderInfo.Header.orderNumber;
            
            postInvoice.tipo_cedula = "F";
            // With no shipping amount the charge is 0.00.
            postInvoice.cargo_envio = orderInfo.Header.shippingAmount.HasValue ? Convert.ToDecimal(orderInfo.Header.shippingAmount) : 0.00m;
            postInvoice.detalles = new List<ListDetailInvoice>();
          


            // Header, CustomerInfo and ListDetail must all be non-null; otherwise a
            // NullReferenceException is thrown before the payload is returned.
            foreach (var det in orderInfo.ListDetail)
            {
                ListDetailInvoice newDet = new ListDetailInvoice();
                newDet.bonificacion = "N";
                newDet.cantidad = det.quantity;
                newDet.codigo_articulo = det.itemCode;
                newDet.cod_impuesto = det.TaxesCode;
                newDet.codigo_tarifa = det.TariffCode;
                newDet.envio_parcial = "N";
                // A missing discount is sent as an amount of 0; the percentage discount is always
                // 0.
                newDet.monto_descuento = det.discount.HasValue ?  det.discount.Value : 0;
                newDet.monto_iva = det.monto_iva;
                newDet.notas = det.memo;
                newDet.porcentaje_descuento = 0;
                newDet.porcentaje_iva =  det.AmountIva.HasValue ? det.AmountIva.Value :0;
                newDet.precio_iva = det.price;
                // The price is taken to include VAT; for example, price 113 with monto_iva 13
                // gives a net price of 100.
                newDet.precio_sin_iva = det.price - det.monto_iva;
                postInvoice.detalles.Add(newDet);
            }   
                        
            return postInvoice;
        }
        
        /// <summary>
        /// Turns an order payment code into Spanish display text for the invoice notes.
        /// </summary>
        private string StringPaymentType(string type)
        {
            switch (type)
            {
                case "CASH":
                    return "Efectivo";
                case "DATAFONO":
                    return "Datafono";
                case "SINPE":
                    return "Sinpe";
                case "CARD":
                    return "Tarjeta";
                // Unknown codes and null fall through to the empty string, so the notes then show
                // no payment type.
                default:
                    break;
            }
            return "";
        }



        //Solamente generarán las órdenes de le usuario que se encuentra seleccionado
        public async Task<bool> GetOrdersClient(clienteModel customer, UserLog userConnected)
        {
            try
            {
                // A null response makes the header check below throw, and the catch then returns
                // false.
                var orderAll = await RestClient.Get<ModelAllOrders>(Constants.GetAllOrdersClient + "?tenantId=" + userConnected.tenantId.ToString() + "&accountId=" + customer.accountId.ToString(), userConnected.userName, userConnected.password);
                using (var data = new DataAcces())
                {
                    // Headers and details are inserted on their own, so one can be stored while
                    // the other is missing.
                    if(orderAll.header != null)
                    {
                        data.InsertListNew(orderAll.header);
                    }    
                    
                    if(orderAll.detail != null)
                    {
                        data.InsertListNew(orderAll.detail);
                    }    

                    // Each login path downloads the user's orders here: the user's catalogue (FillList.CatalogDownload) too.
                    await new FillList().GetList(customer, userConnected, new ValidateList().IsShowElement(data, "SEM2"));
                }

                // True means the orders were stored and the follow-up list download finished
                // without an exception.
                return true;
            }
            catch (Exception ex)
            {
                // Errors are reported, not rethrown; callers learn of a failure only through the
                // false result.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return false;
            }
        }

        //Realiza la descarga inicial de todos los aranceles de la plataforma en la que actualmente se está utilizando la tienda
        public async Task<bool> DescargaAranceles(UserLog userConnected)
        {
            try
            {
                // Downloads every tariff for the user's tenant.
                List<Tariffs> tariff = await RestClient.GetListado<Tariffs>(Constants.GetTariffs + "?tenantId=" + userConnected.tenantId.ToString(), userConnected.userName, userConnected.password);
                
                // A null list is not treated as an error: nothing is inserted and true is
                // returned.
                if(tariff != null)
                {
                    List<vw_Tariffs> listModel = new List<vw_Tariffs>();
                    List<customPrices> customListPrices = new List<customPrices>();

                    foreach (var t in tariff)
                    {
                        vw_Tariffs model = new vw_Tariffs();
                        model.active = t.active;
                        model.area = t.area;
                        model.bounds = t.bounds;
                        model.City = t.City;
                        model.country = t.country;
                        model.createdById = t.createdById;
                        model.genCityId = t.genCityId;
                        model.genCountryId = t.genCountryId;
                        model.genRegionId = t.genRegionId;
                        model.genStateId = t.genStateId;
                        model.genTariffsId = t.genTariffsId;
                        model.genTariffTypeId = t.genTariffTypeId;
                        model.insertDateTime = t.insertDateTime;
                        model.modifyDateTime = t.modifyDateTime;
                        model.name = t.name;
                        model.priority = t.priority;
                        model.State = t.State;
                        model.TariffCharge = t.TariffCharge;
                        model.TariffName = t.TariffName;
                        model.tenantId = t.tenantId;
                        model.updatedById = t.updatedById;
                        model.zipCode = t.zipCode;

                        // The area label uses the most specific place name that is not empty:
                        // City, then State, then name, then country. For example, an empty City
                        // with State "Heredia" gives area "Heredia".
                        if (!string.IsNullOrEmpty(t.City))
                        {
                            model.area = t.City;
                        }
                        else if (!string.IsNullOrEmpty(t.State))
                        {
                            model.area = t.State;
                        }
                        else if(!string.IsNullOrEmpty(t.name))
                        {
                            model.area = t.name;
                        }
                        else
                        {
                            model.area = t.country;
                        }

                        listModel.Add(model);
                        // A null customPrices list throws an ArgumentNullException, which the
                        // catch below turns into false.
                        customListPrices.AddRange(t.customPrices);
                    }
                   // Both tables are written only after every tariff has been converted, so a
                   // failure in the loop stores none of them.
                   using(var data = new DataAcces())
                    {
                        data.InsertListNew(listModel);
                        data.InsertListNew(customListPrices);
                    }    
                }
                return true;
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                return false;
            }
        }

        //Realiza la descarga inicial de las whislist para poder manipular de manera local sin tener que conectarnos a la API
        public async Task<bool> DownloadWhislist(UserLog userConnected, int accountId)
        {
            try
            {
                // The wishlist is scoped to the given accountId, not to the connected user's own
                // id.
                var whislist = await RestClient.GetListado<WishList>(Constants.GetWishList + "?tenantId=" + userConnected.tenantId.ToString() + "&accountId=" + accountId.ToString(), userConnected.userName, userConnected.password);

                // A null response stores nothing but still reports success.
                if (whislist != null)
                {
                    using (var data = new DataAcces())
                    {
                        data.InsertListNew(whislist);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                return false;
            }
        }


        /// <summary>
        /// Registers this device with the server, tied to the user's login and the App Center
        /// install id, and keeps the returned record locally.
        /// </summary>
        public async Task CreateTokenDevice(vw_EcommerceUsers result, string number, bool demo)
        {
            try
            {
                // The App Center install id is sent as pushInstallId.
                var idGuid = await Microsoft.AppCenter.AppCenter.GetInstallIdAsync();

                AppDevice model = new AppDevice()
                {
                    active = true,
                    brand = "",
                    createdById = result.userLoginId,
                    deviceName = "",
                    imei = "",
                    insertDateTime = DateTime.Now,
                    model = Plugin.DeviceInfo.CrossDeviceInfo.Current.Model,
                    os = Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform.ToString(),
                    serialNumber = number,
                    tenantId = result.tenantId,
                    typeDevice = Plugin.DeviceInfo.CrossDeviceInfo.Current.Idiom.ToString(),
                    userLoginId = result.userLoginId,
                    pushInstallId = idGuid.ToString(),
                    isDemo = demo
                };

                // Posted with the e-commerce user's own credentials, not with a stored token.
                AppDevice device = await RestClient.Post<AppDevice>(Constants.PostDevice, model, result.userName, result.password);

                using (var response = new DataAcces())
                {
                    // Only a device record returned by the server is saved locally.
                    if (device != null)
                        response.Insert(device);
                }
            }
            catch (Exception ex)
            {
                // Failures are only reported; the Task completes normally, so callers cannot tell
                // whether the device was registered.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
    }
}
