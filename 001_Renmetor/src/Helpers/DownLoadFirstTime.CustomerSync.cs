/*
 * Pushes locally pending customers to the server, then pulls the tenant's customer accounts and
 * rebuilds each one in the local database, reporting progress on a label. Pending customers come
 * from db.GetCustomerPendingSync; each is posted through RestClient.Post, and any that come back
 * get the server accountId and are marked synced. Then the user's role picks the account source: a
 * full list on the first run, or a delta keyed on the last login date once a per-role flag in
 * variablesGlobal is set. Each account is mapped to a clienteModel, enriched with a separate phone
 * request, and written with db.UpdateCustomer.
 */
using Acr.UserDialogs;
using FreshMvvm;
using Plugin.Connectivity;
using PropertyChanged;
using Renmetor.DataBaseModel;
using Renmetor.PageModels;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Services;
using Renmetor.Datos;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refractored.XamForms.PullToRefresh;
using Plugin.Messaging;
using Xamarin.Forms;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Humanizer;

namespace Renmetor.Helpers
{
    public partial class DownLoadFirstTime : BasePageModel
    {
        /// <summary>
        /// Runs the upload phase and then the download phase in sequence; userConnected supplies
        /// the tenant, login, role and the credentials passed to every RestClient call, and
        /// progresslb receives the status text. The progressBar argument is not touched here. The
        /// result is true only when there were local customers pending upload, whether or not their
        /// posts succeeded.
        /// </summary>
        public async Task<bool> DownLoadData(ProgressBar progressBar, Renmetor.Modelo.UserLog userConnected, Label progresslb)
        {
            // Pending customers are scoped by both tenant and login, so only this user's unsent
            // records are uploaded.
            List<Renmetor.Modelo.clienteModel> listCustomers = db.GetCustomerPendingSync(userConnected.tenantId, userConnected.userLoginId);
            int customer_count = 0;
            foreach (clienteModel listCustomer in listCustomers)
            {
                customer_count++;
                // The lambda runs later on the main thread, so it captures this per-iteration
                // copy; with three pending customers the label reads "Enviando 1 / 3 Clientes."
                // and so on, instead of a counter that may already have advanced.
                int sentCount = customer_count;
                Device.BeginInvokeOnMainThread(() =>
                {
                    progresslb.Text = $"Enviando {sentCount} / {listCustomers.Count} Clientes.";
                });
                listCustomer.insertDateTime = listCustomer.insertDateTime;
                // Posts are awaited one at a time, so customers upload in list order and a slow
                // request delays the rest.
                var ReponseTask = await RestClient.Post<Renmetor.Modelo.clienteModel>("Suppliapi/account/PostAccount", listCustomer, userConnected.userName, userConnected.password);
                // A null response leaves the local row untouched, so it keeps its old accountId
                // and sincronizado flag.
                if (ReponseTask != null)
                {
                    // The server-assigned accountId replaces the local one before the row is
                    // saved, so later downloads of the same account line up with it.
                    listCustomer.accountId = ReponseTask.accountId;
                    listCustomer.sincronizado = true;
                    db.Update(listCustomer);
                }
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                progresslb.Text = $"Buscando Clientes Del Tenant";
            });
            clienteModel c = new clienteModel();

            // Every download URL below starts from this tenant filter and adds further query
            // parameters with "&".
            string param = "?tenantId=" + userConnected.tenantId;
            IList<vw_AccountsByTenant> account = new List<vw_AccountsByTenant>();
            // userLoginRole must be non-null here; a role that is neither sales nor salesManager
            // skips both branches, leaving account empty and downloading nothing.
            if (userConnected.userLoginRole.Equals(Constants.sales))
            {
                // The delta request is used only after a full download has set the flag in this
                // process and a last login date exists; without a date the full list is fetched
                // again every time.
                if (variablesGlobal.firstTime_customerSales == 1 && userConnected.lastLoginDateTime.HasValue)
                {
                    // The last login date is formatted with the invariant culture as two-digit
                    // month, two-digit day and four-digit year, slash-separated, so the query
                    // string does not change with the device language.
                    account = await RestClient.GetListado<vw_AccountsByTenant>(Constants.DeltaClient + param + "&userLoginRoleId=" + userConnected.userLoginRoleId + "&userLoginId=" + userConnected.userLoginId + "&contactId=" + userConnected.contactId + "&lastSyncDate=" + userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), userConnected.userName, userConnected.password);
                }
                else
                {
                    account = await RestClient.GetListado<vw_AccountsByTenant>("Suppliapi/vw_AccountsByTenant/GetAccountsByTenant" + param + "&rol=1", userConnected.userName, userConnected.password);
                    // The flag is set after the request returns, whatever the list holds, so the
                    // next call for a sales user switches to the delta endpoint.
                    variablesGlobal.firstTime_customerSales = 1;
                }

                for (int i = 0; i < account.Count; i++)
                {
                    c = new clienteModel();
                    // A null rep id is stored as 0 rather than being passed to Convert.
                    if (account[i].accountRepId == null)
                    {
                        c.accountRepId = 0;
                    }
                    else
                    {
                        c.accountRepId = Convert.ToInt32(account[i].accountRepId);
                    }
                    c.accountSalesManagerId = account[i].accountSalesManagerId;
                    c.name = account[i].contactname;
                    c.companyName = account[i].companyName;
                    c.companyName2 = account[i].companyName2;
                    // The three billing lines are joined with single spaces even when some are
                    // empty, so lines "A", "" and "" give "A  " with trailing spaces.
                    c.addressLine = (account[i].BillingAddressLine1 + " " + account[i].BillingAddressLine2 + " " + account[i].BillingAddressLine3);
                    c.creditLine = Convert.ToDecimal(account[i].creditLine);
                    // Available credit starts equal to the full credit line; nothing in this
                    // mapping subtracts the balance.
                    c.creditoDisponible = Convert.ToDecimal(account[i].creditLine);
                    c.email = account[i].contactemail;
                    c.emailAlt = account[i].contactemailalt;
                    c.latitude = account[i].BillLatitude;
                    c.longitude = account[i].BIlLongitude;
                    c.accountNumber = account[i].accountNumber;
                    c.refNumber = account[i].refNumber;
                    c.primaryContactId = Convert.ToInt32(account[i].primaryContactId);
                    c.notes = account[i].notes;
                    c.tenantId = account[i].tenantId;
                    c.createdById = account[i].createdById;
                    c.insertDateTime = account[i].insertDateTime;
                    c.contactGenderId = 0;
                    c.webSite = account[i].contactwebsite;
                    c.active = Convert.ToBoolean(account[i].active);
                    c.accountId = account[i].accountId;
                    c.amountLastOrder = Convert.ToDecimal(account[i].balance);
                    c.contactId = Convert.ToInt32(account[i].contactId);
                    c.contactDeptId = Convert.ToInt32(account[i].contactDeptId);
                    c.contactTitleId = Convert.ToInt32(account[i].contactTitleId);
                    c.contactGenderId = Convert.ToInt32(account[i].contactGenderId);
                    // Rows built from server data are marked synced so they are not treated as
                    // local changes waiting for upload.
                    c.sincronizado = true;
                    c.montoMinimoEnOrden = account[i].montoMinimoEnOrden;
                    c.external_accountId = account[i].external_accountId;
                    c.preferredGenLanguageId = Convert.ToInt32(account[i].preferredGenLanguageId);
                    c.preferredShipAddressId = Convert.ToInt32(account[i].preferredShipAddressId);
                    c.preferredBillAddressId = Convert.ToInt32(account[i].preferredBillAddressId);
                    c.preferredPhoneId = Convert.ToInt32(account[i].preferredPhoneId);
                    c.preferredpricelistId = account[i].preferredpricelistId;
                    c.accountCategoryId = account[i].accountCategoryId;
                    // One extra request per account, awaited in turn, so N accounts cost N + 1
                    // round trips in this branch.
                    var listPhone = await RestClient.GetListado<ContactPhone>("Suppliapi/contactPhone/GetcontactPhone" + param + "&contactId=" + c.contactId, userConnected.userName, userConnected.password);
                    foreach (ContactPhone item in listPhone)
                    {
                        // Only phones of this account's contact count; the one matching
                        // preferredPhoneId goes to number and every other one to number2, so with
                        // several non-preferred phones the last in the list wins.
                        if (c.contactId == item.contactId)
                        {
                            if (c.preferredPhoneId == item.contactPhoneId)
                            { c.number = item.number; }
                            else { c.number2 = item.number; }

                        }
                    }
                    c.lastName = account[i].contactlastname;
                    c.notes = account[i].notes;
                    c.contactPhoneId = Convert.ToInt32(account[i].contactPhoneId);
                    c.contactPhoneTypeId = Convert.ToInt32(account[i].contactPhoneTypeId);
                    c.number = account[i].number;
                    c.city = account[i].Shipcity;
                    c.state = account[i].Shipstate;
                    c.countryCode = account[i].Billcountrycode;
                    c.country = account[i].Billcountry;
                    c.postalCode = account[i].BIllpostalcode;
                    // Missing billing address ids and address type ids default to 0 so the local
                    // columns always hold an integer.
                    if (account[i].BillcontactAddressId == null)
                    {
                        c.contactAddressId = 0;
                    }
                    else
                    {
                        c.contactAddressId = Convert.ToInt32(account[i].BillcontactAddressId);
                    }
                    if (account[i].BillcontactAddressTypeId == null)
                    {
                        c.contactAddressTypeId = 0;
                    }
                    else
                    {
                        c.contactAddressTypeId = Convert.ToInt32(account[i].BillcontactAddressTypeId);
                    }

                    // The record is written once, after all fields including phones and address
                    // ids are filled.
                    db.UpdateCustomer(c);
                    string contactName = account[i].contactname;
                    // Position is one-based for display; contactName and position are copied so
                    // the queued label update shows this account, such as "... : 4 de 20".
                    int position = i + 1;
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        progresslb.Text = $"Actualizando Clientes: Nombre Cliente: {contactName} : {position} de {account.Count}";
                    });

                }
            }
            else if (userConnected.userLoginRole.Equals(Constants.salesManager))
            {
                // Managers use a separate flag from sales users, so each role does its own first
                // full download.
                if (variablesGlobal.firsTime_customerManager == 1 && userConnected.lastLoginDateTime.HasValue)
                {
                    account = await RestClient.GetListado<vw_AccountsByTenant>(Constants.DeltaClient + param + "&userLoginRoleId=" + userConnected.userLoginRoleId + "&userLoginId=" + userConnected.userLoginId + "&contactId=" + userConnected.contactId + "&lastSyncDate=" + userConnected.lastLoginDateTime.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), userConnected.userName, userConnected.password);
                }
                else
                {

                    // The full list for a manager is filtered by the manager's login id instead of
                    // the rol parameter used for sales users.
                    account = await RestClient.GetListado<vw_AccountsByTenant>("Suppliapi/Routes/getClientByManager" + param + "&accountRepSalesManagerId=" + userConnected.userLoginId, userConnected.userName, userConnected.password);
                    variablesGlobal.firsTime_customerManager = 1;
                }

                for (int i = 0; i < account.Count; i++)
                {
                    c = new clienteModel();
                    if (account[i].accountRepId == null)
                    {
                        c.accountRepId = 0;
                    }
                    else
                    {
                        c.accountRepId = Convert.ToInt32(account[i].accountRepId);
                    }
                    c.accountSalesManagerId = account[i].accountSalesManagerId;
                    c.name = account[i].contactname;
                    c.companyName = account[i].companyName;
                    c.companyName2 = account[i].companyName2;
                    c.addressLine = (account[i].BillingAddressLine1 + " " + account[i].BillingAddressLine2 + " " + account[i].BillingAddressLine3);
                    c.creditLine = Convert.ToDecimal(account[i].creditLine);
                    c.creditoDisponible = Convert.ToDecimal(account[i].creditLine);
                    c.email = account[i].contactemail;
                    c.emailAlt = account[i].contactemailalt;
                    c.latitude = account[i].BillLatitude;
                    c.longitude = account[i].BIlLongitude;
                    c.accountNumber = account[i].accountNumber;
                    c.refNumber = account[i].refNumber;
                    c.primaryContactId = Convert.ToInt32(account[i].primaryContactId);
                    c.notes = account[i].notes;
                    c.tenantId = account[i].tenantId;
                    c.createdById = account[i].createdById;
                    c.insertDateTime = account[i].insertDateTime;
                    c.contactGenderId = 0;
                    c.webSite = account[i].contactwebsite;
                    c.active = Convert.ToBoolean(account[i].active);
                    c.accountId = account[i].accountId;
                    c.amountLastOrder = Convert.ToDecimal(account[i].balance);
                    c.contactId = Convert.ToInt32(account[i].contactId);
                    c.contactDeptId = Convert.ToInt32(account[i].contactDeptId);
                    c.contactTitleId = Convert.ToInt32(account[i].contactTitleId);
                    c.contactGenderId = Convert.ToInt32(account[i].contactGenderId);
                    c.sincronizado = true;
                    c.preferredGenLanguageId = Convert.ToInt32(account[i].preferredGenLanguageId);
                    c.preferredShipAddressId = Convert.ToInt32(account[i].preferredShipAddressId);
                    c.preferredBillAddressId = Convert.ToInt32(account[i].preferredBillAddressId);
                    c.preferredpricelistId = account[i].preferredpricelistId;
                    c.accountCategoryId = account[i].accountCategoryId;
                    // This branch copies the same account fields as the sales branch, in a
                    // different order.
                    c.preferredPhoneId = Convert.ToInt32(account[i].preferredPhoneId);

                    c.lastName = account[i].contactlastname;
                    c.notes = account[i].notes;
                    c.contactPhoneId = Convert.ToInt32(account[i].contactPhoneId);
                    c.contactPhoneTypeId = Convert.ToInt32(account[i].contactPhoneTypeId);
                    // Here number is copied from the view before the phone lookup runs, so a phone
                    // matching preferredPhoneId replaces it.
                    c.number = account[i].number;
                    c.city = account[i].Shipcity;
                    c.state = account[i].Shipstate;
                    c.countryCode = account[i].Billcountrycode;
                    c.country = account[i].Billcountry;
                    c.postalCode = account[i].BIllpostalcode;
                    c.montoMinimoEnOrden = account[i].montoMinimoEnOrden;
                    c.preferredGenLanguageId = Convert.ToInt32(account[i].preferredGenLanguageId);
                    c.preferredShipAddressId = Convert.ToInt32(account[i].preferredShipAddressId);
                    c.preferredBillAddressId = Convert.ToInt32(account[i].preferredBillAddressId);
                    c.preferredPhoneId = Convert.ToInt32(account[i].preferredPhoneId);
                    c.preferredpricelistId = account[i].preferredpricelistId;
                    c.accountCategoryId = account[i].accountCategoryId;
                    c.external_accountId = account[i].external_accountId;
                    // Same per-account phone request as the sales branch, so each manager account
                    // also costs one extra round trip.
                    var listPhone = await RestClient.GetListado<ContactPhone>("Suppliapi/contactPhone/GetcontactPhone" + param + "&contactId=" + c.contactId, userConnected.userName, userConnected.password);
                    foreach (ContactPhone item in listPhone)
                    {
                        if (c.contactId == item.contactId)
                        {
                            if (c.preferredPhoneId == item.contactPhoneId)
                            { c.number = item.number; }
                            else { c.number2 = item.number; }

                        }
                    }

                    if (account[i].BillcontactAddressId == null)
                    {
                        c.contactAddressId = 0;
                    }
                    else
                    {
                        c.contactAddressId = Convert.ToInt32(account[i].BillcontactAddressId);
                    }
                    if (account[i].BillcontactAddressTypeId == null)
                    {
                        c.contactAddressTypeId = 0;
                    }
                    else
                    {
                        c.contactAddressTypeId = Convert.ToInt32(account[i].BillcontactAddressTypeId);
                    }
                    // As in the sales branch, each mapped account is written once, after the phone
                    // and address fields are set.
                    db.UpdateCustomer(c);
                    string contactName = account[i].contactname;
                    int position = i + 1;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        progresslb.Text = $"Actualizando Clientes: Nombre Cliente: {contactName} : {position} de {account.Count}";
                    });
                }
            }
            // This message is queued even when no role branch ran and nothing was downloaded.
            Device.BeginInvokeOnMainThread(() =>
            {
                progresslb.Text = $"Clientes Del Tenant Actualizados!";
            });
            // The result reflects only the upload phase: an empty pending list returns false even
            // if accounts were downloaded.
            if (listCustomers.Count > 0)
            {
                return true;
            }
            return false;
        }

    }
}
