/*
 * Reads status from a database server over HTTP and shapes it into contract objects or raw JSON.
 * The base address is resolved once, on first use, from system properties, and every endpoint
 * address is derived from it. Requests are blocked on with Result, so each public method runs
 * synchronously and request failures surface as exceptions. Database listings merge the server's
 * loaded databases with its full name list, and the unloaded ones are pinged in the background.
 */
namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Threading.Tasks;
    using System.ComponentModel.Composition;
    using global::ZaldeVio.Contracts.SystemMonitor.Model.Domain;
    using global::ZaldeVio.Contracts.SystemMonitor.Model.Services;
    using global::ZaldeVio.Framework;
    using global::ZaldeVio.Framework.InternalServices;
    using global::ZaldeVio.Plugin.SystemMonitor.Wrappers;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    [Export(typeof(IDatabase))]
    public class RavenDatabase : IDatabase
    {
        private readonly Lazy<Uri> _ravenBaseUri;
        private readonly Lazy<Uri> _ravenAdminStaticsUri;
        private readonly Lazy<Uri> _ravenSystemStaticsUri;
        private readonly Lazy<Uri> _ravenDatabasesUri;

        /// <summary>
        /// Initialisation is deferred because SystemProperties is set by property import after the
        /// constructor runs, so building the URIs here would read it before it is set.
        /// </summary>
        public RavenDatabase()
        {
            _ravenBaseUri = new Lazy<Uri>(InitRavenBaseUri);
            _ravenAdminStaticsUri = new Lazy<Uri>(() => BuildRavenStatsUri("admin/stats"));
            _ravenSystemStaticsUri = new Lazy<Uri>(() => BuildRavenStatsUri("stats"));
            _ravenDatabasesUri = new Lazy<Uri>(() => BuildRavenStatsUri("databases"));
        }

        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        public Uri Url { get { return _ravenBaseUri.Value; } }

        public DatabaseInstance GetDatabaseInfo()
        {
            var ravenRawAdminStats = JObject.Parse(WebRequestWrapper.PerformGetRequestAsStringAsync(_ravenAdminStaticsUri.Value).Result);
            var memento = ravenRawAdminStats["Memory"];
            var uptime = ravenRawAdminStats["Uptime"].ToObject<TimeSpan>();
            // Uptime is shown as total hours, padded to at least two digits, then minutes and
            // seconds: 27 h 5 min 9 s becomes "27:05:09" and 1 h 30 min becomes "01:30:00".
            var databaseInstance = new DatabaseInstance
                {
                    Requests = ravenRawAdminStats["TotalNumberOfRequests"].ToObject<long>(),
                    Uptime = string.Format("{0:00}:{1}", (long)uptime.TotalHours, uptime.ToString(@"mm\:ss")),
                    CacheMemory = memento["DatabaseCacheSizeInMB"].ToObject<decimal>(),
                    ManagedMemory = memento["ManagedMemorySizeInMB"].ToObject<decimal>(),
                    TotalMemory = memento["TotalProcessMemorySizeInMB"].ToObject<decimal>()
                };

            var ravenRawDatabases = WebRequestWrapper.PerformGetRequestAsStringAsync(_ravenDatabasesUri.Value).Result;
            // LoadedDatabases holds only the databases the server currently has loaded, whereas
            // the databases response read above lists every name.
            var ravenRawLoadedDatabases = ravenRawAdminStats["LoadedDatabases"].ToObject<System.Collections.Generic.List<JObject>>();

            databaseInstance.AddDatabases(ravenRawLoadedDatabases.Select(i => new DatabaseInfo
                {
                        Name = i["Name"].ToObject<string>(),
                        Documents = i["CountOfDocuments"].ToObject<long>(),
                        IndexSize = i["IndexStorageSize"].ToObject<long>(),
                        RequestsPerSecond = i["RequestsPerSecond"].ToObject<decimal>(),
                        StorageSize = i["TransactionalStorageSize"].ToObject<long>(),
                        TotalSize = i["TotalDatabaseSize"].ToObject<long>(),
                        LastActivity = i["LastActivity"].ToObject<DateTime>(),
                        IsOnline = true
                }));

            var onlineDatabases = databaseInstance.Databases.Select(i => i.Name);
            // ToList fixes the offline names now, because onlineDatabases is a deferred view over
            // databaseInstance.Databases, which the second AddDatabases call extends. Example:
            // names A, B, C with A and C loaded gives [B].
            var offlineDatabases =
                JArray.Parse(ravenRawDatabases).ToObject<string[]>().Where(db => !onlineDatabases.Contains(db)).ToList();

            if (offlineDatabases.Any())
            {
                // The pings are not awaited, so this method returns without waiting for them and a
                // ping failure does not reach the caller.
                TaskEx.Run(() => PingDatabases(offlineDatabases));
            }

            // Unloaded databases get only a name and the current local time as LastActivity, and
            // every other figure stays at its default.
            databaseInstance.AddDatabases(offlineDatabases.Select(i => new DatabaseInfo
                {
                    Name = i,
                    LastActivity = DateTime.Now
                }));

            return databaseInstance;
        }

        public JObject GetRawJsonStats(bool fullStats)
        {
            var jObject = new JObject
            {
                { "adminStats", JObject.Parse(WebRequestWrapper.PerformGetRequestAsStringAsync(_ravenAdminStaticsUri.Value).Result) },
                { "systemStats", JObject.Parse(WebRequestWrapper.PerformGetRequestAsStringAsync(_ravenSystemStaticsUri.Value).Result) }
            };

            var databases = JsonConvert.DeserializeObject<System.Collections.Generic.List<string>>(WebRequestWrapper.PerformGetRequestAsStringAsync(_ravenDatabasesUri.Value).Result);
            var databasesJObjects = new ConcurrentBag<JObject>();
            // Per-database stats are fetched in parallel into a thread-safe bag, so the order of
            // the "databases" array need not match the server's name list.
            Parallel.ForEach(databases, db => databasesJObjects.Add(GetRawJsonDatabaseStats(db, fullStats)));
            jObject["databases"] = JArray.FromObject(databasesJObjects);

            return jObject;
        }

        public void Defragment(string databaseName)
        {
            // Unlike the stats URIs, this path sits at the server root and ignores any path in the
            // base address; the database name is passed as the query value.
            var builder = new UriBuilder(_ravenBaseUri.Value.Scheme, _ravenBaseUri.Value.Host, _ravenBaseUri.Value.Port, "admin/compact") { Query = "database={0}".Fmt(databaseName) };
            WebRequestWrapper.PerformEmptyContentPostRequest(builder.Uri);
        }

        private void PingDatabases(System.Collections.Generic.IEnumerable<string> databases)
        {
            // The requests run one after another, each waited on before the next, and their
            // responses are discarded.
            databases.ToList().Each(db => WebRequestWrapper.PerformGetRequestAsStringAsync(BuildDatabaseStatsUri("/databases/{0}/stats".Fmt(db))).Wait());
        }

        private JObject GetRawJsonDatabaseStats(string db, bool fullStatus)
        {
            var jObject = new JObject();
            jObject["stats"] = JObject.Parse(WebRequestWrapper.PerformGetRequestAsStringAsync(BuildDatabaseStatsUri("/databases/{0}/stats".Fmt(db))).Result);
            jObject["details"] = JArray.Parse(WebRequestWrapper.PerformGetRequestAsStringAsync(BuildDatabaseStatsUri("/databases/{0}/admin/detailed-storage-breakdown".Fmt(db))).Result);
            jObject["storageSizes"] = JObject.Parse(WebRequestWrapper.PerformGetRequestAsStringAsync(BuildDatabaseStatsUri("/databases/{0}/database/storage/sizes".Fmt(db))).Result);

            // A fourth request, stored under docCounts, is made only when fullStatus is true.
            if (fullStatus)
            {
                jObject["docCounts"] = JObject.Parse(WebRequestWrapper.PerformGetRequestAsStringAsync(BuildDatabaseStatsUri("/databases/{0}/debug/sl0w-d0c-c0unts".Fmt(db))).Result);
            }
            return jObject;
        }

        private Uri InitRavenBaseUri()
        {
            // An external database URL takes precedence; a null, empty or whitespace value falls
            // back to the local server.
            var url = SystemProperties.Get<string>(DefaultSystemProperties.ExternalDatabaseUrl, default(string));
            if (string.IsNullOrWhiteSpace(url))
            {
                // The fallback is plain HTTP to localhost on the port from the DatabasePort
                // property, and a non-numeric value makes Convert.ToInt32 throw FormatException.
                return new UriBuilder(
                        Uri.UriSchemeHttp,
                        "localhost",
                        Convert.ToInt32(SystemProperties.Get<string>(DefaultSystemProperties.DatabasePort, default(string)))).Uri;

            }

            return new Uri(url);
        }

        private Uri BuildRavenStatsUri(string path)
        {
            var uriBuilder = new UriBuilder(_ravenBaseUri.Value.Scheme, _ravenBaseUri.Value.Host, _ravenBaseUri.Value.Port);
            // Joins the base path and the relative path with exactly one slash: base path /raven/
            // and "admin/stats" give /raven/admin/stats, and a root base path gives /admin/stats.
            uriBuilder.Path = "{0}/{1}".Fmt(_ravenBaseUri.Value.AbsolutePath.TrimEnd('/'), path.TrimStart('/'));

            return uriBuilder.Uri;
        }

        private Uri BuildDatabaseStatsUri(string path)
        {
            var uriBuilder = new UriBuilder(_ravenBaseUri.Value.Scheme, _ravenBaseUri.Value.Host, _ravenBaseUri.Value.Port);
            // Leading slashes on the given path are dropped, so "/databases/x/stats" under a root
            // base path becomes /databases/x/stats without a doubled slash.
            uriBuilder.Path = "{0}/{1}".Fmt(_ravenBaseUri.Value.AbsolutePath.TrimEnd('/'), path.TrimStart('/'));

            return uriBuilder.Uri;
        }
    }
}
