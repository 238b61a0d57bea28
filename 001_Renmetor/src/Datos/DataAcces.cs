/*
 * Wraps one SQLite connection to a local database file and gives the app typed reads, writes and
 * deletes over dozens of cached tables. The constructor opens the file through the platform config
 * service and creates or column-syncs every table, so an instance can be queried as soon as it
 * exists. Most Update* methods are upserts: they look up a row by a server-side id, insert the
 * incoming object when none is found, and otherwise move the stored local Id (plus a few
 * local-only fields) onto the incoming object before writing it back. Config checks read vw_Config
 * rows by code, the generic helpers in the BASE region carry every insert, update and delete, and
 * Dispose releases the connection.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite.Net;
using System.IO;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Modelo.SQL.Payments;
using Renmetor.Modelo.BELNEREN;
using Xamarin.Forms;
using System;
using Renmetor.Services;
using System.Linq.Expressions;
using Microsoft.AppCenter.Crashes;
namespace Renmetor.Datos
{
	/// <summary>
	/// One instance owns one connection; implementing IDisposable lets callers scope it with a
	/// using block so the database file handle is released when they finish.
	/// </summary>
	public class DataAcces : IDisposable
    {
        /// <summary>
        /// Public, so callers can run their own queries on the same connection; it is assigned once
        /// in the constructor and closed by Dispose, after which every method here fails.
        /// </summary>
        public SQLiteConnection connection;
        /// <summary>
        /// Every construction opens a new connection and repeats the full CreateTable pass below. A
        /// type added to the model must get a CreateTable call here before any method touches its
        /// table.
        /// </summary>
        public DataAcces()
        {
            // IConfig comes from the Xamarin.Forms DependencyService and supplies both the
            // platform object and the directory; only the file name is fixed, so each platform
            // decides where the database lives.
            var config = DependencyService.Get<IConfig>();
            connection = new SQLiteConnection(config.Plataforma, Path.Combine(config.DirectorioDb, "Calrenor.db"));

            //Create table or syncronize columns.
            connection.CreateTable<clienteModel>();
            connection.CreateTable<ordenModel>();
            connection.CreateTable<userLogin>();
            connection.CreateTable<accountBusiness>();
            connection.CreateTable<vw_itemPromotionBusiness>();
            connection.CreateTable<vw_TenantInfo>();
            connection.CreateTable<orderHeader>();
            connection.CreateTable<orderDetail>();
            connection.CreateTable<vw_Catalogo>();
            connection.CreateTable<vw_ImagenesProducto>();
            connection.CreateTable<accountVisitType>();
            connection.CreateTable<invoicesHeader>();
            connection.CreateTable<invoicesDetail>();
            connection.CreateTable<cxcTransaccionesH>();
            connection.CreateTable<cxcTransaccionesD>();
            connection.CreateTable<accountTerm>();
            connection.CreateTable<TempTransaccion>();
            connection.CreateTable<genTipoPago>();
            connection.CreateTable<banBancos>();
            connection.CreateTable<Renmetor.Modelo.SQL.Payments.cxcSaldos>();
            connection.CreateTable<Route>();
            connection.CreateTable<vw_RouteConfig>();
            connection.CreateTable<vw_Routes>();
            connection.CreateTable<vw_Config>();
            connection.CreateTable<vw_EcommerceUsers>();
            connection.CreateTable<genAttribute>();
            connection.CreateTable<ComboBoxValues>();
            connection.CreateTable<vw_Contact>();
            connection.CreateTable<vw_LogVisitSalesRep>();
            connection.CreateTable<genGPSData>();
            connection.CreateTable<accountLogXref>();
            connection.CreateTable<vw_itemPromotion>();
            connection.CreateTable<UserLog>();
            connection.CreateTable<genTalonario>();
            connection.CreateTable<accountCategory>();
            connection.CreateTable<AccountRep>();
            connection.CreateTable<WishList>();
            connection.CreateTable<vw_PriceList>();
            connection.CreateTable<AppDevice>();
            connection.CreateTable<intUrlWebServices>();
            connection.CreateTable<intEquivalencia>();
            connection.CreateTable<accountExcludeItemXref>();
            connection.CreateTable<CustomField>();
            connection.CreateTable<intParameterUrlWebService>();
            connection.CreateTable<genDepartamento>();
            connection.CreateTable<vw_currencyRates>();
            connection.CreateTable<genCurrency>();
            connection.CreateTable<genSucursal>();
            connection.CreateTable<genTariffs>();
            connection.CreateTable<contactAddress>();
            connection.CreateTable<PushNotifications>();
            connection.CreateTable<vw_Tariffs>();
            connection.CreateTable<vw_paymentGatewayByTenant>();
            connection.CreateTable<ResultCustomerGroupAccountXref>();
            connection.CreateTable<ResultCustomerGroupPrice>();
            connection.CreateTable<ResultInventory>();
            connection.CreateTable<ResultItemGroup>();
            connection.CreateTable<ResultItem>();
            connection.CreateTable<ShoppingCar>();
            connection.CreateTable<TamanoDeVentaPorItem>();
            connection.CreateTable<itemUM>();
            connection.CreateTable<genCountry>();
            connection.CreateTable<customPrices>();
            connection.CreateTable<vw_employees>();
            connection.CreateTable<contactGender>();
            connection.CreateTable<CreditCard>();
            connection.CreateTable<Cupon>();
            connection.CreateTable<CuponDetallePorCupon>();
        }
        /// <summary>
        /// Upsert keyed on userLoginId. When a row exists, its local Id and accountId are carried
        /// onto the incoming employee; every other column is taken from the caller's object, so
        /// values held only locally in other columns are replaced.
        /// </summary>
        public void UpdateEmployeeInfo(vw_employees employee)
        {
            var data = connection.Table<vw_employees>().Where(a => a.userLoginId == employee.userLoginId).FirstOrDefault();
            if (data == null)
            {
                Insert(employee);
            }
            else
            {
                int id = data.Id;
                int? accoun = data.accountId;
                // After this assignment data and employee refer to the same object, so the two
                // following sets change the caller's instance, and Update(employee) writes exactly
                // that object.
                data = employee;
                data.Id = id;
                data.accountId = accoun;
                Update(employee);
            }
        }
        /// <summary>
        /// Upsert keyed on the triple genCusFldId, keyCodeTableName and fieldId. On an existing row
        /// the stored Id, valueId and stringValue are kept, so a refresh of the attribute
        /// definition does not replace the values already stored against it.
        /// </summary>
        public void UpdategenAttribute(genAttribute att)
        {
            var data = connection.Table<genAttribute>().Where(a => a.genCusFldId == att.genCusFldId&&a.keyCodeTableName.Equals(att.keyCodeTableName)&&a.fieldId==att.fieldId).FirstOrDefault();
            if (data == null)
            {
                Insert(att);
            }
            else
            {
                int id = data.Id;
                int val = data.valueId;
                string stri = data.stringValue;
                // data now points at att; the three sets below change the caller's object before
                // Update writes it.
                data = att;
                data.Id = id;
                data.stringValue = stri;
                data.valueId = val;
                Update(data);
            }
        }
        /// <summary>
        /// Returns one row per distinct genCusComboboxValueId of the field: the first query
        /// collects the distinct ids, then one query per id takes its first row. Example: rows with
        /// value ids 4, 4 and 7 give a two-item list. This issues one query per distinct value.
        /// </summary>
        public List<ComboBoxValues> GetValueCombobox(int genCusFldId)
        {
            var list = new List<ComboBoxValues>();
            var lists = connection.Table<ComboBoxValues>().Where(a=>a.genCusFldId==genCusFldId).Select(a=>a.genCusComboboxValueId).Distinct().ToList();
            foreach(var val in lists)
            {
                list.Add(connection.Table<ComboBoxValues>().Where(a => a.genCusComboboxValueId ==val&&a.genCusFldId==genCusFldId).FirstOrDefault());
            }
            return list;
        }
        // The stock the inventory service reports for an item.
        public void StockItem(int itemId, decimal? inStock)
        {
            // Parameterized SQL updates every ordenModel row with that itemId at once, bypassing
            // the object mapper; a null inStock writes NULL into the column.
            connection.Execute("UPDATE ordenModel SET inStock = ? WHERE itemId = ?", inStock, itemId);
        }
        /// <summary>
        /// Upsert keyed on the itemId and accountId pair, so the same item for two accounts makes
        /// two cart rows. Re-adding an item for the same account replaces the stored line with the
        /// incoming object wholesale; quantities are not added together.
        /// </summary>
        public void UpdateShoopingCar(ShoppingCar car)
        {
            var data = connection.Table<ShoppingCar>().Where(a => a.itemId == car.itemId&&a.accountId==car.accountId).FirstOrDefault();
            if (data == null)
            {
                Insert(car);
            }
            else
            {
                int id = data.Id;
                data = car;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on cCustomerGroupAccountXrefId; only the local Id survives from the stored
        /// row, every other column comes from the incoming object.
        /// </summary>
        public void UpdateResultCustomerGroupAccountXref(Renmetor.Modelo.BELNEREN.ResultCustomerGroupAccountXref xref)
        {
            var data = connection.Table<Renmetor.Modelo.BELNEREN.ResultCustomerGroupAccountXref>().Where(a => a.cCustomerGroupAccountXrefId == xref.cCustomerGroupAccountXrefId).FirstOrDefault();
            if (data == null)
            {
                Insert(xref);
            }
            else
            {
                int id = data.Id;
                data = xref;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on cCustomerGroupPriceId, following the same keep-the-local-Id pattern as
        /// the other Result* methods.
        /// </summary>
        public void UpdateResultCustomerGroupPrice(Renmetor.Modelo.BELNEREN.ResultCustomerGroupPrice xref)
        {
            var data = connection.Table<Renmetor.Modelo.BELNEREN.ResultCustomerGroupPrice>().Where(a => a.cCustomerGroupPriceId == xref.cCustomerGroupPriceId).FirstOrDefault();
            if (data == null)
            {
                Insert(xref);
            }
            else
            {
                int id = data.Id;
                data = xref;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on cItemId, so the table holds at most one inventory row per item through
        /// this method; a second call for the same item overwrites the first.
        /// </summary>
        public void UpdateResultInventory(Renmetor.Modelo.BELNEREN.ResultInventory xref)
        {
            var data = connection.Table<Renmetor.Modelo.BELNEREN.ResultInventory>().Where(a => a.cItemId == xref.cItemId).FirstOrDefault();
            if (data == null)
            {
                Insert(xref);
            }
            else
            {
                int id = data.Id;
                data = xref;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on cItemGroupId; the stored row keeps only its local Id.
        /// </summary>
        public void UpdateResultItemGroup(Renmetor.Modelo.BELNEREN.ResultItemGroup xref)
        {
            var data = connection.Table<Renmetor.Modelo.BELNEREN.ResultItemGroup>().Where(a => a.cItemGroupId == xref.cItemGroupId).FirstOrDefault();
            if (data == null)
            {
                Insert(xref);
            }
            else
            {
                int id = data.Id;
                data = xref;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on cItemId, the same key ResultInventory uses, so both tables line up one
        /// row per item when filled through these methods.
        /// </summary>
        public void UpdateResultItem(Renmetor.Modelo.BELNEREN.ResultItem xref)
        {
            var data = connection.Table<Renmetor.Modelo.BELNEREN.ResultItem>().Where(a => a.cItemId == xref.cItemId).FirstOrDefault();
            if (data == null)
            {
                Insert(xref);
            }
            else
            {
                int id = data.Id;
                data = xref;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on contactAddressId. After data = address both names point at one object,
        /// so Update(address) writes the same instance that received the stored Id.
        /// </summary>
        public void UpdateContactAddress(contactAddress address)
        {
            var data = connection.Table<contactAddress>().Where(a => a.contactAddressId == address.contactAddressId).FirstOrDefault();
            if (data == null)
            {
                Insert(address);
            }
            else
            {
                int id = data.Id;
                data = address;
                data.Id = id;
                Update(address);
            }
        }
        /// <summary>
        /// Upsert keyed on genTariffsId; the parameter is a vw_Tariffs row and only its local Id is
        /// taken from the stored record.
        /// </summary>
        public void UpdateTariffs(vw_Tariffs sucursal)
        {
            var data = connection.Table<vw_Tariffs>().Where(a => a.genTariffsId == sucursal.genTariffsId).FirstOrDefault();
            if(data == null)
            {
                Insert(sucursal);
            }
            else
            {
                int id = data.Id;
                data = sucursal;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on genSucursalId; repeated calls with the same id overwrite one row instead
        /// of adding rows.
        /// </summary>
        public void UpdateSucursales(genSucursal sucursal)
        {
            var data = connection.Table<genSucursal>().Where(a => a.genSucursalId == sucursal.genSucursalId).FirstOrDefault();
            if (data == null)
            {
                Insert(sucursal);
            }
            else
            {
                int id = data.Id;
                data = sucursal;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on CurrencyRatesId, so each rate record from the server maps to one local
        /// row.
        /// </summary>
        public void UpdateCurrency(vw_currencyRates currency)
        {
            var data = connection.Table<vw_currencyRates>().Where(a => a.CurrencyRatesId==currency.CurrencyRatesId).FirstOrDefault();
            if (data == null)
            {
                Insert(currency);
            }
            else
            {
                int id = data.Id;
                data = currency;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on genCurrencyId; only the local Id is kept from an existing row.
        /// </summary>
        public void UpdateGenCurrency(genCurrency currency)
        {
            var data = connection.Table<genCurrency>().Where(a => a.genCurrencyId == currency.genCurrencyId).FirstOrDefault();
            if (data == null)
            {
                Insert(currency);
            }
            else
            {
                int id = data.Id;
                data = currency;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on intEquivalenciaId; the incoming object receives the stored Id before the
        /// write.
        /// </summary>
        public void UpdateEquivalencia(intEquivalencia eq)
        {
            var data = connection.Table<intEquivalencia>().Where(a => a.intEquivalenciaId == eq.intEquivalenciaId).FirstOrDefault();
            if (data == null)
            {
                Insert(eq);
            }
            else
            {
                int id = data.Id;
                data = eq;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on intParameterUrlWebServiceId; only the local Id survives on update.
        /// </summary>
        public void UpdateUrlParameter(intParameterUrlWebService field)
        {
            var data = connection.Table<intParameterUrlWebService>().Where(a => a.intParameterUrlWebServiceId == field.intParameterUrlWebServiceId).FirstOrDefault();
            if (data == null)
            {
                Insert(field);
            }
            else
            {
                int id = data.Id;
                data = field;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on intUrlWebServicesId; the caller's object is changed in place when a row
        /// already exists.
        /// </summary>
        public void UpdateUrlWebServices(intUrlWebServices url)
        {
            var data = connection.Table<intUrlWebServices>().Where(a => a.intUrlWebServicesId == url.intUrlWebServicesId).FirstOrDefault();
            if (data == null)
            {
                Insert(url);
            }
            else
            {
                int id = data.Id;
                data = url;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on genCusFldValueId, the value id rather than the field id, so one field
        /// can have many CustomField rows, one per value.
        /// </summary>
        public void UpdateCustomField(CustomField field)
        {
            var data = connection.Table<CustomField>().Where(a => a.genCusFldValueId == field.genCusFldValueId).FirstOrDefault();
            if (data == null)
            {
                Insert(field);
            }
            else
            {
                int id = data.Id;
                data = field;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Upsert keyed on userLoginId, one row per login; the stored row keeps only its local Id.
        /// </summary>
        public void UpdateEcommerceUsers(vw_EcommerceUsers user)
        {
            var data = connection.Table<vw_EcommerceUsers>().Where(a => a.userLoginId == user.userLoginId).FirstOrDefault();
            if (data == null)
            {
                Insert(user);
            }
            else
            {
                int id = data.Id;
                data = user;
                data.Id = id;
                Update(data);
            }
        }

        /// <summary>
        /// Upsert keyed on paymentGatewayId; any other column stored locally is overwritten by the
        /// incoming gateway.
        /// </summary>
        public void UpdatePaymentGateway(vw_paymentGatewayByTenant gateway)
        {
            var data = connection.Table<vw_paymentGatewayByTenant>().Where(a => a.paymentGatewayId == gateway.paymentGatewayId).FirstOrDefault();
            if(data == null)
            {
                Insert(gateway);
            }
            else
            {
                int id = data.Id;
                data = gateway;
                data.Id = id;
                Update(data);
            }
        }

        /// <summary>
        /// Upsert keyed on accountExcludeItemXrefId; pairs with CleanExcludeItem below when the
        /// whole exclusion list is rebuilt.
        /// </summary>
        public void UpdateExcludeItem(accountExcludeItemXref item)
        {
            var data = connection.Table<accountExcludeItemXref>().Where(a => a.accountExcludeItemXrefId == item.accountExcludeItemXrefId).FirstOrDefault();
            if (data == null)
            {
                Insert(item);
            }
            else
            {
                int id = data.Id;
                data = item;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Removes every exclusion row for all accounts, so a following round of UpdateExcludeItem
        /// finds nothing and every call inserts.
        /// </summary>
        public void CleanExcludeItem()
        {
            connection.Execute("DELETE FROM accountExcludeItemXref");
        }
        /// <summary>
        /// Upsert keyed on contactId; the stored row keeps only its local Id.
        /// </summary>
        public void UpdateContact(vw_Contact contact)
        {
            var data = connection.Table<vw_Contact>().Where(a=>a.contactId==contact.contactId).FirstOrDefault();
            if (data == null)
            {
                Insert(contact);
            }
            else
            {
                int id = data.Id;
                data = contact;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Only an active receipt book with exactly that number matches; if several active rows
        /// share the number, the first returned wins, and null means none.
        /// </summary>
        public genTalonario GetTalonario(string numeroTalonario)
        {
            return connection.Table<genTalonario>().Where(a => a.numeroTalonario.Equals(numeroTalonario) && a.active == true).FirstOrDefault();
        }
        /// <summary>
        /// Upsert keyed on genTalonarioId, so the active flag and number are always taken from the
        /// incoming object.
        /// </summary>
        public void UpdateTalonario(genTalonario talonario)
        {
            var data = connection.Table<genTalonario>().Where(a => a.genTalonarioId == talonario.genTalonarioId).FirstOrDefault();
            if (data == null)
            {
                Insert(talonario);
            }
            else
            {
                int id = data.Id;
                data = talonario;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Returns every row of the given tenant, active or not, plus the active rows of tenant 1.
        /// Example: tenantId 5 yields all tenant-5 rows and active tenant-1 rows; with tenantId 1
        /// the first clause already returns inactive tenant-1 rows too.
        /// </summary>
        public List<vw_Config> GetConfig(int tenantId)
        {
            return connection.Table<vw_Config>().Where(a => a.tenantId == tenantId || (a.tenantId == 1 && a.active == true)).ToList();
        }
        /// <summary>
        /// Upsert keyed on genConfigNameId and tenantId together, so the same setting for two
        /// tenants is stored as two rows.
        /// </summary>
        public void UpdateConfig(vw_Config config)
        {
            var data = connection.Table<vw_Config>().Where(a => a.genConfigNameId == config.genConfigNameId && a.tenantId == config.tenantId).FirstOrDefault();
            if (data == null)
            {
                Insert(config);
            }
            else
            {
                int id = data.Id;
                data = config;
                data.Id = id;
                Update(data);
            }
        }
        /// <summary>
        /// Looks up an active config row by code for the tenant held in
        /// Helpers.Constants.tenantData, not a parameter. First throws when nothing matches; the
        /// catch turns that, and any other error, into null, which every caller below reads as the
        /// setting being off or absent.
        /// </summary>
        private vw_Config Find(string code)
        {
            try
            {
                var config = connection.Table<vw_Config>().First(a => a.tenantId == Helpers.Constants.tenantData && a.code.Equals(code) && a.active == true);
                return config;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// True only when the SM129 row exists and its parameter is exactly "1"; "0", "true", an
        /// empty value or a missing row all give false. The six boolean checks below follow the
        /// same rule with their own codes.
        /// </summary>
        public bool CheckVisibleBranches()
        {
            var config = Find("SM129");
            return (config != null && config.parameter == "1");
        }
        /// <summary>
        /// Same rule as CheckVisibleBranches for code SM124.
        /// </summary>
        public bool CheckVisibleDelivery()
        {
            var config = Find("SM124");
            return (config != null && config.parameter == "1");
        }
        /// <summary>
        /// Same rule for code SEM7.
        /// </summary>
        public bool CheckVisibleCustomerID()
        {
            var config = Find("SEM7");
            return (config != null && config.parameter == "1");
        }
        /// <summary>
        /// Same rule for code SM142.
        /// </summary>
        public bool CheckChangeCurrency()
        {
            var config = Find("SM142");
            return (config != null && config.parameter == "1");
        }
        /// <summary>
        /// Returns the SM134 parameter as a date format string, falling back to "dd/MM/yyyy" when
        /// the row is missing or its parameter is null or empty.
        /// </summary>
        public string GetDateTimeConfig()
        {
            var config = Find("SM134");
            return (config != null && !string.IsNullOrEmpty(config.parameter) ? config.parameter : "dd/MM/yyyy");
        }
        /// <summary>
        /// Same exactly-"1" rule for code SM143.
        /// </summary>
        public bool CheckTrakingOrderStatus()
        {
            var config = Find("SM143");
            return (config != null && config.parameter == "1");
        }
        /// <summary>
        /// Same exactly-"1" rule for code SM144.
        /// </summary>
        public bool CheckNotifiyConfig()
        {
            var config = Find("SM144");
            return (config != null && config.parameter == "1");
        }
        /// <summary>
        /// Returns "" only when the SM145 row is missing; a row whose parameter is null passes that
        /// null through to the caller.
        /// </summary>
        public string GetNameCustomFieldSort()
        {
            var config = Find("SM145");
            return (config != null ? config.parameter : "");
        }
        /// <summary>
        /// Unlike Find, this uses the user's own tenantId and ignores the active flag. It returns
        /// true only when the SEM3 parameter equals "BUSINESS" in that exact case; a missing row or
        /// any other value gives false.
        /// </summary>
        public bool ConfiScreenMain(UserLog userConnected)
        {
            var config = Get<vw_Config>(a => a.code.Equals("SEM3") && a.tenantId == userConnected.tenantId);
            if (config == null)
                return false;

            if (!config.parameter.Equals("BUSINESS"))
                return false;

            return true;
        }
        /// <summary>
        /// Empties UserLog completely; CleanUserLog below runs the same statement.
        /// </summary>
        public void CleanLog()
        {
            connection.Execute("DELETE FROM UserLog");
        }
        /// <summary>
        /// Returns the first UserLog row, or null when the table is empty, because FirstOrDefault
        /// replaces the blank instance. When the query throws, the error goes to App Center Crashes
        /// and the blank UserLog created above is returned, so callers see null for empty but an
        /// empty object for a failed read.
        /// </summary>
        public UserLog GetLog()
        {
            var log = new UserLog();
            try
            {
                log = connection.Table<UserLog>().FirstOrDefault();
                return log;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return log;
            }
        }
        /// <summary>
        /// Upsert keyed on the itemPromotionId and itemId pair, so one promotion covering several
        /// items is stored as one row per item.
        /// </summary>
        public void UpdatePromotion(vw_itemPromotion promotion)
        {
            var data = connection.Table<vw_itemPromotion>().Where(a => a.itemPromotionId == promotion.itemPromotionId && a.itemId == promotion.itemId).FirstOrDefault();
            if(data == null)
            {
                Insert(promotion);
            }
            else
            {
                var Id = data.Id;
                data = promotion;
                data.Id = Id;
                Update(data);
            }
        }
        /// <summary>
        /// Returns every GPS record whose genGPSDataTypeId equals the given action value, in no
        /// particular order.
        /// </summary>
        public List<genGPSData> GetGenGPSDataByAction(int action)
        {
            return connection.Table<genGPSData>().Where(a => a.genGPSDataTypeId == action).ToList();
        }
        /// <summary>
        /// Calls the connection directly, so the result is the plain row count rather than the
        /// tuple the generic Update returns; the row is matched by the object's own stored key.
        /// </summary>
        public int UpdateGenGPSData(genGPSData data)
        {
            return connection.Update(data);
        }
        /// <summary>
        /// Looks up by local Id, not by a server id; null when absent.
        /// </summary>
        public genGPSData GetGenGPSDataById(int id)
        {
            return connection.Table<genGPSData>().Where(a => a.Id == id).FirstOrDefault();
        }
        public accountLogXref GetAccountLogById(int id)
        {
            return connection.Table<accountLogXref>().Where(a => a.Id == id).FirstOrDefault();
        }
        /// <summary>
        /// Upsert keyed on accountLogXrefId; only the local Id is kept from an existing row.
        /// </summary>
        public void UpdateLog(vw_LogVisitSalesRep log)
        {
            var data = connection.Table<vw_LogVisitSalesRep>().Where(a => a.accountLogXrefId == log.accountLogXrefId).FirstOrDefault();
            if (data == null)
            {
                Insert(log);
            }
            else
            {
                var Id = data.Id;
                data = log;
                data.Id = Id;
                Update(data);
            }
        }
        /// <summary>
        /// Returns the latest log of today per sales rep for one manager. Rows are filtered by
        /// manager and today's date, sorted by accountLogXrefId descending, loaded into memory,
        /// then grouped by accountRepId keeping each group's first row. Example: rep 3 with logs 10
        /// and 12 yields log 12. gpsDateToday must equal today at midnight exactly to match.
        /// </summary>
        public List<vw_LogVisitSalesRep> GetLogList(int userLoginId)
        {
            var day = DateTime.Now.Date;
            var list = new List<vw_LogVisitSalesRep>();
            var logs = connection.Table<vw_LogVisitSalesRep>();
            // ToList before GroupBy makes the grouping run in memory on the already sorted list,
            // which is what makes FirstOrDefault pick the highest accountLogXrefId in each group.
            foreach(var x in logs.Where(a => a.accountSalesManagerId == userLoginId && a.gpsDateToday.Equals(day)).OrderByDescending(a => a.accountLogXrefId).ToList().GroupBy(c => c.accountRepId, (key, c) => c.FirstOrDefault()))
            {
                list.Add(x);
            }
            return list;
        }
        /// <summary>
        /// Upsert keyed on cxcTransaccionesDId; the stored row keeps only its local Id.
        /// </summary>
        public void UpdateTransactDetail(cxcTransaccionesD detail)
        {
            var d = connection.Table<cxcTransaccionesD>().Where(a => a.cxcTransaccionesDId == detail.cxcTransaccionesDId).FirstOrDefault();
            if (d == null)
            {
                Insert(detail);
            }
            else
            {
                int id = d.Id;
                d = detail;
                d.Id = id;
                Update(d);
            }
        }
        /// <summary>
        /// Returns the Monto of the first detail row found for the header, not a sum across
        /// details; a header with no detail rows gives 0 through the null-conditional and the ??
        /// fallback.
        /// </summary>
        public decimal GetMountTransact(int cxcTransaccionesHId)
        {
            return connection.Table<cxcTransaccionesD>().Where(a => a.cxcTransaccionesHId == cxcTransaccionesHId).FirstOrDefault()?.Monto ?? 0;
        }
        /// <summary>
        /// Returns the row count reported by the connection, not the new row's key.
        /// </summary>
        public int InsertTransacctionTemp(TempTransaccion transact)
        {
            return connection.Insert(transact);
        }
        /// <summary>
        /// Upsert keyed on cxcTransaccionesHId. On update, iHeader is set to the local Id of the
        /// stored invoicesHeader whose server id matches transact.invoicesHeaderId, falling back to
        /// the previous iHeader when that invoice is not stored. GetBusquedaInvoice relies on this
        /// link (iHeader equals the invoice's local Id).
        /// </summary>
        public void UpdateTransact(cxcTransaccionesH transact)
        {
            var t = connection.Table<cxcTransaccionesH>().Where(a => a.cxcTransaccionesHId == transact.cxcTransaccionesHId).FirstOrDefault();
            if (t == null)
            {
                Insert(transact);
            }
            else
            {
                // Looked up before the reassignment below, while transact still carries the
                // incoming invoicesHeaderId.
                var head = Get<invoicesHeader>(a => a.invoicesHeaderId == transact.invoicesHeaderId);
                int id = t.Id;
                var iHeader = t.iHeader;
                t = transact;
                t.Id = id;
                t.iHeader = head != null ? head.Id : iHeader;
                Update(t);
            }
        }
        /// <summary>
        /// Payments created by this user for this tenant that still have sincronizado false, in
        /// stored order.
        /// </summary>
        public List<cxcTransaccionesH> GetPendingSyncPayment(int userLoginId, int tenantId)
        {
            return connection.Table<cxcTransaccionesH>().Where(a => a.tenantId == tenantId && a.genUsuarioIdCreacion == userLoginId && a.sincronizado == false).ToList();
        }
        /// <summary>
        /// Upsert keyed on cxcSaldosId; the stored row keeps only its local Id.
        /// </summary>
        public void UpdateSaldos(cxcSaldos saldos)
        {
            var s = connection.Table<cxcSaldos>().Where(a => a.cxcSaldosId == saldos.cxcSaldosId).FirstOrDefault();
            if(s ==null)
            {
                Insert(saldos);
            }
            else
            {
                int id = s.Id;
                s = saldos;
                s.Id = id;
                Update(s);
            }
        }
        public int InsertSaldos(cxcSaldos saldos)
        {
            return connection.Insert(saldos);
        }
        /// <summary>
        /// First balance row for the account; if several rows share the accountId, only the first
        /// returned is seen, and null means none.
        /// </summary>
        public cxcSaldos SelectSaldos(int accountId)
        {
            return connection.Table<cxcSaldos>().Where(a => a.accountId == accountId).FirstOrDefault();
        }
        /// <summary>
        /// Direct update returning the row count; the object must already carry the key of a stored
        /// row.
        /// </summary>
        public int UpdateSaldo(cxcSaldos saldo)
        {
            return connection.Update(saldo);
        }
        /// <summary>
        /// Upsert keyed on invoicesHeaderId; the local Id kept here is the value transactions store
        /// in iHeader and details store in headerId.
        /// </summary>
        public void UpdateInvoices(invoicesHeader invoice)
        {
            var item = connection.Table<invoicesHeader>().Where(a => a.invoicesHeaderId == invoice.invoicesHeaderId).FirstOrDefault();
            if (item == null)
            {
                Insert(invoice);
            }
            else
            {
                int _Id = item.Id;
                item = invoice;
                item.Id = _Id;
                Update(item);
            }
        }
        /// <summary>
        /// Only invoices created by this user for this tenant that have sincro false and an
        /// invoicesHeaderId still equal to 0.
        /// </summary>
        public List<invoicesHeader> GetInvoicesPendingSync(int tenantId, int userLoginId)
        {
            return connection.Table<invoicesHeader>().Where(a => a.tenantId == tenantId && a.createdById == userLoginId && a.sincro == false && a.invoicesHeaderId == 0).ToList();
        }
        /// <summary>
        /// Searches one account's invoices in a cascade: exact invoice number, then order number,
        /// then FechaCreacion text, then totalAmount when the text parses as a decimal; the first
        /// step with any match wins. Example: "1500" that matches no number or date falls through
        /// to invoices totalling 1500. decimal.TryParse uses the current culture, so the decimal
        /// separator depends on the device.
        /// </summary>
        public List<FacturasPendientes> GetBusquedaInvoice(string SearchText,int accountId)
        {
            var list = new List<FacturasPendientes>();
            var invoicesHe = new List<invoicesHeader>();
            decimal monto;
            var isMonto = decimal.TryParse(SearchText, out monto);
            invoicesHe = connection.Table<invoicesHeader>().Where(a => a.invoicesNumber.Equals(SearchText) && a.accountId == accountId).ToList();
            if (invoicesHe.Count == 0)
            {
                invoicesHe = connection.Table<invoicesHeader>().Where(a => a.orderNumber.Equals(SearchText) && a.accountId == accountId).ToList();
                if (invoicesHe.Count == 0)
                {
                    invoicesHe = connection.Table<invoicesHeader>().Where(a => a.FechaCreacion.Equals(SearchText) && a.accountId == accountId).ToList();
                    if (invoicesHe.Count==0&&isMonto == true)
                    {
                        invoicesHe = connection.Table<invoicesHeader>().Where(a => a.totalAmount == monto && a.accountId == accountId).ToList();
                    }
                }
            }
            if (invoicesHe.Count > 0)
            {
                
                    foreach (var factu in invoicesHe)
                    {
                        var invoic = new FacturasPendientes();
                        // Only the first transaction linked through iHeader to this invoice's
                        // local Id is considered.
                        var trans = connection.Table<cxcTransaccionesH>().Where(c => c.iHeader == factu.Id).FirstOrDefault();
                        var term = connection.Table<accountTerm>().Where(d => d.accountTermId == factu.accountTermId).FirstOrDefault();
                        if (trans != null)
                        {
                            // With a linked transaction the invoice is listed only while its
                            // SaldoActual is above 0, and that balance becomes the pending amount;
                            // a fully paid invoice is skipped.
                            if (trans.SaldoActual > 0)
                            {
                                invoic.invoicesDate = factu.orderDate;
                                invoic.invoicesNumber = factu.invoicesNumber;
                                invoic.orderDate = factu.dateOrden;
                                invoic.orderNumber = factu.orderNumber;
                                invoic.pendingAmount = Convert.ToDecimal(trans.SaldoActual);
                                invoic.invoicesId = factu.invoicesHeaderId;
                                // Due date is orderDate plus the term's nDays, or orderDate itself
                                // when the term is missing. Example: a 30-day term puts the due
                                // date 30 days after orderDate.
                                invoic.invoicesDueDate = factu.orderDate.AddDays(term != null ? term.nDays : 0);
                                invoic.nDays = term != null ? term.nDays : 0;
                                list.Add(invoic);
                            }

                        }
                        else if (trans == null)
                        {
                            invoic.invoicesDate = factu.orderDate;
                            invoic.invoicesNumber = factu.invoicesNumber;
                            invoic.orderDate = factu.dateOrden;
                            invoic.orderNumber = factu.orderNumber;
                            invoic.pendingAmount = Convert.ToDecimal(factu.totalAmount);
                            invoic.invoicesId = factu.invoicesHeaderId;
                            invoic.invoicesDueDate = factu.orderDate.AddDays(term != null ? term.nDays : 0);
                            invoic.nDays = term != null ? term.nDays : 0;
                            list.Add(invoic);
                        }
                    }
            }
            return list;
        }
        public List<invoicesHeader> SelectAllInvoicesHeader()
        {
            return connection.Table<invoicesHeader>().Select(a => a).ToList();
        }
        /// <summary>
        /// Loads the whole invoice table into memory and returns the last row in the order SQLite
        /// returned them, since there is no ORDER BY; null when empty.
        /// </summary>
        public invoicesHeader SelectInvoicesHeader()
        {
            return connection.Table<invoicesHeader>().Select(a => a).ToList().LastOrDefault();
        }
        public int InsertFacturaModelo(invoicesHeader factura)
        {
            return connection.Insert(factura);
        }
        public int InsertFacturaDetalleModelo(invoicesDetail detalle)
        {
            return connection.Insert(detalle);
        }
        public int InsertDetalleFacturaModelo(invoicesDetail detalleFactura)
        {
            return connection.Insert(detalleFactura);
        }
        /// <summary>
        /// headerId holds the local Id of the invoice header, as UpdateInvoicesDetail sets it, not
        /// the server invoicesHeaderId.
        /// </summary>
        public List<invoicesDetail> SelectDetalleFactura(int headerId)
        {
            return connection.Table<invoicesDetail>().Where(a => a.headerId == headerId).ToList();
        }
        /// <summary>
        /// Upsert keyed on invoicesDetailId. A new detail must already carry in headerId the local
        /// Id of a stored header, which is read back before the insert. On update, the stored Id,
        /// promType and headerId are kept, so a server refresh cannot move the line to another
        /// header or change its promotion type.
        /// </summary>
        public void UpdateInvoicesDetail(invoicesDetail detail)
        {
            var d = connection.Table<invoicesDetail>().Where(a => a.invoicesDetailId == detail.invoicesDetailId).FirstOrDefault();
            if (d == null)
            {
                var head = Get<invoicesHeader>(a => a.Id == detail.headerId);
                detail.headerId = head.Id;
                Insert(detail);
            }
            else
            {
                var Id = d.Id;
                var promt = d.promType;
                var header = d.headerId;
                d = detail;
                d.Id = Id;
                d.promType = promt;
                d.headerId = header;
                Update(d);
            }
        }
        /// <summary>
        /// Text containing "@" is matched against email, anything else against userName; both are
        /// exact comparisons, and null means no match.
        /// </summary>
        public userLogin Login(string username)
        {
            if (username.Contains("@"))
            {
                return connection.Table<userLogin>().Where(c => c.email.Equals(username)).FirstOrDefault();
            }
            else
            {
                return connection.Table<userLogin>().Where(c => c.userName.Equals(username)).FirstOrDefault();
            }
        }
        /// <summary>
        /// Looks up by the server userLoginId rather than the local Id.
        /// </summary>
        public userLogin ExistUser(int id)
        {
            return connection.Table<userLogin>().Where(c => c.userLoginId == id).FirstOrDefault();
        }
        /// <summary>
        /// Returns the first active UserLog whose userName and password both equal the given
        /// strings, or null when none does.
        /// </summary>
        public UserLog UserLog(string usu, string pas)
        {
            return connection.Table<UserLog>().Where(c => c.userName.Equals(usu) && c.password.Equals(pas) && c.active == true).FirstOrDefault();
        }
        /// <summary>
        /// The stored login with the lowest local Id, or null when the table is empty.
        /// </summary>
        public userLogin GetInfoUserLogin()
        {
            return connection.Table<userLogin>().OrderBy(c => c.Id).FirstOrDefault();
        }
        public void CleanUserLog()
        {
            connection.Execute("DELETE FROM UserLog");
        }
        public int InsertUsuario(userLogin usuarios)
        {
            return connection.Insert(usuarios);
        }
        /// <summary>
        /// Deletes the rows of nearly every table while keeping the tables themselves. No DELETE is
        /// issued here for cxcSaldos, accountCategory, customPrices, vw_employees, contactGender,
        /// Cupon or CuponDetallePorCupon, so their rows survive. Each statement runs on its own,
        /// outside any transaction.
        /// </summary>
        public void CleanInfoTable()
        {
            connection.Execute("DELETE FROM clienteModel");
            connection.Execute("DELETE FROM ordenModel");
            connection.Execute("DELETE FROM UserLogin");
            connection.Execute("DELETE FROM accountBusiness");
            connection.Execute("DELETE FROM vw_TenantInfo");
            connection.Execute("DELETE FROM orderHeader");
            connection.Execute("DELETE FROM orderDetail");
            connection.Execute("DELETE FROM vw_Catalogo");
            connection.Execute("DELETE FROM vw_ImagenesProducto");
            connection.Execute("DELETE FROM vw_itemPromotionBusiness");
            connection.Execute("DELETE FROM accountVisitType");
            connection.Execute("DELETE FROM invoicesHeader");
            connection.Execute("DELETE FROM invoicesDetail");
            connection.Execute("DELETE FROM cxcTransaccionesH");
            connection.Execute("DELETE FROM cxcTransaccionesD");
            connection.Execute("DELETE FROM accountTerm");
            connection.Execute("DELETE FROM TempTransaccion");
            connection.Execute("DELETE FROM genTipoPago");
            connection.Execute("DELETE FROM banBancos");
            connection.Execute("DELETE FROM Route");
            connection.Execute("DELETE FROM vw_RouteConfig");
            connection.Execute("DELETE FROM vw_Routes");
            connection.Execute("DELETE FROM vw_Config");
            connection.Execute("DELETE FROM vw_EcommerceUsers");
            connection.Execute("DELETE FROM genAttribute");
            connection.Execute("DELETE FROM ComboBoxValues");
            connection.Execute("DELETE FROM vw_Contact");
            connection.Execute("DELETE FROM vw_LogVisitSalesRep");
            connection.Execute("DELETE FROM genGPSData");
            connection.Execute("DELETE FROM accountLogXref");
            connection.Execute("DELETE FROM vw_itemPromotion");
            connection.Execute("DELETE FROM UserLog");
            connection.Execute("DELETE FROM genTalonario");
            connection.Execute("DELETE FROM AccountRep");
            connection.Execute("DELETE FROM WishList");
            connection.Execute("DELETE FROM vw_PriceList");
            connection.Execute("DELETE FROM AppDevice");
            connection.Execute("DELETE FROM intUrlWebServices");
            connection.Execute("DELETE FROM intEquivalencia");
            connection.Execute("DELETE FROM accountExcludeItemXref");
            connection.Execute("DELETE FROM CustomField");
            connection.Execute("DELETE FROM intParameterUrlWebService");
            connection.Execute("DELETE FROM genDepartamento");
            connection.Execute("DELETE FROM vw_currencyRates");
            connection.Execute("DELETE FROM genCurrency");
            connection.Execute("DELETE FROM genSucursal");
            connection.Execute("DELETE FROM genTariffs");
            connection.Execute("DELETE FROM contactAddress");
            connection.Execute("DELETE FROM PushNotifications");
            connection.Execute("DELETE FROM vw_Tariffs");
            connection.Execute("DELETE FROM vw_paymentGatewayByTenant");
            connection.Execute("DELETE FROM ResultCustomerGroupAccountXref");
            connection.Execute("DELETE FROM ResultCustomerGroupPrice");
            connection.Execute("DELETE FROM ResultInventory");
            connection.Execute("DELETE FROM ResultItemGroup");
            connection.Execute("DELETE FROM ResultItem");
            connection.Execute("DELETE FROM ShoppingCar");
            connection.Execute("DELETE FROM TamanoDeVentaPorItem");
            connection.Execute("DELETE FROM itemUM");
            connection.Execute("DELETE FROM genCountry");
            connection.Execute("DELETE FROM CreditCard");
        }
        public clienteModel SelectCliente(int accountId)
        {
            return connection.Table<clienteModel>().Where(i => i.accountId == accountId).FirstOrDefault();
        }
        /// <summary>
        /// Customers of the tenant whose sincronizado flag is still false, from every creator.
        /// </summary>
        public List<clienteModel> GetPendingClient(int tenantId)
        {
            return connection.Table<clienteModel>().Where(i => i.sincronizado == false && i.tenantId == tenantId).ToList();
        }
        public void UpdateImageItem(vw_ImagenesProducto imagen)
        {
            var updateitem = connection.Table<vw_ImagenesProducto>().Where(a=>a.genImagenesProductoId == imagen.genImagenesProductoId).FirstOrDefault();
            if (updateitem == null)
            {
                Insert(imagen);
            }
            else
            {
                int _Id = updateitem.Id;
                updateitem = imagen;
                updateitem.Id = _Id;
                Update(updateitem);
            }
        }
        public int InsertItemImage(vw_ImagenesProducto contacto)
        {
            return connection.Insert(contacto);
        }
        public List<vw_ImagenesProducto> GetItemImages()
        {
            return connection.Table<vw_ImagenesProducto>().OrderBy(c => c.itemId).ToList();
        }
        public List<vw_ImagenesProducto> GetItemImage(int IDItem)
        {
            return connection.Table<vw_ImagenesProducto>().Where(c => c.itemId == IDItem).ToList();
        }
        public vw_ImagenesProducto GetItemImagen(int IDItem)
        {
            return connection.Table<vw_ImagenesProducto>().Where(c => c.itemId == IDItem).FirstOrDefault();
        }
        public void UpdateListPrice(vw_PriceList listprice)
        {
            var d = connection.Table<vw_PriceList>().Where(a => a.rowid == listprice.rowid).FirstOrDefault();
            if (d == null)
            {
                Insert(listprice);
            }
            else
            {
                int id = d.Id;
                d = listprice;
                d.Id = id;
                Update(d);
            }
        }
        public void CleanListPrice()
        {
            connection.Execute("DELETE FROM vw_PriceList");
        }
        public void UpdateDepartamento(genDepartamento departamento)
        {
            var d = connection.Table<genDepartamento>().Where(a => a.genDepartamentoId == departamento.genDepartamentoId).FirstOrDefault();
            if (d == null)
            {
                Insert(departamento);
            }
            else
            {
                int id = d.Id;
                d = departamento;
                d.Id = id;
                Update(departamento);
            }
        }
        public void UpdateCatalogo(vw_Catalogo catalogo)
        {
            var d = connection.Table<vw_Catalogo>().Where(a => a.genCatalogoId == catalogo.genCatalogoId).FirstOrDefault();
            if (d == null)
            {
                Insert(catalogo);
            }
            else
            {
                int id = d.Id;
                d = catalogo;
                d.Id = id;
                Update(d);
            }
        }
        public List<vw_Catalogo> GetArbol(int tenantId)
        {
            var list = new List<vw_Catalogo>();
            var lists = connection.Table<vw_Catalogo>().Where(a=>a.tenantId==tenantId&&a.activeDepartamento==true).Select(c => c.genDepartamentoId).Distinct().ToList();
            foreach(var i in lists)
            {
                var x = connection.Table<vw_Catalogo>().Where(a => a.genDepartamentoId == i && a.activeDepartamento == true).FirstOrDefault();
                list.Add(x);
            }
            return list.OrderBy(d => d.Departamento).ToList();
        }
        public List<vw_Catalogo> GetAllTree()
        {
            return connection.Table<vw_Catalogo>().Select(a => a).ToList();
        }
        public int InsertArbolCatalogo(vw_Catalogo arbol)
        {
            return connection.Insert(arbol);
        }
        public void UpdateTerm(accountTerm term)
        {
            var t = connection.Table<accountTerm>().Where(a => a.accountTermId == term.accountTermId).FirstOrDefault();

            if (t == null)
            {
                Insert(term);
            }
            else
            {
                int Id = t.Id;
                t = term;
                t.Id = Id;
                Update(t);
            }
        }
        /// <summary>
        /// Upsert keyed on accountId and tenantId. The stored visited flag is copied onto the
        /// incoming customer first, so a refresh does not clear a visit already marked on the
        /// device; the local Id is kept as well.
        /// </summary>
        public void UpdateCustomer(clienteModel customer)
        {
            var customers = connection.Table<clienteModel>().Where(a => a.accountId == customer.accountId&&a.tenantId==customer.tenantId).FirstOrDefault();
            if (customers == null)
            {
                Insert(customer);
            }
            else
            {
                customer.visited = customers.visited;
                int id = customers.Id;
                customers = customer;
                customers.Id = id;
                Update(customers);
            }
        }

        /// <summary>
        /// Same body as UpdateCustomer: the clienteModel upsert keyed on accountId and tenantId
        /// that keeps visited and the local Id.
        /// </summary>
        public void UpdateUserLog(clienteModel customer)
        {
            var customers = connection.Table<clienteModel>().Where(a => a.accountId == customer.accountId && a.tenantId==customer.tenantId).FirstOrDefault();
            if (customers == null)
            {
                Insert(customer);
            }
            else
            {
                customer.visited = customers.visited;
                int id = customers.Id;
                customers = customer;
                customers.Id = id;
                Update(customers);
            }
        }
        
        /// <summary>
        /// Unsynced customers of this tenant created by this user only, unlike GetPendingClient
        /// which ignores the creator.
        /// </summary>
        public List<clienteModel> GetCustomerPendingSync(int tenantId, int userLoginId)
        {
            return connection.Table<clienteModel>().Where(a => a.tenantId == tenantId && a.createdById == userLoginId && a.sincronizado == false).ToList();
        }
        /// <summary>
        /// Finds the customer by local Id, sets visited to true and returns the number of rows
        /// updated; this flag is what UpdateCustomer later preserves.
        /// </summary>
        public int MarkedAccountById(int Id)
        {
            var client = connection.Table<clienteModel>().Where(a => a.Id == Id).FirstOrDefault();
            client.visited = true;
            return connection.Update(client);
        }
        public int InsertClienteModelo(clienteModel modeloCliente)
        {
            return connection.Insert(modeloCliente);
        }
        public clienteModel GetClient(int id)
        {
            return connection.Table<clienteModel>().Where(a => a.Id == id).FirstOrDefault();
        }
        public clienteModel GetClientByContact(int contactId)
        {
            return connection.Table<clienteModel>().Where(a => a.contactId == contactId).FirstOrDefault();
        }
        /// <summary>
        /// Highest local Id in the customer table; DefaultIfEmpty makes an empty table return 0
        /// rather than throw.
        /// </summary>
        public int GetLastCliente()
        {
            return connection.Table<clienteModel>().Select(c => c.Id).DefaultIfEmpty(0).Max();
        }
        /// <summary>
        /// Writes the customer only while it is unsynced; a synced customer is left unchanged and 0
        /// is returned, otherwise the updated row count.
        /// </summary>
        public int UpdateClienteModelo(clienteModel modeloCliente)
        {
            int resultado = 0;
            if (!modeloCliente.sincronizado)
                resultado = connection.Update(modeloCliente);
            return resultado;
        }
        /// <summary>
        /// Deletes only unsynced customers and then returns 1 without checking how many rows the
        /// delete removed; a synced customer returns 0 and stays.
        /// </summary>
        public int DeleteClienteModelo(clienteModel modeloCliente)
        {
            int resultado = 0;

            if (!modeloCliente.sincronizado)
            {
                connection.Delete(modeloCliente);
                resultado = 1;
            }

            return resultado;
        }
        /// <summary>
        /// Performs an Update, not a delete, under the same unsynced-only rule, returning the
        /// updated row count or 0.
        /// </summary>
        public int DeletePosition(clienteModel modeloCliente)
        {
            int resultado = 0;
            if (!modeloCliente.sincronizado)
            {
                resultado = connection.Update(modeloCliente);
            }
            return resultado;
        }
        public List<clienteModel> GetClienteModelo(int IDCliente)
        {
            return connection.Table<clienteModel>().Where(i => i.Id == IDCliente).ToList();
        }
        public clienteModel GetCustomerById(int IDCliente)
        {
            return connection.Table<clienteModel>().Where(i => i.Id == IDCliente).FirstOrDefault();
        }
        /// <summary>
        /// Filters on the local Id equal to ParentId, so the list holds at most the one customer
        /// with that Id.
        /// </summary>
        public List<clienteModel> GetSucursales(int ParentId)
        {
            return connection.Table<clienteModel>().Where(i => i.Id == ParentId).ToList();
        }
        public List<clienteModel> GetAccountId(int accountId)
        {
            return connection.Table<clienteModel>().Where(i => i.accountId == accountId).ToList();
        }
        /// <summary>
        /// Gives 1 when the customer with that local Id exists and is unsynced, otherwise 0.
        /// </summary>
        public int ClientSincro(int IDCliente)
        {
            return connection.Table<clienteModel>().Where(i => i.Id == IDCliente && i.sincronizado == false).ToList().Count;
        }
        /// <summary>
        /// Sorts an in-memory list: 1 by accountId, 2 by creditLine, 3 by companyName, 4 by
        /// addressLine. Any other value returns an empty list, not the input list.
        /// </summary>
        public List<clienteModel> OrderClient(int obj, List<clienteModel> accounts)
        {
            var list = new List<clienteModel>();
            switch (obj)
            {
                case 1:
                    list = accounts.OrderBy(c => c.accountId).ToList();
                    break;
                case 2:
                    list = accounts.OrderBy(c => c.creditLine).ToList();
                    break;
                case 3:
                    list = accounts.OrderBy(c => c.companyName).ToList();
                    break;
                case 4:
                    list = accounts.OrderBy(c => c.addressLine).ToList();
                    break;
            }
            return list;
        }
        /// <summary>
        /// Picks active customers of the user's tenant by role id: 2 returns all of them, 5 returns
        /// those managed by the user plus those the user created that have no manager, 7 returns
        /// those of the user's accountRepId. Any other role id returns an empty list.
        /// </summary>
        public List<clienteModel> GetClienteModelos(UserLog user)
        {
            var list = new List<clienteModel>();
            switch (user.userLoginRoleId)
            {
                case 2:
                    list = connection.Table<clienteModel>().Where(a => a.tenantId == user.tenantId && a.active == true).ToList();
                    break;
                case 5:
                    list = connection.Table<clienteModel>().Where(a => (a.accountSalesManagerId == user.userLoginId || (a.createdById == user.userLoginId && a.accountSalesManagerId == null)) && a.tenantId == user.tenantId && a.active == true).ToList();
                    break;
                case 7:
                    list = connection.Table<clienteModel>().Where(a => a.accountRepId == user.accountRepId && a.tenantId == user.tenantId && a.active == true).ToList();
                    break;
            }
                    return list;
        }
        /// <summary>
        /// Same four sort keys as OrderClient, but reads from the table and always filters by the
        /// user's accountRepId, tenant and active flag whatever the role; other obj values give an
        /// empty list.
        /// </summary>
        public List<clienteModel> GetOrderBy(int obj, UserLog user)
        {
            List<clienteModel> ordered = new List<clienteModel>();
            switch (obj)
            {
                case 1:
                    ordered = connection.Table<clienteModel>().Where(a => a.accountRepId == user.accountRepId && a.tenantId == user.tenantId && a.active == true).OrderBy(c => c.accountId).ToList();
                    break;
                case 2:
                    ordered = connection.Table<clienteModel>().Where(a => a.accountRepId == user.accountRepId && a.tenantId == user.tenantId && a.active == true).OrderBy(c => c.creditLine).ToList();
                    break;
                case 3:
                    ordered = connection.Table<clienteModel>().Where(a => a.accountRepId == user.accountRepId && a.tenantId == user.tenantId && a.active == true).OrderBy(c => c.companyName).ToList();
                    break;
                case 4:
                    ordered = connection.Table<clienteModel>().Where(a => a.accountRepId == user.accountRepId && a.tenantId == user.tenantId && a.active == true).OrderBy(c => c.addressLine).ToList();
                    break;
            }
            return ordered;
        }
        /// <summary>
        /// companyName and addressLine are substring matches; the other four columns must equal the
        /// text exactly. Results are ordered by local Id.
        /// </summary>
        public List<clienteModel> GetBusquedaCliente(string name)
        {
            return connection.Table<clienteModel>().Where(i => i.companyName.Contains(name) || i.addressLine.Contains(name) || i.Id.Equals(name) || i.creditLine.Equals(name) || i.email.Equals(name) || i.emailAlt.Equals(name)).OrderBy(c => c.Id).ToList();
        }
        /// <summary>
        /// Exact companyName match; the first row returned wins when names repeat.
        /// </summary>
        public clienteModel GetCustomerByName(string name)
        {
            return connection.Table<clienteModel>().Where(a => a.companyName.Equals(name)).FirstOrDefault();
        }
        /// <summary>
        /// Counts customers whose chosen column equals the text ignoring case, with numero
        /// selecting the column: 1 companyName, 2 email, 3 emailAlt, 4 number, 5 number2, 6 name, 7
        /// addressLine. Any other numero returns 0.
        /// </summary>
        public int GetBusquedaClientes(string name, int numero)
        {
            int count = 0;
            switch (numero)
            {
                case 1:
                    count = connection.Table<clienteModel>().Where(i => i.companyName.ToUpper().Equals(name.ToUpper())).ToList().Count();
                    break;
                case 2:
                    count = connection.Table<clienteModel>().Where(i => i.email.ToUpper().Equals(name.ToUpper())).ToList().Count();
                    break;
                case 3:
                    count = connection.Table<clienteModel>().Where(i => i.emailAlt.ToUpper().Equals(name.ToUpper())).ToList().Count();
                    break;
                case 4:
                    count = connection.Table<clienteModel>().Where(i => i.number.ToUpper().Equals(name.ToUpper())).ToList().Count();
                    break;
                case 5:
                    count = connection.Table<clienteModel>().Where(i => i.number2.ToUpper().Equals(name.ToUpper())).ToList().Count();
                    break;
                case 6:
                    count = connection.Table<clienteModel>().Where(i => i.name.ToUpper().Equals(name.ToUpper())).ToList().Count();
                    break;
                case 7:
                    count = connection.Table<clienteModel>().Where(i => i.addressLine.ToUpper().Equals(name.ToUpper())).ToList().Count();
                    break;
            }
            return count;
        }
        public int InsertVw_Contact(Renmetor.Modelo.SQL.vw_Tenant contacto)
        {
            return connection.Insert(contacto);
        }
        public List<Renmetor.Modelo.SQL.vw_Tenant> GetVw_Contact(int id)
        {
            return connection.Table<Renmetor.Modelo.SQL.vw_Tenant>().Where(c => c.tenantId == id).ToList();
        }
        /// <summary>
        /// Despite returning bool, this only reports whether a row with the same tenantId is
        /// already stored; it reads nothing else from info.
        /// </summary>
        public bool GetTenantInfo(Renmetor.Modelo.SQL.vw_TenantInfo info)
        {
            var info1 = connection.Table<Renmetor.Modelo.SQL.vw_TenantInfo>().Where(a => a.tenantId == info.tenantId).FirstOrDefault();
            if (info1 != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Upsert keyed on itemId, so the product table keeps one row per item through this method,
        /// and only the local Id survives an update.
        /// </summary>
        public void UpdateItem(ordenModel item)
        {
            var item1 = connection.Table<ordenModel>().Where(a => a.itemId == item.itemId).FirstOrDefault();
            if (item1 == null)
            {
                Insert(item);
            }
            else
            {
                int id = item1.Id;
                item1 = item;
                item1.Id = id;
                Update(item1);
            }
        }
        public ordenModel GetProduct(string code)
        {
            return connection.Table<ordenModel>().Where(a => a.code.Equals(code)).FirstOrDefault();
        }
        public int InsertOrden(ordenModel orden)
        {
            return connection.Insert(orden);
        }
        public List<ordenModel> GetDataModelo(int IDItem)
        {
            return connection.Table<ordenModel>().Where(c => c.itemId == IDItem).ToList();
        }
        public ordenModel SelectOrdenModel(int itemId)
        {
            return connection.Table<ordenModel>().Where(c => c.itemId == itemId).FirstOrDefault();
        }
        /// <summary>
        /// Only active products of the user's tenant with a listPrice above 0; items with no price
        /// never appear here.
        /// </summary>
        public List<ordenModel> GetOrdenModelos(UserLog user)
        {
            return connection.Table<ordenModel>().Where(a => a.tenantId == user.tenantId && a.active == true && a.listPrice > 0).ToList();
        }
        /// <summary>
        /// Takes the 50 rows with the highest itemId from all tenants, with no active or price
        /// filter.
        /// </summary>
        public List<ordenModel> GetOrdenModelosTop5()
        {
            return connection.Table<ordenModel>().OrderByDescending(c => c.itemId).Take(50).ToList();
        }
        public List<ordenModel> GetProduct()
        {
            return connection.Table<ordenModel>().Select(a => a).ToList();
        }
        /// <summary>
        /// Text that parses as an int searches itemId, otherwise text that parses as a decimal
        /// searches listPrice, otherwise an exact name match is used. Example: "12" finds item 12
        /// and never a price of 12, "12.50" searches prices, "abc" searches names; decimal parsing
        /// follows the device culture.
        /// </summary>
        public List<ordenModel> SearchProduct(string searchText)
        {
            decimal search;
            int id;
            bool isID = int.TryParse(searchText, out id);
            var isPrice = decimal.TryParse(searchText, out search);
            var list = new List<ordenModel>();
            if (isID)
            {
                list = connection.Table<ordenModel>().Where(a => a.itemId == id).ToList();
            }
            else if (isPrice)
            {
                list = connection.Table<ordenModel>().Where(a => a.listPrice == search).ToList();
            }
            else
            {
                list = connection.Table<ordenModel>().Where(a => a.name.Equals(searchText)).ToList();
            }
            return list;
        }
        public List<ordenModel> GetItemByDeparment(int genCatalogoId)
        {
            return connection.Table<ordenModel>().Where(c => c.genCatalogoId == genCatalogoId).ToList();
        }
        public List<ordenModel> GetProductModelos(int id)
        {
            return connection.Table<ordenModel>().Where(c => c.itemId == id).ToList();
        }
        public ordenModel GetProductDetail(int id)
        {
            return connection.Table<ordenModel>().Where(c => c.itemId == id).FirstOrDefault();
        }
        public List<ordenModel> ProductosRelacionados(int idCatalogo)
        {
            return connection.Table<ordenModel>().Where(c => c.genCatalogoId == idCatalogo).ToList();
        }
        /// <summary>
        /// Upsert keyed on orderHeaderId. New orders are inserted as given. An existing order keeps
        /// its local Id and correo, is marked sincro true, and gets FechaCreacion rewritten from
        /// the stored insertDateTime in dd/MM/yyyy form, so these three fields never come from the
        /// incoming object.
        /// </summary>
        public void UpdateOrder(orderHeader order)
        {
            var ord = connection.Table<orderHeader>().Where(a => a.orderHeaderId == order.orderHeaderId).FirstOrDefault();
            if (ord == null)
            {
                Insert(order);
            }
            else
            {
                int Id = ord.Id;
                order.correo = ord.correo;
                order.sincro = true;
                order.FechaCreacion = ord.insertDateTime.ToString("dd/MM/yyyy");
                ord = order;
                ord.Id = Id;
                Update(ord);
            }
        }
        public int InsertOrdenHeader(orderHeader orden)
        {
            return connection.Insert(orden);
        }
        public orderHeader GetOrderHeader(int id)
        {
            return connection.Table<orderHeader>().Where(c => c.orderHeaderId == id).FirstOrDefault();
        }
        public List<orderHeader> GetOrdenHeader(int id)
        {
            return connection.Table<orderHeader>().Where(c => c.orderHeaderId == id).ToList();
        }
        /// <summary>
        /// All orders of the account, newest orderHeaderId first; callers wanting only the last
        /// amount take the first element.
        /// </summary>
        public List<orderHeader> GetLastAmount(int id)
        {
            return connection.Table<orderHeader>().Where(c => c.accountId == id).OrderByDescending(c => c.orderHeaderId).ToList();
        }
        /// <summary>
        /// Upsert keyed on orderDetailId; the stored row's local Id and accountId are kept, every
        /// other column comes from the incoming detail.
        /// </summary>
        public void UpdateOrderDetail(orderDetail order)
        {
            var o = connection.Table<orderDetail>().Where(a => a.orderDetailId == order.orderDetailId).FirstOrDefault();
            if (o == null)
            {
                Insert(order);
            }
            else
            {
                int id = o.Id;
                int accounts = o.accountId;
                o = order;
                o.Id = id;
                o.accountId = accounts;
                Update(o);
            }
        }     
        /// <summary>
        /// Closes the connection; any call made on this instance afterwards fails.
        /// </summary>
        public void Dispose()
        {
            this.connection.Dispose();
        }
        #region BASE
        /// <summary>
        /// Item1 is the row count the connection reports and Item2 is source.Id read after the
        /// insert, so whatever the insert assigns to Id shows up there.
        /// </summary>
        public Tuple<int, int> Insert<TEntity>(TEntity source) where TEntity : BaseModel
        {
            return new Tuple<int, int>(this.connection.Insert(source), source.Id);
        }
        /// <summary>
        /// Deletes by the object's key and returns the row count with the Id the object carried.
        /// </summary>
        public Tuple<int, int> Delete<TEntity>(TEntity source) where TEntity : BaseModel
        {
            return new Tuple<int, int>(this.connection.Delete(source), source.Id);
        }
        /// <summary>
        /// With no predicate the whole table is returned; otherwise the expression is applied to
        /// the table query before loading.
        /// </summary>
        public List<TEntity> GetList<TEntity>(Expression<Func<TEntity, bool>> expression = null) where TEntity : BaseModel
        {
            if (expression == null)
                return this.connection.Table<TEntity>().ToList();
            return this.connection.Table<TEntity>().Where(expression).ToList();
        }
        /// <summary>
        /// First matching row or null; with no predicate, the first row of the table.
        /// </summary>
        public TEntity Get<TEntity>(Expression<Func<TEntity, bool>> expression = null) where TEntity : BaseModel
        {
            if (expression == null)
                return this.connection.Table<TEntity>().FirstOrDefault();
            return this.connection.Table<TEntity>().Where(expression).FirstOrDefault();
        }
        /// <summary>
        /// Last matching row in the order rows come back, or null; with no predicate, the last row
        /// of the table.
        /// </summary>
        public TEntity GetLast<TEntity>(Expression<Func<TEntity, bool>> expression = null) where TEntity : BaseModel
        {
            if (expression == null)
                return this.connection.Table<TEntity>().LastOrDefault();
            return this.connection.Table<TEntity>().Where(expression).LastOrDefault();
        }
        /// <summary>
        /// Item1 is the number of rows updated, so 0 means no stored row carried that key; Item2
        /// echoes source.Id.
        /// </summary>
        public Tuple<int, int> Update<TEntity>(TEntity source) where TEntity : BaseModel
        {
            return new Tuple<int, int>(this.connection.Update(source), source.Id);
        }
        /// <summary>
        /// All rows go in one transaction, so a failure rolls the batch back and the exception
        /// reaches the caller; true is returned whenever no exception occurs.
        /// </summary>
        public bool InsertList<TEntity>(List<TEntity> source) where TEntity : BaseModel
        {
            this.connection.InsertAll(source, runInTransaction: true);
            return true;
        }
        /// <summary>
        /// Replaces the table contents: DeleteAll runs first on its own, then the insert runs in
        /// its own transaction, so an insert that fails leaves the table empty.
        /// </summary>
        public bool InsertListNew<TEntity>(List<TEntity> source) where TEntity : BaseModel
        {
            this.connection.DeleteAll<TEntity>();
            this.connection.InsertAll(source, runInTransaction: true);
            return true;
        }
        /// <summary>
        /// Deletes one row per call with no surrounding transaction, so an exception midway leaves
        /// the earlier deletions done; returns true when every call completes.
        /// </summary>
        public bool DeleteList<TEntity>(List<TEntity> source) where TEntity : BaseModel
        {
            foreach (var item in source)
            {
                this.connection.Delete(item);
            }
            return true;
        }
        #endregion
    }
}
