/*
 * Builds and sends a sales order to a remote order web service, and refreshes locally stored
 * configuration from a delta endpoint. BELNERENOrders resolves territory, contact and account
 * codes through active field equivalences and custom fields, then turns each order detail into one
 * priced item line, plus a zero-priced bonus line when there is a bonus quantity. It fills the
 * header from the order, client and device, wraps it in the instance's order view model and posts
 * it with the web service's stored credentials. RefreshDataMain asks for configuration changed
 * since the user's last login, saves each returned row locally and returns the list.
 */
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Modelo.BELNEREN;
using Renmetor.Modelo.SQL;
using Renmetor.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Renmetor.Helpers
{
    public class SyncFirstTime
    {
        /// <summary>
        /// The payload objects live in instance fields, so they are shared between calls on the
        /// same instance; BELNERENOrders replaces the header's item list at its start but reuses
        /// both objects.
        /// </summary>
        BELNEREN_OrderViewModel BELNEREN_Order = new BELNEREN_OrderViewModel();
        OrderContracts BELNEREN_Header = new OrderContracts();
        LogFunctions log = new LogFunctions();
        accountLogXref accountLog = new accountLogXref();

      
        /// <summary>
        /// Returns the service's parsed response, or null when any step throws; the exception is
        /// reported to App Center before the null is returned.
        /// </summary>
        public async Task<BELNERENResponsePostOrder> BELNERENOrders(intUrlWebServices url_exist, orderHeader OrderSelected, clienteModel Client, List<orderDetail> detailOrder, UserLog userConnected)
        {
            try
            {
                BELNEREN_Header.OrderItemXrefContracts = new List<OrderItemXrefContracts>();
                // The local data access stays open until the POST has been awaited, because the
                // SM131 check near the end still needs it.
                using (DataAcces dataAcces = new DataAcces())
                {
                    //busqueda de Codigo del teritorio "accountRep_Id" , strIntstrCompanyId
                    AppDevice device = dataAcces.Get<AppDevice>(a => a.userLoginId == userConnected.userLoginId && a.tenantId == userConnected.tenantId);

                    // Each equivalence must be active and belong to both this web service and the
                    // user's tenant; its supliField names the custom field that holds the code to
                    // send.
                    intEquivalencia equivalenciaAccountRepId = dataAcces.Get<intEquivalencia>(a => a.urlWebServiceId == url_exist.intUrlWebServicesId && a.tenantId == userConnected.tenantId && a.active == true && a.nameField.Equals("accountRep_Id"));
                    intEquivalencia equivalenciaContactId = dataAcces.Get<intEquivalencia>(a => a.urlWebServiceId == url_exist.intUrlWebServicesId && a.tenantId == userConnected.tenantId && a.active == true && a.nameField.Equals("cContactId"));
                    intEquivalencia equivalenciaAccountId = dataAcces.Get<intEquivalencia>(a => a.urlWebServiceId == url_exist.intUrlWebServicesId && a.tenantId == userConnected.tenantId && a.active == true && a.nameField.Equals("cAccountId"));

                    // All custom fields are loaded once and then filtered in memory for the three
                    // lookups below.
                    List<CustomField> CustomFields = dataAcces.GetList<CustomField>().ToList();

                    // FirstOrDefault takes the first matching custom field; if none match, the
                    // code stays null.
                    var territorioId = CustomFields.Where(a => a.FielName.Equals(equivalenciaAccountRepId.supliField) && a.keyCodeTableName.Equals("EMPTBL")).FirstOrDefault();
                    var contactId = CustomFields.Where(a => a.FielName.Equals(equivalenciaContactId.supliField) && a.keyCodeTableName.Equals("CUSTBL")).FirstOrDefault();
                    //busqueda de Codigo del Customer "cAccountId"
                    var accountId = CustomFields.Where(a => a.FielName.Equals(equivalenciaAccountId.supliField) && a.keyCodeTableName.Equals("CUSTBL")).FirstOrDefault();

                    var ValorterritorioId = territorioId?.value;
                    var ValorcontactId = contactId?.value;
                    // The account code falls back to the client's external account id when no
                    // matching custom field exists.
                    var ValoraccountId = accountId != null ? accountId.value : Client.external_accountId;

                    // Line counter shared by a detail's item line and its bonus line; it goes up
                    // once per detail.
                    int cont = 1;

                    foreach (var detail in detailOrder)
                    {
                        OrderItemXrefContracts BELNEREN_DetailHeader = new OrderItemXrefContracts();

                        // Conversion UM

                        itemUM itemUM = new itemUM();

                        //Validacion de que si el valor == 1 entonces manda lo que se selecciona si no hace lo siguiente
                        //Si el valor != 1 , entonces la cantidad se divide entre el valor

                        TamanoDeVentaPorItem tamanoExist = dataAcces.Get<TamanoDeVentaPorItem>(a => a.itemId == detail.itemId);


                        if (tamanoExist != null)
                        {
                            // The active unit of measure named by the item's sale size supplies
                            // umsize, which divides the quantity below.
                            itemUM = dataAcces.Get<itemUM>(u => u.itemUMId == tamanoExist.original_UM_Id && u.active == true);
                        }

                        BELNEREN_DetailHeader.cItemId = Convert.ToInt32(detail.external_itemId);
                        BELNEREN_DetailHeader.cItemStatusId = OrderSelected.orderStatusId;
                        // Tenant 104 always sends unit type 1; any other tenant sends 1 for a pack
                        // size of 1, otherwise the detail's itemUMId.
                        if (OrderSelected.tenantId == 104)
                        {
                            BELNEREN_DetailHeader.cUnitTypeId = 1;
                        }
                        else
                        {
                            BELNEREN_DetailHeader.cUnitTypeId = (detail.packSize == 1) ? 1 : Convert.ToInt32(detail.itemUMId);
                        }
                        BELNEREN_DetailHeader.cWarehouseId = OrderSelected.warehouseId;
                        BELNEREN_DetailHeader.discount = detail.decuentosUnitario;
                        BELNEREN_DetailHeader.lineNumber = cont;
                        // Quantity is converted into the original unit: for example, 12 units with
                        // umsize 6 sends 2. It is left unchanged when the item has no sale size or
                        // no active unit is found.
                        BELNEREN_DetailHeader.quantity = (tamanoExist == null || itemUM == null) ? detail.quantity : Convert.ToDecimal(detail.quantity / itemUM.umsize);
                        BELNEREN_DetailHeader.unitPrice = detail.price;
                        BELNEREN_DetailHeader.userId = Convert.ToInt32(userConnected.external_userId);

                        BELNEREN_DetailHeader.misc1Txt = detail.itemName;
                        BELNEREN_DetailHeader.misc2Txt = (detail.decuentosUnitario).ToString();
                        BELNEREN_DetailHeader.misc = Convert.ToInt32(detail.itemPromotionId);

                        BELNEREN_Header.OrderItemXrefContracts.Add(BELNEREN_DetailHeader);

                        // Convert.ToInt32 rounds the bonus amount, so a null amount or one that
                        // rounds to 0 adds no bonus line.
                        if (Convert.ToInt32(detail.miscAmount) > 0)
                        {
                            // The bonus line repeats the item, unit type and warehouse, but sends
                            // price 0, discount 0 and the marker text in misc2Txt.
                            OrderItemXrefContracts detalleBonificacion = new OrderItemXrefContracts();
                            detalleBonificacion.cItemId = Convert.ToInt32(detail.external_itemId);
                            detalleBonificacion.cItemStatusId = OrderSelected.orderStatusId;
                            if (OrderSelected.tenantId == 104)
                            {
                                detalleBonificacion.cUnitTypeId = 1;
                            }
                            else
                            {
                                detalleBonificacion.cUnitTypeId = (detail.packSize == 1) ? 1 : Convert.ToInt32(detail.itemUMId);
                            }

                            detalleBonificacion.cWarehouseId = OrderSelected.warehouseId;
                            detalleBonificacion.discount = 0.0m;
                            // The bonus line reuses its detail's line number, so two details where
                            // only the first has a bonus give line numbers 1, 1, 2.
                            detalleBonificacion.lineNumber = cont;
                            detalleBonificacion.quantity = detail.miscAmount == null ? 0.0m : Convert.ToDecimal(detail.miscAmount);
                            detalleBonificacion.unitPrice = 0.0m;
                            detalleBonificacion.userId = Convert.ToInt32(userConnected.external_userId);
                            detalleBonificacion.misc1Txt = detail.itemName;
                            detalleBonificacion.misc2Txt = "BONIFICACION";
                            detalleBonificacion.misc = Convert.ToInt32(detail.itemPromotionId);
                            BELNEREN_Header.OrderItemXrefContracts.Add(detalleBonificacion);
                        }

                        cont++;
                    }

                    // Convert.ToInt32 on a null code gives 0, so a missing account, territory or
                    // contact is sent as 0.
                    BELNEREN_Header.cAccountId = Convert.ToInt32(ValoraccountId);
                    BELNEREN_Header.userId = Convert.ToInt32(userConnected.external_userId);
                    BELNEREN_Header.ID = OrderSelected.orderNumber;
                    BELNEREN_Header.accountRep_Id = Convert.ToInt32(ValorterritorioId);
                    BELNEREN_Header.AccountStartEndTimeId = null;
                    BELNEREN_Header.billToAddress = OrderSelected.addressLine;
                    BELNEREN_Header.shipToAddress = OrderSelected.addressLine;
                    BELNEREN_Header.cAccountMisc1 = "";
                    BELNEREN_Header.cContactId = Convert.ToInt32(ValorcontactId);
                    BELNEREN_Header.cOrderSourceId = 2;
                    // A user without a registered device for this tenant is sent device id 0.
                    BELNEREN_Header.cUserDeviceId = device != null ? device.appDeviceId : 0;
                    BELNEREN_Header.customerPO = "";
                    // The header discount is sent only when the order has a promotion of type
                    // DESCTFAC; otherwise it is 0. miscH7 below applies the same rule, as text
                    // with "0.00" as the default.
                    BELNEREN_Header.discountAmount = OrderSelected.itemPromotionId != null && OrderSelected.itemPromotionTypecode == "DESCTFAC" ? Convert.ToDecimal(OrderSelected.discountAmount) : 0.00m;
                    BELNEREN_Header.email = Client.email;
                    BELNEREN_Header.fax = "";
                    BELNEREN_Header.memo = OrderSelected.memo;
                    // Both dates are today's local date, written month/day/year with the invariant
                    // culture so the device's locale does not change the format.
                    BELNEREN_Header.orderReqDate = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    BELNEREN_Header.shipDate = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    // A shipping amount that is null or 0 is sent as null rather than "0".
                    BELNEREN_Header.miscH1 = OrderSelected.shippingAmount != null && OrderSelected.shippingAmount != 0 ? OrderSelected.shippingAmount.ToString() : null;
                    BELNEREN_Header.miscH2 = OrderSelected.CardType;
                    BELNEREN_Header.miscH3 = OrderSelected.id_customer;
                    BELNEREN_Header.miscH4 = OrderSelected.contactName;
                    BELNEREN_Header.miscH5 = OrderSelected.refNumber;
                    BELNEREN_Header.miscH6 = OrderSelected.customerPO;
                    BELNEREN_Header.miscH7 = OrderSelected.itemPromotionId != null && OrderSelected.itemPromotionTypecode == "DESCTFAC" && OrderSelected.discountAmount.HasValue ? OrderSelected.discountAmount.Value.ToString() : "0.00";
                    //confi entidades pedido
                    ValidateList validateList = new ValidateList();
                    //Se evalua si esta el boolean entonces envia 21 a order
                    bool isValid = validateList.IsShowElement(dataAcces, "SM131");

                    // When the SM131 element is enabled in local configuration, the order type is
                    // forced to 21 in place of the order's own type.
                    if (isValid)
                    {
                        BELNEREN_Header.cOrderTypeId = 21;
                    }
                    else
                    {
                        BELNEREN_Header.cOrderTypeId = OrderSelected.orderTypeId;
                    }


                    // The header is appended to the view model's contract list, and the whole view
                    // model is posted.
                    BELNEREN_Order.OrderContracts.Add(BELNEREN_Header);
                    var ApiResponse = await RestClient.PostObjectByTenant<BELNERENResponsePostOrder>(url_exist.urlComplete, BELNEREN_Order, url_exist.authorizationUserName, url_exist.authorizationPassword);
                    return ApiResponse;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Requires lastLoginDateTime to have a value, since .Value is read without a check; this
        /// method has no try block, so errors reach the caller.
        /// </summary>
        public async Task<List<vw_Config>> RefreshDataMain(UserLog userConnected)
        {

            var lastLoginDate = userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture); ;
         

            // The last login date, formatted month/day/year, is sent as lastSyncDate, so only
            // configuration changed since then is requested, for the fixed group and subgroup ids
            // in the query.
            var url = Constants.DeltaGeneralConfig + "?tenantIdAdmin=1&tenantId=" + userConnected.tenantId +
                     "&genConfigNameGroupId=6&genConfigNameSubGroupId=12&lastSyncDate=" + lastLoginDate;



            // The request authenticates with the connected user's own name and password, not the
            // web service credentials used for orders.
            var config = await RestClient.GetListado<vw_Config>(url, userConnected.userName, userConnected.password);

            using (DataAcces dataAcces = new DataAcces())
            {
                if (config != null)
                {
                    foreach (var item in config)
                    {
                        // Rows are saved one at a time through UpdateConfig in the order the
                        // service returned them.
                        dataAcces.UpdateConfig(item);
                    }
                }
            }
            // Callers get an empty list instead of null when the request returned nothing.
            return config != null ? config : new List<vw_Config>();
        }
    }
}
