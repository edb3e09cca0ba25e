/*
 * Keeps RavenDB replication destinations for plugin databases in step with the remote microkernel
 * instances this process knows about. Setup runs lazily, and it switches replication off entirely
 * when an external database URL is configured. Otherwise it hooks instance-change, failover and
 * plugin-start events and loads the saved targets. Each request (database, assembly, node) owns a
 * map from instance name to destination. After a change, the targets are saved and the database's
 * destinations document is rewritten with one entry per URL. Each destination then gets a check
 * that clears stale source-replication records in the local database.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Extensions.Persistence;
using ZaldeVio.Framework.Microkernel.Network;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.Utility;
using Raven.Abstractions.Extensions;
using Raven.Abstractions.Replication;
using Raven.Bundles.Replication.Data;
using Raven.Client;

namespace ZaldeVio.Framework.Persistence
{
    [Export(typeof (IMicrokernelExtension))]
    [Export(typeof (IPersistenceReplicator))]
    [MicrokernelExtensionPriority(98)]
    public class PersistenceReplicator : MarshalByRefObject, IMicrokernelExtension, IPersistenceReplicator, IDisposable
    {
        public const string ReplicationDocumentId = "Raven/Replication/Destinations";
        /// <summary>
        /// Initialize is handed to this loader and triggered through EnsureExecuted from
        /// OnMicrokernelStarting, Replicate and OnRemoteInstanceModified, so whichever of these
        /// runs first performs setup.
        /// </summary>
        private readonly LazyLoader _lazyLoader;
        /// <summary>
        /// Maps each replication request to its destinations keyed by instance name; it is loaded
        /// in Initialize only when ShouldReplicate is true.
        /// </summary>
        private ReplicationTargets _requests;

        /// <summary>
        /// Falls back to AlwaysOnlineChecker.Instance when no import replaces it;
        /// EnsureReplicationIsWorking consults it before connecting anywhere.
        /// </summary>
        [Import] internal IRemoteInstanceOnlineChecker RemoteInstanceOnlineChecker { get; set; } =
            AlwaysOnlineChecker.Instance;

        public PersistenceReplicator()
        {
            _lazyLoader = new LazyLoader(Initialize);
        }

        [Import] internal ILogger Log { get; set; }

        [Import] internal IPluginsManager PluginsManager { get; set; }

        [Import] internal IExtendedPersistence Persistence { get; set; }

        [Import] internal InternalServices.ISystemProperties SystemProperties { get; set; }

        [Import] internal IMicrokernelService MicrokernelService { get; set; }

        [Import] internal IDocumentStoreFactory DocumentStoreFactory { get; set; }

        /// <summary>
        /// True only when no external database URL system property is set; it gates Replicate and
        /// the event subscriptions.
        /// </summary>
        private bool ShouldReplicate { get; set; }

        /// <summary>
        /// Returning null gives this remoting object an infinite lease, so the proxy is not
        /// collected while other domains still call it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Detaches the three handlers that Initialize attaches, so stopping the microkernel halts
        /// event-driven replication.
        /// </summary>
        public void Dispose()
        {
            MicrokernelService.RemoteInstanceModified -= OnRemoteInstanceModified;
            MicrokernelService.FailoverReplicationRequested -= OnFailoverReplicationRequested;
            PluginsManager.PluginStarted -= OnPluginStarted;
        }

        public void OnMicrokernelStarting()
        {
            _lazyLoader.EnsureExecuted();
        }

        public void OnMicrokernelStopping()
        {
            Dispose();
        }

        /// <summary>
        /// Passes no instance name, so every known remote instance hosting the same plugin is
        /// considered.
        /// </summary>
        public void ReplicateToAllRemoteInstances(string databaseName, string assemblyFile, string nodeName)
        {
            Replicate(databaseName, assemblyFile, nodeName);
        }

        /// <summary>
        /// A null or whitespace instance limits nothing; a name restricts the candidates to that
        /// one remote instance, as the failover path does.
        /// </summary>
        private void Replicate(string databaseName, string assemblyFile, string nodeName, string instance = null)
        {
            _lazyLoader.EnsureExecuted();
            if (!ShouldReplicate) return;

            var request = new ReplicationRequest
            {
                AssemblyFileName = assemblyFile,
                NodeName = nodeName,
                DatabaseName = databaseName
            };
            // Reuses the destination map already stored for an equal request, so destinations
            // added earlier or restored from storage are kept and merged.
            var currentDestinations = _requests.Targets.GetOrAdd(request,
                new ConcurrentDictionary<string, ReplicationDestination>());

            // Candidates are known instances that pass the name filter and host a plugin with the
            // same assembly file and node name (ignoring case), keyed by instance name; duplicate
            // instance names would make ToDictionary throw.
            var eligibleDestinations = MicrokernelService.GetKnownInstances()
                .Where(remoteInstance => (string.IsNullOrWhiteSpace(instance) || remoteInstance.InstanceName == instance))
                .Where(
                    remoteInstance => { return HasSameRemotePlugin(remoteInstance, assemblyFile, nodeName); })
                .ToDictionary(x => x.InstanceName, remoteInstance => InstanceToDestination(remoteInstance, databaseName));

            foreach (var destination in eligibleDestinations)
            {
                // Eligible instances always win, replacing any stored destination for the same
                // name.
                currentDestinations.AddOrUpdate(destination.Key, destination.Value, (k, v) => destination.Value);
            }

            // Drops stored names that are no longer eligible but share a URL with an eligible
            // destination. Example: stored A→url1, eligible B→url1 leaves only B. Stored entries
            // whose URL matches no eligible one stay, so a filtered call keeps the other
            // instances' destinations.
            foreach (
                var instanceName in
                    currentDestinations.Keys.Except(eligibleDestinations.Keys)
                        .Where(
                            instanceName =>
                                eligibleDestinations.Values
                                    .Any(destination => { return UrlEqualityComparer.UrlComparer.Equals(destination, currentDestinations[instanceName]); })))
            {
                ReplicationDestination value;
                currentDestinations.TryRemove(instanceName, out value);
            }

            // Deduplicates by URL, so two instance names that resolve to the same server yield a
            // single replication destination.
            var replicationDestinations =
                currentDestinations.Values.Distinct(UrlEqualityComparer.UrlComparer).ToList();

            // Targets are saved before the replication document is overwritten with the full
            // deduplicated list.
            CommitTargets();

            Update(databaseName, d => d.Destinations = replicationDestinations);

            foreach (var remoteUrl in replicationDestinations.Select(d => d.Url))
            {
                EnsureReplicationIsWorking(databaseName, remoteUrl);
            }
        }

        private Guid? TryGetDatabaseId(IDocumentStore remoteDocumentStore, string databaseName)
        {
            try
            {
                return remoteDocumentStore.DatabaseCommands.ForDatabase(databaseName).GetStatistics().DatabaseId;
            }
            catch (Exception ex)
            {
                Log.WriteDebug(
                    $"Could not get Database ID for database named '{databaseName}' using document store identified by '{remoteDocumentStore.Identifier}'.",
                    ex);
            }
            return null;
        }

        private IDocumentStore TryGetRemoteDocumentStore(string url)
        {
            try
            {
                return DocumentStoreFactory.CreateDatabaseClient(url).Initialize();
            }
            catch (Exception ex)
            {
                Log.WriteDebug($"Could not connect to remote database server located at '{url}'.", ex);
            }
            return null;
        }

        /// <summary>
        /// Gives up quietly at each step (offline, no connection, no remote database id); errors
        /// while cleaning local records are only logged.
        /// </summary>
        private void EnsureReplicationIsWorking(string databaseName, string url)
        {
            if (!RemoteInstanceOnlineChecker.IsOnline(url)) return;

            using (var remoteDocumentStore = TryGetRemoteDocumentStore(url))
            {
                if (remoteDocumentStore == null) return;

                var databaseId = TryGetDatabaseId(remoteDocumentStore, databaseName);
                if (!databaseId.HasValue) return;

                try
                {
                    using (var session = Persistence.OpenSession(databaseName))
                    {
                        var existingSources =
                            session.LoadAllStartingWith<SourceReplicationInformation>(
                                "Raven/Replication/Sources/")
                                .ToArray();

                        // Nothing to clean if there are no source records or one already names the
                        // remote database id; otherwise every source record is treated as stale.
                        if (existingSources.Length == 0 ||
                            existingSources.Any(source => { return source.ServerInstanceId == databaseId; }))
                        {
                            return;
                        }

                        Log.WriteDebug($"Removing {existingSources.Length} sources replication information for database '{databaseName}'...");
                        // Deletes all loaded source records, not only the non-matching ones, and
                        // commits them in one SaveChanges.
                        existingSources.Each(session.Delete);
                        session.SaveChanges();
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDebug(
                        $"Failed to check sources replication information for database '{databaseName}'.", ex);
                }
            }
        }

        /// <summary>
        /// Both the assembly file and the node name must match without regard to case; two null
        /// values count as equal.
        /// </summary>
        private static bool HasSameRemotePlugin(RemoteInstance instance, string assemblyFile, string nodeName)
        {
            return instance.Plugins.Any(remotePlugin =>
            {
                return string.Equals(remotePlugin.AssemblyFile, assemblyFile, StringComparison.InvariantCultureIgnoreCase) &&
                       string.Equals(remotePlugin.NodeName, nodeName, StringComparison.InvariantCultureIgnoreCase);
            });
        }

        /// <summary>
        /// The URL comes from the instance via DatabaseConventions; transitive replication is
        /// always set to Replicate, which RevalidateInstance also compares.
        /// </summary>
        private static ReplicationDestination InstanceToDestination(RemoteInstance instance, string databaseName)
        {
            return new ReplicationDestination
            {
                Url = DatabaseConventions.DatabaseUrl(instance),
                Database = databaseName,
                TransitiveReplicationBehavior = TransitiveReplicationOptions.Replicate
            };
        }

        /// <summary>
        /// Opens a session without a database name, so the targets land in the default database,
        /// unlike Update, which targets the named one.
        /// </summary>
        private void Save<T>(T entity, string id)
        {
            using (var session = Persistence.OpenSession())
            {
                session.Store(entity, id);
                session.SaveChanges();
            }
        }

        /// <summary>
        /// Loads or creates the document, applies the action, and calls Store only for a new one
        /// because a loaded entity is already tracked. Example: a missing destinations document is
        /// created, filled, stored and saved in one session.
        /// </summary>
        private void Update<T>(string database, string id, Action<T> action) where T : class, new()
        {
            bool adding = false;

            using (var session = Persistence.OpenSession(database))
            {
                var data = session.Load<T>(id);
                if (data == null)
                {
                    data = new T();
                    adding = true;
                }

                action(data);

                if (adding)
                {
                    session.Store(data, id);
                }

                session.SaveChanges();
            }
        }

        private void Update(string database, Action<ReplicationDocument> action)
        {
            Update(database, ReplicationDocumentId, action);
        }

        /// <summary>
        /// Persists the whole request map under a fixed id, which Initialize reads back on the next
        /// start.
        /// </summary>
        private void CommitTargets()
        {
            Save(_requests.ToReplicationList(), "ReplicationTargets/Microkernel");
        }

        private void Initialize()
        {
            var result = SystemProperties.Get(DefaultSystemProperties.ExternalDatabaseUrl, default(string));
            // An empty or missing external URL means this node holds the databases itself and must
            // replicate them.
            ShouldReplicate = string.IsNullOrWhiteSpace(result);
            if (!ShouldReplicate) return;

            MicrokernelService.RemoteInstanceModified += OnRemoteInstanceModified;
            MicrokernelService.FailoverReplicationRequested += OnFailoverReplicationRequested;
            PluginsManager.PluginStarted += OnPluginStarted;

            using (var session = Persistence.OpenSession())
            {
                var storedReplicatonTargets =
                    session.Load<ReplicationList>("ReplicationTargets/Microkernel");
                _requests = ReplicationTargets.FromReplicationList(storedReplicatonTargets);
            }
        }

        /// <summary>
        /// Picks running plugin instances (all of them when pluginInstance is null, else the one
        /// with the same id) whose failover behaviour asks for replication. It keeps those whose
        /// database exists and replicates each toward the named instance only.
        /// </summary>
        private void OnFailoverReplicationRequested(string instanceName, PluginInstance pluginInstance)
        {
            PluginsManager.PluginInstances.ToList()
                .Where(d => { return pluginInstance == null || pluginInstance.Id == d.Id ? (d.Context != null && d.Context.FailoverBehavior != null) && d.Context.FailoverBehavior.ShouldReplicateWhenFailover : false; })
                .Select(
                    d =>
                        new
                        {
                            DatabaseName = PluginPersistenceConventions.PluginDatabaseName(d.Descriptor, d.Context),
                            Assembly = d.Descriptor.AssemblyFile,
                            Node = d.Context == null ? null : d.Context.NodeName
                        })
                .Where(d => { return Persistence.DbCommands.DatabaseExists(d.DatabaseName); })
                .Each(d => { Replicate(d.DatabaseName, d.Assembly, d.Node, instanceName); });
        }

        /// <summary>
        /// Acts only for plugins carrying a PersistenceReplication attribute whose mode is
        /// ReplicateOnOnlineRemote; any other mode does nothing here.
        /// </summary>
        private void OnPluginStarted(PluginInstance pluginInstance)
        {
            var replication = pluginInstance.Descriptor.GetMetaDataAttribute<PersistenceReplication>();
            if (replication == null) return;

            var mode = replication.Mode;
            var databaseName = PluginPersistenceConventions.PluginDatabaseName(pluginInstance.Descriptor, pluginInstance.Context);
            var assembly = pluginInstance.Descriptor.AssemblyFile;
            var node = pluginInstance.Context == null ? null : pluginInstance.Context.NodeName;

            if (mode == PersistenceReplicationMode.ReplicateOnOnlineRemote)
            {
                ReplicateToAllRemoteInstances(databaseName, assembly, node);
            }
        }

        private void OnRemoteInstanceModified(RemoteInstance remoteInstance)
        {
            _lazyLoader.EnsureExecuted();

            // RevalidateInstance runs for every request before filtering, so its side effects on
            // each map happen even when nothing changes. Changed requests are turned into
            // URL-deduplicated destination lists.
            var changedTargets = _requests.Targets.ToDictionary(d => d.Key, d => RevalidateInstance(d.Key, remoteInstance, d.Value))
                .Where(d => d.Value)
                .Select(d => d.Key)
                .Select(d => d)
                .ToDictionary(d => d, d => _requests.Targets[d].Values.Distinct(UrlEqualityComparer.UrlComparer).ToList());

            // Nothing is saved unless at least one request changed; each changed database then
            // gets its destinations document rewritten.
            if (!changedTargets.Any()) return;
            CommitTargets();
            changedTargets
                .ForEach(
                    _ => Update(_.Key.DatabaseName, d => d.Destinations = _.Value));
        }

        /// <summary>
        /// Returns true when the destinations changed. An unknown instance is added only if it
        /// hosts the plugin. A known one with the same URL and transitive behaviour is removed if
        /// it no longer matches, else just checked. A different destination is removed and re-added
        /// (and checked) only if it matches.
        /// </summary>
        private bool RevalidateInstance(ReplicationRequest request, RemoteInstance instance,
            ConcurrentDictionary<string, ReplicationDestination> destinations)
        {
            var assemblyFile = request.AssemblyFileName;
            var nodeName = request.NodeName;
            var databaseName = request.DatabaseName;

            var newDestination = InstanceToDestination(instance, databaseName);
            var matchesRequest = HasSameRemotePlugin(instance, assemblyFile, nodeName);
            ReplicationDestination existingDestination;

            if (!destinations.TryGetValue(instance.InstanceName, out existingDestination))
            {
                if (!matchesRequest)
                    return false;
                destinations[instance.InstanceName] = newDestination;
                return true;
            }

            if (UrlEqualityComparer.UrlComparer.Equals(newDestination, existingDestination) &&
                existingDestination.TransitiveReplicationBehavior == newDestination.TransitiveReplicationBehavior)
            {
                if (!matchesRequest)
                    return destinations.TryRemove(instance.InstanceName, out existingDestination);
                EnsureReplicationIsWorking(databaseName, existingDestination.Url);
                return false;
            }
            destinations.TryRemove(instance.InstanceName, out existingDestination);
            if (matchesRequest)
            {
                destinations[instance.InstanceName] = newDestination;
                EnsureReplicationIsWorking(databaseName, newDestination.Url);
            }
            return true;
        }
    }
}
