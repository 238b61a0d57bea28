/*
 * Records user activity as paired local records, an account log row and a GPS fix row, and then
 * posts both to the server. Each public action method runs SaveLogAccount, then SaveLogGPS with
 * the new account row's Id, then SyncLogGPS, then copies the server's genGPSDataId onto the
 * account row before posting it. The order matters because the account row needs the server-side
 * GPS id before it is sent. The action methods are async void and catch every exception, reporting
 * it to App Center Crashes, so callers cannot await them or see failures.
 */
using Microsoft.AppCenter.Crashes;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Services;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace Renmetor.Helpers
{
    public class LogFunctions
    {
        
        /// <summary>
        /// Reads one location fix and stores it locally, linked to the account row through
        /// accountLogId; action becomes the GPS data type id.
        /// </summary>
        public async Task<genGPSData> SaveLogGPS(UserLog user, int action, int accountLogId)
        {
            genGPSData nlog = new genGPSData();
            try
            {
                var locator = CrossGeolocator.Current;
                // The lookup is limited to five seconds; if it returns no position, nothing is
                // inserted and null is returned.
                Position position = await locator.GetPositionAsync(TimeSpan.FromSeconds(5));
                if (position == null)
                    return null;

                nlog.active = true;
                nlog.createdById = user.userLoginId;
                nlog.genGPSDataTypeId = action;
                nlog.gpsDate = DateTime.Now;
                // Zero is written here so the row carries no import id at creation.
                nlog.impGPSDataId = 0;
                nlog.latitude = position.Latitude;
                nlog.longitude = position.Longitude;
                nlog.tenantId = user.tenantId;
                nlog.accountLogXrefId = accountLogId;
                nlog.insertDateTime = DateTime.Now;

                using (DataAcces dt = new DataAcces())
                {
                    dt.Insert(nlog);
                }


            }
            catch (Exception e)
            {
                // The error is reported and then rethrown, so the calling action method's own
                // catch handles it.
                Crashes.TrackError(e);
                throw;
            }
            return nlog;
        }

        /// <summary>
        /// Posts the GPS row with the user's stored credentials; callers read genGPSDataId from the
        /// returned object, not from the local row.
        /// </summary>
        public async Task<genGPSData> SyncLogGPS(genGPSData log, UserLog user)
        {
            var sync = await RestClient.Post<genGPSData>("Suppliapi/LogVisitSalesRep/postGenGPSData", log, user.userName , user.password);
            return sync;
        }

        /// <summary>
        /// Builds and inserts a local account log row; log is the log type id and actionId the
        /// action id, as passed by the callers below.
        /// </summary>
        public accountLogXref SaveLogAccount(UserLog user, int log, int actionId, int accountId, decimal? amount, string country)
        {
            accountLogXref newlog = new accountLogXref();

            // The source id is fixed at 2 for every row created here.
            newlog.accountLogSourceId = 2;
            newlog.accountLogId = log;
            newlog.accountId = accountId;
            newlog.active = true;
            newlog.tenantId = user.tenantId;
            newlog.createdById = user.userLoginId;
            newlog.amount = amount;
            newlog.insertDateTime = DateTime.Now;
            newlog.actionLogId = actionId;
            newlog.orderCountry = country;
            using (DataAcces dt = new DataAcces())
            {
                // Of the log ids passed in this class, only the session id 1 is below 10, so only
                // session logging also writes a visit row. amount.Value needs a non-null amount
                // here; RegisterLogSession passes 0, while ViewInfoAction passes null but uses id
                // 20 and skips this branch.
                if (newlog.accountLogId < 10)
                {
                    vw_LogVisitSalesRep LogVisit = new vw_LogVisitSalesRep
                    {
                        accountId = newlog.accountId,
                        accountLogId = newlog.accountLogId,
                        accountRepId = user.accountRepId,
                        gpsDate = DateTime.Now,
                        tenantId = user.tenantId,
                        amount = amount.Value,
                    };
                    dt.Insert(LogVisit);
                }
                dt.Insert(newlog);
            }
            return newlog;
        }

        public async Task<accountLogXref> SyncLogAccount(accountLogXref log, UserLog user)
        {
            var sync = await RestClient.Post<accountLogXref>("Suppliapi/LogVisitSalesRep/postAccountLogXref", log, user.userName, user.password);
            return sync;
        }

        /// <summary>
        /// The location is found by matching the user's tenantId and contactId against local
        /// clienteModel rows, and that row's accountId is used for the log.
        /// </summary>
        public async void RegisterLogSession(UserLog user, bool isStart, bool isActivity = false, string social = null)
        {
            try
            {
                var selllocation = new clienteModel();
                using (DataAcces dt = new DataAcces())
                    selllocation = dt.Get<clienteModel>(c => c.tenantId == user.tenantId && c.contactId == user.contactId);

                // The local row is saved with log id 1, and the id is replaced below before
                // posting, so server and local copies differ in accountLogId.
                var log = SaveLogAccount(user, 1, 1, selllocation.accountId, 0, null);

                var gpsData = await SaveLogGPS(user, 10, log.Id);
                var gpsDataServer = await SyncLogGPS(gpsData, user);

                log.genGPSDataId = gpsDataServer.genGPSDataId;
                log.actionLogId = 1;
                // This is a default that every branch below overwrites.
                log.accountLogId = 10;
                // A non-activity call produces a session row and then makes a second call with
                // isActivity true. That gives ids 10 and 12 on start and 11 and 13 on end. The
                // second call does not recurse again because its isActivity is true.
                if (isStart == true)
                {
                    if (isActivity)
                        log.accountLogId = 12;
                    else
                    {
                        log.accountLogId = 10;
                        log.startSessionSocial = social;
                        // This call is async void and not awaited, so it runs alongside the rest
                        // of this method.
                        RegisterLogSession(user, true, true, null);
                    }
                    log.starSession = DateTime.Now;
                }
                else
                {
                    if (isActivity)
                        log.accountLogId = 13;
                    else
                    {
                        log.accountLogId = 11;
                        RegisterLogSession(user, false, true, null);
                    }
                    log.endSession = DateTime.Now;
                }

                var result = await RestClient.Post<accountLogXref>("Suppliapi/LogVisitSalesRep/postAccountLogXref", log, user.userName, user.password);
                log = null;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }
        
        public async void RegisterAction(UserLog user, int action, int accountId, decimal quantity, int? itemId)
        {
            try
            {
                // Log type 14 with action 6 marks a registered item. The quantity is stored as the
                // amount, and itemId is attached as registerId only on the posted copy.
                var log = SaveLogAccount(user, 14, 6, accountId, quantity, null);
                var gpsData = await SaveLogGPS(user, action, log.Id);
                var gpsDataServer = await SyncLogGPS(gpsData, user);

                log.genGPSDataId = gpsDataServer.genGPSDataId;
                log.registerId = itemId;

                await SyncLogAccount(log, user);

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        public async void DeleteAction(UserLog user, int action, int accountId, decimal quantity, int? itemId)
        {
            try
            {
                // Same flow as RegisterAction with log type 16 and action 3.
                var log = SaveLogAccount(user, 16, 3, accountId, quantity, null);
                var gpsData = await SaveLogGPS(user, action, log.Id);
                var gpsDataServer = await SyncLogGPS(gpsData, user);

                log.genGPSDataId = gpsDataServer.genGPSDataId;
                log.registerId = itemId;

                await SyncLogAccount(log, user);

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        public async void ModifyAction(UserLog user, int action, int accountId, decimal quantity, int? itemId)
        {
            try
            {
                // Same flow as RegisterAction with log type 17 and action 4.
                var log = SaveLogAccount(user, 17, 4, accountId, quantity, null);
                var gpsData = await SaveLogGPS(user, action, log.Id);
                var gpsDataServer = await SyncLogGPS(gpsData, user);

                log.genGPSDataId = gpsDataServer.genGPSDataId;
                log.registerId = itemId;

                await SyncLogAccount(log, user);

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        public async void FavoriteAction(UserLog user, int action, int accountId, decimal quantity, int? itemId, bool isNew)
        {
            try
            {
                // A new favorite uses log type 18 with action 6 and a removed one uses 19 with
                // action 3; for example, isNew false gives 19 and 3.
                int logId = isNew ? 18 : 19;
                int actionId = isNew ? 6 : 3;
                var log = SaveLogAccount(user, logId, actionId, accountId, quantity, null);
                var gpsData = await SaveLogGPS(user, action, log.Id);
                var gpsDataServer = await SyncLogGPS(gpsData, user);

                log.genGPSDataId = gpsDataServer.genGPSDataId;
                log.registerId = itemId;

                await SyncLogAccount(log, user);

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        public async void ViewInfoAction(UserLog user, int action, int accountId, int? itemId)
        {
            try
            {
                // Log type 20 with action 5 and a null amount; no quantity is recorded for views.
                var log = SaveLogAccount(user, 20, 5, accountId, null, null);
                var gpsData = await SaveLogGPS(user, action, log.Id);
                var gpsDataServer = await SyncLogGPS(gpsData, user);

                log.genGPSDataId = gpsDataServer.genGPSDataId;
                log.registerId = itemId;

                await SyncLogAccount(log, user);

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }
               
    }
}
