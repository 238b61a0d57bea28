/*
 * Three members of the partial DownLoadFirstTime class share its connection checker cn, the local
 * database db and the signed-in user userConnected. The push handler stores an incoming
 * notification's custom data as a local row stamped with the user's tenant and login and with
 * status false. DescargaAranceles checks connectivity, fetches the tenant's tariffs over REST,
 * turns each one into a vw_Tariffs row with a derived area label, gathers their custom prices, and
 * bulk-inserts both lists. AddAccountShoppingCar tells the server whether the order's account has
 * any shopping cart rows locally.
 */
using System;
using Renmetor.PageModels;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AppCenter.Push;
using Renmetor.Modelo;
using Renmetor.ModelView;
using Renmetor.Services;
using Renmetor.Modelo.SQL;

namespace Renmetor.Helpers
{
    public partial class DownLoadFirstTime : BasePageModel
    {
        /// <summary>
        /// Every key is read through the indexer, so the notification's custom data must contain
        /// NOTIFICATION_ID, BODY, TITLE and TYPE. Nothing here is awaited, so the insert runs
        /// before the handler returns.
        /// </summary>
        internal async void PushNotificationReceived(object sender, PushNotificationReceivedEventArgs e)
        {
            PushNotifications push = new PushNotifications();
            push.Notification_Id = e.CustomData["NOTIFICATION_ID"].ToString();
            push.Mesaje = e.CustomData["BODY"].ToString();
            push.Title = e.CustomData["TITLE"].ToString();
            push.Type = e.CustomData["TYPE"].ToString();
            push.tenantId = userConnected.tenantId;
            push.userLoginId = userConnected.userLoginId;
            push.status = false;
            // The match is exact and case-sensitive. Only a notification of type PROMOPN is
            // expected to carry the extra promotion id key.
            if (push.Type.Equals("PROMOPN"))
            {
                push.itemPromotionId = e.CustomData["NOTIFICATION_PROMO_ID"].ToString();
            }
            db.Insert(push);
        }

        /// <summary>
        /// Returns true whenever the device is online and the call completes, even when the server
        /// returns null and nothing is inserted. Returns false when offline, or after any
        /// exception, which is first reported to App Center Crashes.
        /// </summary>
        public async Task<bool> DescargaAranceles()
        {
            try
            {
                var connRes = await cn.CheckConnect();
                if (connRes)
                {
                    // The tenant id goes in the query string, and the user's stored name and
                    // password are passed as the request credentials.
                    var tariff = await RestClient.GetListado<Tariffs>(Constants.GetTariffs + "?tenantId=" + userConnected.tenantId.ToString(), userConnected.userName, userConnected.password);
                    if (tariff != null)                  {
                        List<vw_Tariffs> vwTariff = new List<vw_Tariffs>();
                        List<customPrices> customPricesList = new List<customPrices>();
                        foreach (var item in tariff)
                        {
                            vw_Tariffs vwtariff = new vw_Tariffs()
                            {
                                active = item.active,
                                area = item.area,
                                bounds = item.bounds,
                                City = item.City,
                                country = item.country,
                                createdById = item.createdById,
                                genCityId = item.genCityId,
                                genCountryId = item.genCountryId,
                                genRegionId = item.genRegionId,
                                genStateId = item.genStateId,
                                genTariffsId = item.genTariffsId,
                                genTariffTypeId = item.genTariffTypeId,
                                insertDateTime = item.insertDateTime,
                                modifyDateTime = item.modifyDateTime,
                                name = item.name,
                                priority = item.priority,
                                State = item.State,
                                TariffCharge = item.TariffCharge,
                                TariffName = item.TariffName,
                                tenantId = item.tenantId,
                                updatedById = item.updatedById,
                                zipCode = item.zipCode
                            };
                            // The area copied above is replaced by the first non-empty value of
                            // City, State, name and country. For example, an empty City with State
                            // "X" gives "X". If the first three are all empty, country is used
                            // even when it is empty.
                            if (!string.IsNullOrEmpty(item.City))
                            {
                                vwtariff.area = item.City;
                            }
                            else if (!string.IsNullOrEmpty(item.State))
                            {
                                vwtariff.area = item.State;
                            }
                            else if (!string.IsNullOrEmpty(item.name))
                            {
                                vwtariff.area = item.name;
                            }
                            else
                            {
                                vwtariff.area = item.country;
                            }
                            vwTariff.Add(vwtariff);
                            // The prices of every tariff are merged into one flat list. They are
                            // saved separately from the tariff rows.
                            customPricesList.AddRange(item.customPrices);
                        }
                        // Both inserts happen only after the loop finishes. If any item throws
                        // partway through, neither list is written.
                        db.InsertListNew(vwTariff);
                        db.InsertListNew(customPricesList);

                    }
                    return true;
                }
                else
                {
                    return false;
                }             

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }

        
        private async void AddAccountShoppingCar(OrderInfo order)
        {
            var connRes = await cn.CheckConnect();
            if (connRes)
            {                     
                // The account is looked up by the current login and tenant. When the device is
                // offline or no such user exists, nothing is sent.
                vw_EcommerceUsers accountUser = db.Get<vw_EcommerceUsers>(a => a.userLoginId == userConnected.userLoginId && a.tenantId == userConnected.tenantId);

                if (accountUser != null)
                {                    
                    account sendAccount = new account();
                    sendAccount.accountId = accountUser.accountId;
                    sendAccount.tenantId = accountUser.tenantId;
                    // The cart is counted by the order's customer account, not by the account
                    // found above. For example, 3 rows gives inShoppingCar true and 0 rows gives
                    // false.
                    int shoppingCarCount = db.GetList<ShoppingCar>(a => a.accountId == order.CustomerInfo.accountId).Count();
                    sendAccount.inShoppingCar = shoppingCarCount > 0 ? true : false;
                    RestClient.Post<account>(Constants.PostAccounts, sendAccount, userConnected.userName, userConnected.password);
                }
            }
        }

    }


}
