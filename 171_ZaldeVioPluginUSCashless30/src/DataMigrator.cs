/*
 * Copies a lane's PedInformation and StoreInfo documents from an older database into the current
 * persistence store, reading them as JSON over a local HTTP endpoint. MigrateOldDatabaseIfNeeded
 * uses the imported persistence to open one session. Both helpers stage their records in that
 * session, and it is saved once at the end. Failures are logged at debug level and swallowed
 * rather than passed to the caller.
 */
using System.ComponentModel.Composition;
using System.Net;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using Newtonsoft.Json;

namespace ZaldeVio.Plugin.US.Cashless30
{
	[Export(typeof(IDataMigrator))]
    public class DataMigrator : IDataMigrator
    {
        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IPersistence Persistence { get; set; }

        public void MigrateOldDatabaseIfNeeded(string laneNumber)
        {
            try
            {
                // An existing PedInformation record for this lane counts as proof that migration
                // is done, so later calls return here without any download.
                using (var session = Persistence.OpenSession())
                {
                    //Only migrate if the new database does not contain any records
                    if (session.Load<PedInformation>("PedInformation/{0}".Fmt(laneNumber)) != null)
                        return;

                    Logger.WriteDebug("Starting migration from old Cashless database.");

                    MigratePedInformation(session, laneNumber);
                    // Each helper catches its own errors. A failed PedInformation download still
                    // lets StoreInfo migrate, and SaveChanges then commits whatever was staged.
                    MigrateStoreInfo(session, laneNumber);
                    
                    // Nothing the helpers staged is written until this call.
                    session.SaveChanges();

                    Logger.WriteDebug("Old Cashless database migrated successfully.");
                }
            }
            catch (System.Exception ex)
            {
                Logger.WriteDebug("Could not migrate old database.", ex);
            }
        }

        private void MigratePedInformation(IPersistenceSession session, string laneNumber)
        {
            try
            {
                var pedInfoAddress = "http://127.0.0.1:9900/databases/cashless30/docs/PedInformation/{0}".Fmt(laneNumber);
                PedInformation pedInfo;

                //Load old record from RavenDB
                using (var webClient = new WebClient())
                {
                    // A non-success HTTP status makes DownloadString throw a WebException, which
                    // the catch below logs.
                    pedInfo = JsonConvert.DeserializeObject<PedInformation>(webClient.DownloadString(pedInfoAddress));
                }

                //Store new record into new database
                if (pedInfo != null)
                    session.Store(pedInfo, "PedInformation/" + pedInfo.LaneNumber);
            }
            catch (System.Exception ex)
            {
                Logger.WriteDebug("Could not migrate PedInformation from old database.", ex);
            }
        }

        private void MigrateStoreInfo(IPersistenceSession session, string laneNumber)
        {
            try
            {
                var storeInfoAddress = "http://127.0.0.1:9900/databases/cashless30/docs/{0}".Fmt(laneNumber);
                StoreInfo storeInfo;

                //Load old record from RavenDB
                using (var webClient = new WebClient())
                {
                    storeInfo = JsonConvert.DeserializeObject<StoreInfo>(webClient.DownloadString(storeInfoAddress));
                }

                //Store new record into new database
                if (storeInfo != null)
                    session.Store(storeInfo);
            }
            catch (System.Exception ex)
            {
                Logger.WriteDebug("Could not migrate StoreInfo from old database.", ex);
            }
        }
    }
}
