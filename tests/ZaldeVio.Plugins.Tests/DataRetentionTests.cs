using System;
using System.Linq;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.DataPurge;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugins.Tests
{
    public class DataRetentionTests
    {
        [Fact]
        public void On_start_a_sale_older_than_the_short_term_is_deleted_and_a_newer_one_and_a_long_term_entity_kept()
        {
            using (var kernel = PluginKernel.Start("OrdersDb", "DataRetention"))
            {
                // OrdersDb's sales, in its database on the node, as its StoreSale keeps them; its class declares them [DataPurge] of the short term.
                var database = kernel.Microkernel.CompositionContainer.GetExportedValue<IExtendedPersistence>();
                void Store(string key)
                {
                    using (var session = database.OpenSession("Node1.OrdersDb")) { session.Store(new Sale { OrderKey = key }, "Orders/" + key); session.SaveChanges(); }
                }
                Sale Load(string key)
                {
                    using (var session = database.OpenSession("Node1.OrdersDb")) return session.Load<Sale>("Orders/" + key);
                }
                Store("old");
                // A second entity of OrdersDb, declared (first) of the long term, whose default periods are far longer.
                var ordersDb = kernel.Microkernel.GetInstalledPlugins().Single(p => p.ShortName == "OrdersDb");
                ordersDb.MetaDataAttributes = new[] { new DataPurgeAttribute(typeof(SaleItem), Term.Long) }.Concat(ordersDb.MetaDataAttributes).ToArray();
                using (var session = database.OpenSession("Node1.OrdersDb")) { session.Store(new SaleItem(), "SaleItems/old"); session.SaveChanges(); }
                Thread.Sleep(5000);
                Store("new");
                var shortTerm = new Section("ShortTerm", "") { Parameters = new[] { new TimeSpanParameter("Delete", "") { Value = TimeSpan.FromSeconds(4) } } };
                kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>()
                    .UpdateSection(new Section("DataRetention", "") { SubSections = new[] { shortTerm } });

                // DataRetention restarted as the kernel restarts a plugin (PluginController, live reload): its cyclic timer runs at start.
                var plugins = kernel.Microkernel.CompositionContainer.GetExportedValue<IPluginsManager>();
                plugins.UnloadSome(p => p.Descriptor.ShortName == "DataRetention");
                plugins.StartSome(p => p.Descriptor.ShortName == "DataRetention");

                for (var i = 0; i < 100 && Load("old") != null; i++) Thread.Sleep(100);
                Assert.Null(Load("old"));
                Assert.NotNull(Load("new"));
                using (var session = database.OpenSession("Node1.OrdersDb")) Assert.NotNull(session.Load<SaleItem>("SaleItems/old"));
            }
        }
    }
}
