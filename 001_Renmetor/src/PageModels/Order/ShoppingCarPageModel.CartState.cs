/*
 * Reports to the server whether the connected user's account has items in its local shopping cart.
 */
using System.Linq;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Services;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {
        #region eventos

        async void UpdateAccountShoppingCarState()
        {
            // Without a connection nothing is posted.
            if (!await conexion.CheckConnect()) return;
            // Login and tenant must both match; no match means no post.
            var currentAccount = db.Get<vw_EcommerceUsers>(a => a.userLoginId == userConnected.userLoginId && a.tenantId == userConnected.tenantId);
            if (currentAccount != null)
            {
                // inShoppingCar is true when any local cart row carries Client's accountId.
                var account = new account
                {
                    accountId = currentAccount.accountId,
                    tenantId = currentAccount.tenantId,
                    inShoppingCar = db.GetList<ShoppingCar>(a => a.accountId == Client.accountId).Count() > 0
                };
                // Sent with the connected user's credentials.
                Services.RestClient.Post<account>(Constants.PostAccounts, account, userConnected.userName, userConnected.password);
            }
        }

        #endregion
    }
}
