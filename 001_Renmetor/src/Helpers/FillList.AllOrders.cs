/*
 * Fetches a customer's orders over REST, saves their headers and details through the local data
 * layer, and returns only the headers.
 */
using Renmetor.Datos;
using Renmetor.ModelView;
using Renmetor.Modelo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Renmetor.Helpers
{
    public partial class FillList
    {
        
        public async Task<List<orderHeader>> getAllListOrder(UserLog userConnected, clienteModel customer)
        {
            List<orderHeader> result = new List<orderHeader>();
            // The query string joins the user's tenant and the customer's account, and the user's
            // own name and password go with the request.
            ModelAllOrders objListOrders = await Services.RestClient.Get<ModelAllOrders>(Constants.GetAllOrdersClient + "?tenantId=" + userConnected.tenantId + "&accountId=" + customer.accountId, userConnected.userName, userConnected.password);
            using (DataAcces data = new DataAcces())
            {
                // With no headers the caller gets an empty list, not null.
                if (objListOrders.header != null)
                {
                    data.InsertListNew(objListOrders.header);
                    result.AddRange(objListOrders.header);
                }

                // Details are saved even when headers were absent.
                if (objListOrders.detail != null)
                data.InsertListNew(objListOrders.detail);
            }
            return result;
        }
    }
}
