/*
 * Holds the app's shared settings as fields of one static class: relative endpoint paths under a
 * single web API root, full addresses of outside services, two sets of card gateway parameters,
 * feature switches and bottom-bar positions, role names and fixed ids. It runs no logic; other
 * code reads these members, and the relative paths carry no host, so they need a root such as
 * BaseUrl in front. Members declared const are fixed, and the compiler copies their values into
 * each caller. The static ones are ordinary fields that any code may reassign while the app runs,
 * so what a reader sees depends on what ran before it.
 */
using System;

namespace Renmetor.Helpers
{
    /// <summary>
    /// Static, so it is never instantiated; members are reached as Constants.Name, and the nested
    /// enum as Constants.ShoppingCarStatus.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A mutable static, unlike the const paths. It ends with a slash and the relative paths
        /// start without one, so plain concatenation such as BaseUrl + GetDepartment gives exactly
        /// one separator before Suppliapi.
        /// </summary>
        public static string BaseUrl = "https://api.store-backend.example/";
        /// <summary>
        /// The relative paths in this class begin with the Suppliapi segment and then two more
        /// segments. They are exact strings, so their spelling and letter case are what gets sent.
        /// </summary>
        public const string GetDepartment = "Suppliapi/vw_Catalogo/GetDepartment";

        //ENTERPRISE BUILS
        public static bool enablecreditcard = false;
        /// <summary>
        /// Only enablecash starts as true; enablecreditcard, enablesnipe and enabledatafono start
        /// as false. Being static fields rather than const, they can be switched at run time, and
        /// any code that reads them afterwards sees the new value.
        /// </summary>
        public static bool enablesnipe = false;
        public static bool enabledatafono = false;
        public static bool enablecash = true;

        //Posicion en el bottombar
        public static int positioncart = 6;
        /// <summary>
        /// Plain ints with no range check here. As declared, positioncart is 6, positionsnipe 2,
        /// positiondatafono 4 and positioncash (further down) 0, so no two of them share a value.
        /// </summary>
        public static int positionsnipe = 2;
        public static int positiondatafono = 4;

        /// <summary>
        /// An int, while tenantAdmin further down is the string "1". Code that compares the two
        /// kinds of tenant value has to convert one side first, for example int.Parse(tenantAdmin)
        /// gives 1.
        /// </summary>
        public static int tenantData = 127;

        public static int positioncash = 0;
        public const string GetTokenTwilio = "Suppliapi/Twilio/GetToken";


        public static string demoUser = "demo.guest@example.com";
        public static string demoPass = "YOUR_DEMO_PASSWORD";

        /// <summary>
        /// A two-letter language code. It is static, so code may replace it at run time, and later
        /// readers get the replaced value instead of "en".
        /// </summary>
        public static string idiomaDefault = "en";

        public static string GetLogoTitle = "Suppliapi/vw_Config/GetLogoTitle";
        /// <summary>
        /// GetRefreshInfo and GetPullRefreshInfo point at two different item actions
        /// (GetProductsAttributes and GetInfoProductsAttributes), even though their names differ
        /// only by Pull.
        /// </summary>
        public static string GetRefreshInfo = "Suppliapi/item/GetProductsAttributes";
        public static string GetPullRefreshInfo = "Suppliapi/item/GetInfoProductsAttributes";

        public static string SendOrder = "Suppliapi/Order/SendOrder";
        public static string ConfirmPayOrder = "Suppliapi/Order/ConfirmPayOrder";

        //Paymentez
        public static string SendTransaction = "Suppliapi/Order/SendTransaction";
        public static string UpdateTransaction = "Suppliapi/Order/UpdateTransaction";


        public static string UpdateOrderHeader = "Suppliapi/orderHeader/UpdateOrderHeader";

        public static string GetAllOrdersClient = "Suppliapi/Order/GetAllOrdersByAccount";

        /// <summary>
        /// Because this is const, another assembly that uses it keeps the old value after a change
        /// here until that assembly is rebuilt.
        /// </summary>
        public const string GetPaymentGatewayByTenant = "Suppliapi/PaymentGateway/GetPaymentGatewayByTenant";

        /* CHECKOUT  */
        public static string GetConfig = "Suppliapi/vw_Config/GetConfig";

        /* ITEM */
        public const string GetExcludeItem = "Suppliapi/item/GetExcludeItem";
        /// <summary>
        /// The delta variants all sit under Suppliapi/Delta, while each full list uses its own
        /// segment. For example, item/GetExcludeItem pairs with Delta/GetDeltaExcludeItem.
        /// </summary>
        public const string GetDeltaExcludeItem = "Suppliapi/Delta/GetDeltaExcludeItem";

        public const string GetAccountsByTenant = "Suppliapi/vw_AccountsByTenant/GetAccountsByTenant";

        /* ADDRESS */
        //Para traer las direccion de un contacto
        public const string GetAddress = "Suppliapi/contactAddress/GetAddress";
        //Para enviar direccion
        public const string PostAddress = "Suppliapi/contactAddress/PostAddress";
        //Para eliminar direccion
        public const string DeleteAddress = "Suppliapi/contactAddress/DeleteAddress";

        //URL
        public const string GetUrl = "Suppliapi/intUrlWebServices/GetUrl";
        public const string GetEquivalencia = "Suppliapi/intUrlWebServices/GetEquivalencia";
        public const string GetParameterUrl = "Suppliapi/intUrlWebServices/GetParameterUrl";
        public const string GetEcommerceInfo = "Suppliapi/EcommerceUsers/GetEcommerceInfo";

        //para registrar el request demo
        //RequestDemo
        public const string CreateRequestUserEcommerce = "Suppliapi/userLogin/CreateRequestUserEcommerce";
        /// <summary>
        /// RequestDemo is a static field under the Login segment. CreateRequestUserEcommerce above
        /// and Insert_eUserRequestDemo and ConfirmEmailRequestDemo below are const paths under
        /// userLogin, and all four name different actions.
        /// </summary>
        public static string RequestDemo = "Suppliapi/Login/RequestDemo";


        //Web service to verify if the email is registered in the system
        public const string CheckMailUser = "Suppliapi/Login/CheckMailUser";

        //Web service to verify if the email is registered in the system from social network
        public const string CheckMailUserSocial = "Suppliapi/Login/CheckMailUserSocial";

        //Web service to verify if the email is registered in the system why check biometrics
        public const string GetEmployeeInfo = "Suppliapi/Login/GetEmployeeInfo";

        public const string Insert_eUserRequestDemo = "Suppliapi/userLogin/Insert_eUserRequestDemo";


        //Web service to create new user in UserLogin this table is used to login in the principal menu

        public const string CreateUserLoginEcommerce = "Suppliapi/userLogin/CreateUserLoginEcommerce";
        public const string SendEmailNewAccount = "Suppliapi/account/SendEmailNewAccount";
        public const string DeleteUserLoginEcommerce = "Suppliapi/userLogin/DeleteUserLoginEcommerce";


        //Web service to get the user created by ecommerce
        public const string GetEcommerceUsers = "Suppliapi/EcommerceUsers/GetEcommerceLogin";

        //Web service to get the user created by ecommerce
        public const string GetSocialEcommerceUsers = "Suppliapi/EcommerceUsers/GetSocialEcommerceLogin";


        public const string GetInfoBySocialNetwork = "Suppliapi/Login/GetInfoBySocialNetwork";


        public const string RequestUserEcommerce = "Suppliapi/userLogin/RequestUserEcommerce";

        public const string ConfirmEmailRequestDemo = "Suppliapi/userLogin/ConfirmEmailRequestDemo";

        //DigitalOcean
        public const string uid = "YOUR_DIGITALOCEAN_UID";
        public const string wsk = "YOUR_DIGITALOCEAN_KEY";

        //web service to descargar the fields to complete the user creation form parameter, site
        public const string GetCustomField = "Suppliapi/CustomField/GetCustomField";




        //URL Proceso de Compra 3DS
        //URL a la que el API Services va a redireccionar al cardholder cuando se deba autenticar para compras por Internet
        public static string URLRESPONSEBAC = "https://api.store-backend.example/SendTransaction/AuthorizacionConfirm?tenantId=";

        /// <summary>
        /// orderHeader.orderStatusId of a card payment (CreditCardPageModel): order = 1, what the
        /// other payment flows send for a new order; cancelated = 5, the status HistoryOrders
        /// leaves without tracking.
        /// </summary>
        public enum ShoppingCarStatus { order = 1, cancelated = 5 }

        //BAC
        public const string AccountNumberToSandbox = "YOUR_SANDBOX_ACCOUNT_NUMBER";
        /// <summary>
        /// All gateway values are stored as strings, numeric ones included, so they can be placed
        /// into a request without conversion. The sandbox block below repeats each production value
        /// except the merchant id, the merchant password and the host of the two authorize
        /// addresses.
        /// </summary>
        public const string AcquirerId = "464748";
        public const string MerchantId = "YOUR_MERCHANT_ID";
        public const string Merchatpwd = "YOUR_MERCHANT_PASSWORD";
        public const string TrasactionCode = "1";
        public const string Currency = "188";
        /// <summary>
        /// A currency exponent of 2 means amounts carry two digits after the decimal point. Under
        /// that convention, 12.50 corresponds to 1250 minor units.
        /// </summary>
        public const string CurrencyExponent = "2";
        /// <summary>
        /// Names the hash algorithm for the request signature. The sandbox set uses the same one.
        /// </summary>
        public const string SignatureMethod = "SHA1";
        public const string IsRecurring = "0";
        public const string TransactionID = "00000000-0000-0000-0000-00000000";
        public const string Version = "0";
        /// <summary>
        /// A full address, not a path under BaseUrl, so it must not get a root prefixed. The 3DS
        /// address differs only in its final segment.
        /// </summary>
        public static string AuthorizeUrl = "https://marlin.firstatlanticcommerce.com/PGServiceXML/Authorize";
        public static string AuthorizeUrl3DS = "https://marlin.firstatlanticcommerce.com/PGServiceXML/Authorize3DS";

        //BAC Sandbox
        public const string AcquirerIdSandBox = "464748";
        public const string MerchantIdSandBox = "YOUR_SANDBOX_MERCHANT_ID";
        public const string MerchatpwdSandBox = "YOUR_SANDBOX_MERCHANT_PASSWORD";
        public const string TrasactionCodeSandBox = "1";
        public const string CurrencySandBox = "188";
        public const string CurrencyExponentSandBox = "2";
        public const string SignatureMethodSandBox = "SHA1";
        public const string IsRecurringSandBox = "0";
        public const string TransactionIDSandBox = "00000000-0000-0000-0000-00000000";
        public const string VersionSandBox = "0";
        /// <summary>
        /// Same paths as AuthorizeUrl and AuthorizeUrl3DS, on a different host. Switching between
        /// the two sets therefore changes the host as well as the merchant credentials.
        /// </summary>
        public static string AuthorizeUrlSandBox = "https://ecm.firstatlanticcommerce.com/PGServiceXML/Authorize";
        public static string AuthorizeUrl3DSSandBox = "https://ecm.firstatlanticcommerce.com/PGServiceXML/Authorize3DS";


        //Categorias
        public const string GetCategoryProducts = "Suppliapi/vw_Catalogo/GetCatalogoWithoutImage";

        //Currency
        public const string GetCurrency = "Suppliapi/Currency/GetCurrency";
        /// <summary>
        /// Currency has two separate lists, GetCurrency and GetGenCurrency. Each has its own delta
        /// path, and all four are distinct.
        /// </summary>
        public const string GetDeltaCurrency = "Suppliapi/Delta/GetDeltaCurrency";
        public const string GetGenCurrency = "Suppliapi/Currency/GetGenCurrency";
        public const string GetDeltaGenCurrency = "Suppliapi/Delta/GetDeltaGenCurrency";

        //YOVOY
        public const string GetTokenYovoy = "https://yo-voy.net/internal_system/web_service/yovoy_generateToken?key=YOUR_YOVOY_KEY";
        /// <summary>
        /// The $name pieces are literal text, not interpolation, because the string has no $
        /// prefix. Each one, such as $token, $pickup_lat or $comment, must be replaced with a real
        /// value before the address is used. Joining the parts with + still yields one compile-time
        /// constant.
        /// </summary>
        public const string RegisterYovoySandBox = "https://yo-voy.net/internal_system/web_service/yovoy_solicitarviaje?" +
                                                    "token=$token&sandbox=1&pickup_date_time=$pickup_date_time&pickup_lat=$pickup_lat" +
                                                    "&pickup_longs=$pickup_longs&pickup_area=$pickup_area&drop_area=$drop_area" +
                                                    "&drop_lat=$drop_lat&drop_longs=$drop_longs&motivo=$motivo&idayvuelta=$idayvuelta" +
                                                    "&comment=$comment";

        /// <summary>
        /// Same parameters in the same order as RegisterYovoySandBox, but without sandbox=1. Code
        /// that fills one template can fill the other by replacing the same placeholder names.
        /// </summary>
        public const string RegisterYovoy = "https://yo-voy.net/internal_system/web_service/yovoy_solicitarviaje?" +
                                                    "token=$token&pickup_date_time=$pickup_date_time&pickup_lat=$pickup_lat" +
                                                    "&pickup_longs=$pickup_longs&pickup_area=$pickup_area&drop_area=$drop_area" +
                                                    "&drop_lat=$drop_lat&drop_longs=$drop_longs&motivo=$motivo&idayvuelta=$idayvuelta" +
                                                    "&comment=$comment";

        /// <summary>
        /// Only $booking_id and $token need replacing here; the booking id comes before the token.
        /// </summary>
        public const string StatusTripYovoy = "https://yo-voy.net/internal_system/web_service/yovoy_getstatus_trip?" +
                                                "booking_id=$booking_id&token=$token";
        public const string UpdateEmployee = "Suppliapi/userLogin/UpdateEmployee";
        public const string SendEmailCodeValidate = "Suppliapi/userLogin/SendEmailCodeValidate";
        public const string UpdatePassword = "Suppliapi/userLogin/UpdatePassword";

        /// <summary>
        /// GetUserByEmail and GetUserByEmailAndTenant are separate actions; the second one's name
        /// adds the tenant to the lookup.
        /// </summary>
        public const string GetUserByEmail = "Suppliapi/Login/GetUserByEmail";
        public const string GetUserByEmailAndTenant = "Suppliapi/Login/GetUserByEmailAndTenant";
        public const string TokenAuthenticationUriEcommerce = "Suppliapi/Login/AuthenticateEcommerce";
        public const string Login = "Suppliapi/Login/GetExistUserLogin";
        public const string LoginAll = "Suppliapi/Login/GetExistEcommerceUserLogin";
        public const string ValidateExistUser = "Suppliapi/Login/ValidateExistSocialUserLogin";
        public const string LoginValidation = "Suppliapi/Login/GetStatusUserLogin";
        public const string Auth = "Suppliapi/vw_Login/GetLogin";
        public const string GetOrders = "Suppliapi/Orders/Get";
        public const string DeleteOrderHeader = "Suppliapi/orderHeader/DeleteOrderHeader";
        public const string SendEmailOrder = "Suppliapi/Order/SendEmail";
        public const string SendEmailInvoice = "Suppliapi/Invoices/SendInvoiceEmail";
        public const string GetPhone = "Suppliapi/contactPhone/GetcontactPhone";
        /// <summary>
        /// Its name differs from GetAddress above by one letter, but it points to a different
        /// action: contactAddress/GetcontactAddress, not contactAddress/GetAddress.
        /// </summary>
        public const string GetAdress = "Suppliapi/contactAddress/GetcontactAddress";
        public const string GetContact = "Suppliapi/contact/Getcontact";
        /// <summary>
        /// GetAllImage further down holds the same path string. Changing one of them does not
        /// change the other.
        /// </summary>
        public const string GetImagenProducto = "Suppliapi/vw_ImagenesProducto/GetImagenProductoByTenant";
        public const string GetArbolCatalogo = "Suppliapi/vw_ArbolCatalogo/GetArbolCatalogo";
        public const string GetCatalogo = "Suppliapi/vw_Catalogo/GetCatalogo";
        /// <summary>
        /// These three use the vw_ segment naming, each with its own Get action.
        /// </summary>
        public const string vw_Tenant = "Suppliapi/vw_Tenant/GetTenant";
        public const string vw_TenantInfo = "Suppliapi/vw_TenantInfo/GetTenantInfo";
        public const string vw_contact = "Suppliapi/vw_Contact/Getvw_Contact";
        public const string Getitem = "Suppliapi/vw_itemBySalesRep/Getitem";
        public const string PostDetail = "Suppliapi/orderDetail/PostorderDetail";
        public const string PostOrder = "Suppliapi/orderHeader/PostorderHeader";
        public const string SendEmailAccount = "Suppliapi/account/SendEmailAccount";
        public const string OrderHeader = "Suppliapi/orderHeader/GetorderHeader";

        public const string PostAccount = "Suppliapi/account/PostAccount";
        public const string accountVisit = "Suppliapi/accountVisit/GetaccountVisit";
        public const string accountVisitType = "Suppliapi/accountVisitType/GetaccountVisitType";
        public const string PostaccountVisit = "Suppliapi/accountVisit/PostaccountVisit";
        public const string GetInvoicesHeader = "Suppliapi/Invoices/GetInvoiceHeader";
        public const string GetInvoicesDetail = "Suppliapi/InvoicesDetail/GetInvoiceDetail";
        public const string GetInvoicesHeaderXref = "Suppliapi/InvoicesOrderXref/GetInvoiceHeaderXref";
        public const string GetTransaccionesH = "Suppliapi/cxcTransaccionesH/GetTrasaccionesH";
        public const string GetTransaccionesD = "Suppliapi/cxcTransaccionesD/GetTrasaccionesD";
        /// <summary>
        /// From here the delta paths are static fields rather than const, so unlike the const paths
        /// above they can be reassigned at run time.
        /// </summary>
        public static string DeltaSalesRep = "Suppliapi/Delta/GetDeltaSalesRep";


        //Promociones
        public static string DeltaPromotions = "Suppliapi/Delta/GetDeltaPromotion";

        //Ordenes
        public static string DeltaOrder = "Suppliapi/Delta/GetDeltaOrder";

        //Facturanción

        //Headers
        public static string DeltaInvoices = "Suppliapi/Delta/GetDeltaInvoicesHeader";
        //Detalles
        public static string DeltaInvoicesDetail = "Suppliapi/Delta/GetDeltaInvoicesDetail";
        //Headers de transacciones
        public static string DeltaTransact = "Suppliapi/Delta/GetDeltaTransaccionesH";
        //Detalles de Transaccions
        public static string DeltaTransactDetail = "Suppliapi/Delta/GetDeltaTransaccionesD";
        //Cxc Balances
        public static string DeltaSaldos = "Suppliapi/Delta/GetDeltaSaldo";
        //Visitas
        public static string DeltaVisit = "Suppliapi/Delta/GetDeltaVisitas";
        //Clientes
        public static string DeltaClient = "Suppliapi/Delta/GetDeltaAccounts";
        //Ruta
        public static string DeltaRoute = "Suppliapi/Delta/GetDeltaRoute";
        public static string DeltaLog = "Suppliapi/Delta/GetDeltaLogVisit";
        public static string DeltaGeneralConfig = "Suppliapi/Delta/GetDeltaGeneralConfig";

        //Talonario
        public static string DeltaTalonario = "Suppliapi/Delta/GetDeltaTalonario";

        //Config
        public static string GetDeltaConfigRoute = "Suppliapi/Delta/GetDeltaConfigRoute";

        //Productos
        public static string DeltaProducts = "Suppliapi/Delta/GetDelta_vw_Items";

        //Catalogo
        public static string DeltaCatalogo = "Suppliapi/Delta/GetDeltaArbolCatalogo";

        // ImagenesProducto 
        public static string DeltaImagenesProducto = "Suppliapi/Delta/GetDeltaImagenProducto";

        /// GetDeltaDepartamentos
        public static string GetDeltaDepartamentos = "Suppliapi/Delta/GetDeltaDepartamentos";


        /// GetDeltaCatalogo
        public static string GetDeltaCatalogo = "Suppliapi/Delta/GetDeltaCatalogo";



        /// <summary>
        /// These are const paths for terms, banks, payment types, transactions, balances and
        /// invoices. Post and Get paths for the same data use different actions, for example
        /// cxcSaldos/GetSaldo here and cxcSaldos/PostSaldo further down.
        /// </summary>
        public const string GetTerm = "Suppliapi/accountTerm/GetTerm";
        public const string GetBancos = "Suppliapi/Bancos/GetBank";
        public const string GetTipoPago = "Suppliapi/genTipoPago/GetTipoPagos";
        public const string PostTrasaccionesH = "Suppliapi/cxcTransaccionesH/PostTrasaccionesH";
        public const string PostTrasaccionesD = "Suppliapi/cxcTransaccionesD/PostTrasaccionesD";
        public const string GetSaldos = "Suppliapi/cxcSaldos/GetSaldo";
        public const string PostInvoicesHeader = "Suppliapi/Invoices/PostInvoiceHeader";
        public const string PostInvoicesDetail = "Suppliapi/InvoicesDetail/PostInvoiceDetail";
        public const string PostInvoiceOrderXref = "Suppliapi/InvoicesOrderXref/PostInvoiceOrderXref";
        /// <summary>
        /// The field name says PostUserLogin, but the path ends in userLogin/UpdateLogin; the
        /// string decides which action is called.
        /// </summary>
        public const string PostUserLogin = "Suppliapi/userLogin/UpdateLogin";

        #region

        /// <summary>
        /// Every path in this region lies under Suppliapi/Routes, and its last segment starts in
        /// lower case exactly as written.
        /// </summary>
        public const string GetRouteByManager = "Suppliapi/Routes/getRoutesByManager";
        public const string OrderHeaderBySalesManager = "Suppliapi/Routes/getOrderByManager";
        public const string GetOrderXrefInvoicesByManager = "Suppliapi/Routes/getOrderXrefInvoicesByManager";
        public const string GetInvoicesByManager = "Suppliapi/Routes/getInvoicesByManager";
        public const string GetInvoicesDetailByManager = "Suppliapi/Routes/getInvoicesDetailByManager";
        public const string GetTransaccionByManager = "Suppliapi/Routes/getTransaccionByManager";
        public const string GetTransaccionDetailByManager = "Suppliapi/Routes/getTransaccionDetailByManager";
        public const string GetSaldosByManager = "Suppliapi/Routes/getSaldosByManager";
        public const string GetVisitasByManager = "Suppliapi/Routes/getVisitasByManager";
        public const string GetClientByManager = "Suppliapi/Routes/getClientByManager";

        #endregion
        public const string GetContactById = "Suppliapi/vw_Contact/GetContactById";


        #region

        /// <summary>
        /// This region's paths all lie under Suppliapi/LogVisitSalesRep. getLogVisitSales, declared
        /// further down outside the region, uses the same segment.
        /// </summary>
        public const string GetLogVisit = "Suppliapi/LogVisitSalesRep/getLogVisit";
        public const string GetAccountLog = "Suppliapi/LogVisitSalesRep/getAccountLog";
        public const string GetAccountLogType = "Suppliapi/LogVisitSalesRep/getAccountLogType";
        public const string PostAccountLogXref = "Suppliapi/LogVisitSalesRep/postAccountLogXref";
        public const string PostGenGPSData = "Suppliapi/LogVisitSalesRep/postGenGPSData";

        #endregion


        /// <summary>
        /// FillappSalesRepDashboard, GetTokenPowerBi and GetDashBoardUrl are relative Dashboard
        /// paths. RefreshDataSet between them is a full address outside the API root.
        /// </summary>
        public const string FillappSalesRepDashboard = "Suppliapi/Dashboard/FillappSalesRepDashboard";
        public const string GetTokenPowerBi = "Suppliapi/Dashboard/TokenPowerBI";
        /// <summary>
        /// Its group and dataset segments are fixed inside the constant, so pointing at another
        /// dataset means editing this string.
        /// </summary>
        public const string RefreshDataSet = "https://api.powerbi.com/v1.0/calrenor/groups/YOUR_GROUP_ID/datasets/YOUR_DATASET_ID/refreshes";

        public const string GetDashBoardUrl = "Suppliapi/Dashboard/ReporteBI";

        public static string getLogVisitSales = "Suppliapi/LogVisitSalesRep/getLogVisitSales";
        public static string GetorderDetail = "Suppliapi/orderDetail/GetorderDetail";
        public static string GetAccountRepByManager = "Suppliapi/AccountRep/GetAccountRepByManager";

        public static string GetAllItem = "Suppliapi/item/GetAllItem";

        public static string PostSaldo = "Suppliapi/cxcSaldos/PostSaldo";


        //Creación de cliente
        public const string GetTalonario = "Suppliapi/genTalonario/GetTalonario";
        public const string GetTipoDocumento = "Suppliapi/genTipoDocumento/GetTipoDocumento";
        public const string SendInvoice = "Suppliapi/Invoices/SendInvoice";
        public const string GetInvoiceNumber = "Suppliapi/Invoices/GetInvoiceNumber";

        //Endpoint para crear la cuenta en la tabla cxcAccountRep
        public const string GetAccountRep = "Suppliapi/AccountRep/GetAccountRep";

        //wishList
        public static string PostWishtList = "Suppliapi/item/PostWishtList";
        public static string DeleteWishList = "Suppliapi/item/DeleteWishList";


        //Obtener los precios de lista de los productos, este campo tambien sirveplease en otro campo cuando el 
        //precio de lista es vacio
        public static string PostAccounts = "Suppliapi/account/PostAccounts";
        /// <summary>
        /// GetListPrice and GetItemListPrice are two different item actions, and GetWishList
        /// completes the PostWishtList/DeleteWishList trio declared above.
        /// </summary>
        public static string GetListPrice = "Suppliapi/item/GetListPrice";
        public static string GetItemListPrice = "Suppliapi/item/GetItemListPrice";
        public static string GetWishList = "Suppliapi/item/GetWishList";

        //Obtiene las promociones por productos
        public static string GetPromotionsByItem = "Suppliapi/Promotions/GetPromotionsByItem";

        //Obtiene el user logeado en el HelperClass.cs
        public static string GetAccountEcommerce = "Suppliapi/account/GetAccount";

        /// <summary>
        /// Three account actions send mail, and each uses its own path: SendEmail here,
        /// SendEmailAccount and SendEmailNewAccount above.
        /// </summary>
        public static string SendEmail = "Suppliapi/account/SendEmail";

        //Obtener la sucursal default para ecommerce
        public static string GetSucursales = "Suppliapi/vw_Config/GetSucursal";

        //Obtiene el tipo de precio por defecto para el cliente
        public static string GetTariffs = "Suppliapi/vw_Config/GetTariffs";

        //Rol del usuario
        public static string sales = "Sales";
        /// <summary>
        /// "Sales Manager" has a space and starts with "Sales". A StartsWith or Contains check
        /// against sales would therefore match both roles, while plain equality tells them apart.
        /// </summary>
        public static string salesManager = "Sales Manager";
        public static string ecommerce = "Ecommerce";
        public static string owner = "Owner";

        //Carga todas las imágenes
        public static string GetAllImage = "Suppliapi/vw_ImagenesProducto/GetImagenProductoByTenant";

        //Peticiones para enviar los dispositivos
        public static string PostDevice = "Suppliapi/AppDevice/PostDevice";

        //Para verificar el administrador que entra
        public const string tenantAdmin = "1";


        /// <summary>
        /// These ids are strings, not ints. Code comparing them with numeric ids must convert one
        /// side; for example, int.Parse(configSubGroupId) gives 12.
        /// </summary>
        public const string configGroupId = "6";
        public const string configGroupIdMobile = "8";
        public const string configSubGroupId = "12";

        //Este campo es usado para mostrar el formulario de login 
        //o de requestdemo cuando la pagina anterior era logout
        public const string parentPage = "Login";



        #region
        /// <summary>
        /// The three addresses in this region share one host and port and differ only in the path
        /// after /api/. Unlike the Suppliapi paths, they are complete addresses and take no BaseUrl
        /// prefix.
        /// </summary>
        public const string PassGlobalAuth = "YOUR_PARTNER_PASSWORD";
        public const string UserGlobalAuth = "YOUR_PARTNER_USER";
        /// <summary>
        /// Static, not const, so the addresses can be reassigned at run time, and readers see
        /// whichever value was set last.
        /// </summary>
        public static string PostJalsaTro = "http://203.0.113.10:45572/api/Preventas";
        public static string PostJalsaTroDenegar = "http://203.0.113.10:45572/api/Preventa/Denegar";
        public static string PostJalsaTroUpsert = "http://203.0.113.10:45572/api/DetallePagoPreventa/Upsert";
        #endregion

    }



}
