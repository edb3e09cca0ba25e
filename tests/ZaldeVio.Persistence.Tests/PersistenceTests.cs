using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Ionic.Zlib;
using Raven.Abstractions.Replication;
using Raven.Client.Document;
using Raven.Client.Embedded;
using Xunit;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Exceptions.Persistence;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Network;
using ZaldeVio.Framework.Microkernel.Persistence;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.Wrappers.Win32;
using ZaldeVio.Framework.Persistence;
using Answers = System.Collections.Generic.Dictionary<string, System.Func<object[], object>>;

namespace ZaldeVio.Persistence.Tests
{
    [Entity]
    public class Order
    {
        [PersistenceKey]
        public string Id { get; set; }

        [Indexed]
        public string Customer { get; set; }

        public int Total { get; set; }
    }

    public class Note
    {
        public string Text { get; set; }
    }

    public class PersistenceTests : IDisposable
    {
        private readonly List<Action> _disposables = new List<Action>();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "persistence-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            _disposables.ForEach(dispose => dispose());
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        /// <summary>A plugin's persistence as PersistenceResolver makes it, against a database server on loopback.</summary>
        private PluginPersistence PluginPersistence(string shortName, string nodeName, out string serverUrl)
        {
            var server = new EmbeddableDocumentStore { RunInMemory = true, UseEmbeddedHttpServer = true };
            server.Configuration.Port = Ports.Free();
            server.Initialize();
            _disposables.Add(server.Dispose);
            var url = serverUrl = "http://127.0.0.1:" + server.Configuration.Port + "/";
            var info = Fake<IPersistenceInfo>.Of(new Answers
            {
                ["get_DatabaseServerUrl"] = _ => url,
                ["get_DatabasesFolderPath"] = _ => _folder,
                ["get_RavenPluginsDirectory"] = _ => "RavenPlugins"
            }).Object;
            var descriptor = new PluginDescriptor { ShortName = shortName, AssemblyLocation = typeof(Order).Assembly.Location };
            var context = new PluginContext(new ZaldeVio.Framework.InternalServices.Topology.Instance("pos1"), new ZaldeVio.Framework.InternalServices.Topology.Node(nodeName, "POS"));
            var persistence = new PluginPersistence(descriptor, context) { PersistenceInfo = info, PluginRavenRecovery = NullablePluginRavenRecovery.Instance };
            _disposables.Add(persistence.Dispose);
            return persistence;
        }

        private T Composed<T>(T part, Action<CompositionContainer> exports)
        {
            var container = new CompositionContainer();
            container.ComposeExportedValue<ILogger>(EmptyLogger.Instance);
            exports(container);
            container.SatisfyImportsOnce(part);
            return part;
        }

        [Fact]
        public void A_plugin_database_is_created_on_first_use_with_its_attribute_index()
        {
            var persistence = PluginPersistence("Sales", "n1", out var url);
            var commands = new DocumentStore { Url = url }.Initialize().DatabaseCommands;
            Assert.Null(commands.ForSystemDatabase().Head("Raven/Databases/n1.Sales"));

            persistence.Prepare();

            Assert.True(persistence.DbCommands.DatabaseExists("n1.Sales"));
            Assert.Contains("n1.Sales", persistence.DbCommands.GetAllDatabaseNames());
            Assert.Contains("Customer = entity.Customer", commands.ForDatabase("n1.Sales").GetIndex("Orders/FromAttributes").Map);
        }

        [Fact]
        public void A_document_is_stored_loaded_queried_refused_on_a_stale_etag_and_deleted()
        {
            var persistence = PluginPersistence("Sales", "n1", out _);
            using (var session = persistence.OpenSession())
            {
                session.Store(new Order { Customer = "ann", Total = 5 });
                session.Store(new Order { Customer = "bob", Total = 7 });
                session.SaveChanges();
            }

            string id;
            using (var session = persistence.OpenSession())
            {
                var found = session.Query<Order>().Where(o => o.Customer == "bob").ToList();
                id = Assert.Single(found).Id;
                Assert.Equal(7, session.Load<Order>(id).Total);
            }

            using (var mine = persistence.OpenSession())
            using (var theirs = persistence.OpenSession())
            {
                mine.Advanced.UseOptimisticConcurrency = true;
                var order = mine.Load<Order>(id);
                theirs.Load<Order>(id).Total = 8;
                theirs.SaveChanges();
                order.Total = 9;
                Assert.Throws<ConcurrencyException>(() => mine.SaveChanges());
            }

            using (var session = persistence.OpenSession())
            {
                Assert.Equal(8, session.Load<Order>(id).Total);
                session.DeleteById(id);
                session.SaveChanges();
            }

            using (var session = persistence.OpenSession())
            {
                Assert.Null(session.Load<Order>(id));
                Assert.Single(session.Query<Order>().ToList());
            }
        }

        [Fact]
        public void Data_purge_archives_the_documents_of_a_collection_older_than_the_term()
        {
            var persistence = new MultiTenantInMemoryPersistence(Ports.Free());
            _disposables.Add(persistence.Dispose);
            using (var session = persistence.OpenSession("Sales"))
            {
                session.Store(new Order { Customer = "ann" });
                session.Store(new Order { Customer = "bob" });
                session.Store(new Note { Text = "kept" });
                session.SaveChanges();
            }
            var sales = new PluginInstance(new PluginDescriptor { ShortName = "Sales" }, new PluginContext(new ZaldeVio.Framework.InternalServices.Topology.Instance("pos1")));
            var purge = Composed(new PersistenceDataPurge(), c =>
            {
                c.ComposeExportedValue<IExtendedPersistence>(persistence);
                c.ComposeExportedValue(Fake<IPluginsManager>.Of(new Answers { ["get_PluginInstances"] = _ => new[] { sales } }).Object);
                c.ComposeExportedValue(Fake<ISystemProperties>.Of().Object);
            });

            Assert.Equal(0, purge.Archive("Sales", TimeSpan.FromDays(1), "Order"));
            Assert.Equal(2, purge.Archive("Sales", TimeSpan.Zero, "Order"));

            using (var session = persistence.OpenSession("Sales"))
            {
                Assert.Empty(session.Query<Order>().ToList());
                Assert.Single(session.Query<Note>().ToList());
            }
            using (var session = persistence.OpenSession("DataRetention"))
            {
                var archive = Assert.Single(session.Query<ArchiveDocument>().ToList());
                Assert.Equal(new object[] { "Sales", "Order", 2 }, new object[] { archive.DatabaseName, archive.CollectionName, archive.NumberOfDocuments });
                var documents = Encoding.UTF8.GetString(ZlibStream.UncompressBuffer(Convert.FromBase64String(archive.Base64CompressedDocuments)));
                Assert.Contains("\"ann\"", documents);
                Assert.Contains("\"bob\"", documents);
            }
        }

        [Fact]
        public void Replication_keeps_the_list_of_targets_and_writes_the_destinations_of_the_plugin_database()
        {
            var persistence = new MultiTenantInMemoryPersistence(Ports.Free());
            _disposables.Add(persistence.Dispose);
            var remote = new RemoteInstance
            {
                InstanceName = "pos2",
                DatabasePort = 9911,
                Plugins = new[] { new RemotePlugin { AssemblyFile = "ZaldeVio.Plugin.Sales.dll", NodeName = "n1" } }
            };
            remote.AddOrUpdateRemoteHttpUri(new Uri("http://127.0.0.1:8123/zaldevio/"));
            var replicator = Composed(new PersistenceReplicator(), c =>
            {
                c.ComposeExportedValue<IExtendedPersistence>(persistence);
                c.ComposeExportedValue(Fake<IPluginsManager>.Of().Object);
                c.ComposeExportedValue(Fake<ISystemProperties>.Of().Object);
                c.ComposeExportedValue(Fake<IMicrokernelService>.Of(new Answers { ["GetKnownInstances"] = _ => new[] { remote } }).Object);
                c.ComposeExportedValue<IDocumentStoreFactory>(new DocumentStoreFactory());
                c.ComposeExportedValue(Fake<IRemoteInstanceOnlineChecker>.Of().Object);
            });

            replicator.ReplicateToAllRemoteInstances("n1.Sales", "zaldevio.plugin.sales.DLL", "n1");

            using (var session = persistence.OpenSession())
            {
                var target = Assert.Single(session.Load<ReplicationList>(ReplicationList.DocumentId).List);
                Assert.Equal("n1.Sales", target.Key.DatabaseName);
                Assert.Equal("http://127.0.0.1:9911", target.Value["pos2"].Url);
            }
            using (var session = persistence.OpenSession("n1.Sales"))
            {
                var destination = Assert.Single(session.Load<ReplicationDocument>(PersistenceReplicator.ReplicationDocumentId).Destinations);
                Assert.Equal(new[] { "http://127.0.0.1:9911", "n1.Sales" }, new[] { destination.Url, destination.Database });
            }
        }

        [Fact]
        public void The_zip_backup_scheduler_zips_each_backed_up_database_folder()
        {
            var database = Directory.CreateDirectory(Path.Combine(_folder, "n1.Sales-backup"));
            File.WriteAllText(Path.Combine(database.FullName, "Data.json"), "{}");
            Action run = null;
            var timer = Fake<ITimer>.Of().Object;
            var instance = Fake<IMicrokernelInstance>.Of();
            var scheduler = Composed(new ZipBackupScheduler(), c =>
            {
                c.ComposeExportedValue<IClock>(SystemClock.Instance);
                c.ComposeExportedValue(Fake<IScheduler>.Of(new Answers { ["CreateTimer"] = a => { run = (Action) a[1]; return timer; } }).Object);
                c.ComposeExportedValue(Fake<ISystemEvents>.Of().Object);
                c.ComposeExportedValue(Fake<ISystemProperties>.Of(new Answers { ["Get"] = a => (string) a[0] == DefaultSystemProperties.DatabaseBackupFolder ? _folder : null }).Object);
                c.ComposeExportedValue(instance.Object);
            });

            scheduler.OnMicrokernelStarting();
            instance.Raise("Started");
            run();

            Assert.False(Directory.Exists(database.FullName));
            using (var zip = ZipFile.Read(database.FullName + ".zip"))
                Assert.Contains(zip.Entries, e => e.FileName == "n1.Sales-backup/Data.json");
        }
    }
}
