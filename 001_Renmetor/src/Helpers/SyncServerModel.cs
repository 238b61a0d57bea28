using System;
using System.Globalization;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Services;

namespace Renmetor.Helpers
{
    #region 
    /// <summary>
    /// Manejador de información que públicamente utiliza el dispositivo para actualizar la información
    /// almacenada localmente.
    /// </summary>
    public class SyncServerModel
    {
        /// <summary>
        /// Obtiene una lista de objetos del tipo vw_Catalogo que han sido modificados desde la ultima
        /// fecha de sincronización registrada en el sistema.
        /// </summary>
        /// <param name="userConnected">Credenciales de acceso requerida por la api.</param>
        /// <returns></returns>
        public async Task<List<vw_Catalogo>> GetDeltaCatalogo(UserLog userConnected)
        {
            var result = await RestClient.GetListado<vw_Catalogo>(Constants.DeltaCatalogo +
                "?tenantId=" + userConnected.tenantId + "&lastSyncDate=" + userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                userConnected.userName, userConnected.password);

            return result;
        }

        /// <summary>
        /// Obtiene la lista de vw_Catalogo completa registrada en el sistema.
        /// </summary>
        /// <param name="userConnected">Credenciales de acceso requeridas por la api.</param>
        /// <returns></returns>
        public async Task<List<vw_Catalogo>> GetCatalogo(UserLog userConnected)
        {
            var result = await RestClient.GetListado<vw_Catalogo>("Suppliapi/vw_Catalogo/GetCatalogoWithoutImage" +
                "?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);

            return result;
        }
        
        /// <summary>
        /// Obtiene la lista de los departamentos modificados desde la ultima fecha de sincronización.
        /// </summary>
        /// <param name="userConnected">Credenciales de acceso requeridas por la api.</param>
        /// <returns></returns>
        public async Task<List<genDepartamento>> GetDeltaDepartamento(UserLog userConnected)
        {
            var result = await RestClient.GetListado<genDepartamento>(Constants.GetDeltaDepartamentos +
                "?tenantId=" + userConnected.tenantId + "&lastSyncDate=" + userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                userConnected.userName, userConnected.password);

            return result;
        }

        /// <summary>
        /// Obtiene la lista de registros vw_currencyRates registrados en el sistema.
        /// </summary>
        /// <param name="userConnected">Credenciales de acceso requeridas por la api.</param>
        /// <returns></returns>
        public async Task<List<vw_currencyRates>> GetCurrency(UserLog userConnected)
        {
            var result = await RestClient.GetListado<vw_currencyRates>("Suppliapi/Currency/GetCurrency" +
                "?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);

            return result;
        }

        /// <summary>
        /// Obtiene la lista de objetos vw_currencyRates modificados desde la ultima fecha de sincronización
        /// </summary>
        /// <param name="userConnected">Credenciales de acceso requeridas por la api</param>
        /// <returns></returns>
        public async Task<List<vw_currencyRates>> GetDeltaCurrency(UserLog userConnected)
        {
            var result = await RestClient.GetListado<vw_currencyRates>("Suppliapi/Delta/GetDeltaCurrency" +
                "?tenantId=" + userConnected.tenantId + "&lastSyncDate=" + userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                userConnected.userName, userConnected.password);

            return result;
        }

        /// <summary>
        /// Obtiene la lista de monedas registradas en el sistema.
        /// </summary>
        /// <param name="userConnected">Credenciales de acceso requeridas por la api.</param>
        /// <returns></returns>
        public async Task<List<genCurrency>> GetGenCurrency(UserLog userConnected)
        {
            var result = await RestClient.GetListado<genCurrency>("Suppliapi/Currency/GetGenCurrency" +
                "?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);

            return result;
        }

        /// <summary>
        /// Obtiene la lista de objetos genCurrency modificado después de la ultima ffecha de sincronización.
        /// </summary>
        /// <param name="userConnected">Credenciales de acceso requeridas por la api.</param>
        /// <returns></returns>
        public async Task<List<genCurrency>> GetDeltaGenCurrency(UserLog userConnected)
        {
            var result = await RestClient.GetListado<genCurrency>("Suppliapi/Delta/GetDeltaGenCurrency" +
                "?tenantId=" + userConnected.tenantId + "&lastSyncDate=" + userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                userConnected.userName, userConnected.password);

            return result;
        }
        
        /// <summary>
        /// Obtiene la lista de direcciones que estan registrados al usuario.
        /// </summary>
        /// <param name="userConnected">Credenciales de acceso requeridas por la api.</param>
        /// <param name="contactId">ID del contacto el cual quieres obtener sus direcciones.</param>
        /// <returns></returns>
        public async Task<List<contactAddress>> GetAddress(UserLog userConnected, int contactId)
        {
            var result = await RestClient.GetListado<contactAddress>("Suppliapi/contactAddress/GetAddress" +
                "?tenantId=" + userConnected.tenantId + "&contactId=" + contactId, userConnected.userName, userConnected.password);

            return result;
        }

        /// <summary>
        /// Obtiene la lista de promociones registrados en el sistema.
        /// </summary>
        /// <param name="userConnected">Credenciales de acceso requeridas por la api.</param>
        /// <returns></returns>
        public async Task<List<vw_itemPromotion>> GetPromotions(UserLog userConnected)
        {
            var result = await RestClient.GetListado<vw_itemPromotion>(Constants.GetPromotionsByItem +
                "?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);

            return result;
        }

        /// <summary>
        /// Obtiene la lista de pasarelas de pago configuradas para la plataforma.
        /// </summary>
        /// <param name="userConnected">Credenciales de acceso requeridas por la api.</param>
        /// <returns></returns>
        public async Task<List<vw_paymentGatewayByTenant>> GetPaymentGateway(UserLog userConnected)
        {
            var result = await RestClient.GetListado<vw_paymentGatewayByTenant>("Suppliapi/PaymentGateway/GetPaymentGatewayByTenant" +
                "?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);

            return result;
        }
    }

    #endregion
}
