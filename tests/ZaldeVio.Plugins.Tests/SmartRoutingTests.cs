using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.TalvoNo.Notification;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Plugins.Tests
{
    // 117's Routing extension hands NP6's TalvoNoHook_BeforeRoute to ISmartRouting.BeforeRoute; products come from ProductsDb.
    public class SmartRoutingTests
    {
        /// <summary>Kernel with SmartRouting and ProductsDb, product 500 a LANRAREL (grill) product, 600 a regular one, 700 one without
        /// a SmartRouting element, 800 a grill product of 4 s dressed for its last 2 s, once SmartRouting holds the products.</summary>
        static PluginKernel Start(params string[] settings)
        {
            var k = new PluginKernel("SmartRouting", "ProductsDb");
            for (var i = 0; i < settings.Length; i += 2) k.Configure("SmartRouting", settings[i], settings[i + 1]);
            var products = Path.Combine(k.DataFolder, "product-db.xml");
            File.WriteAllText(products, File.ReadAllText(products).Replace("</ProductDb>",
                "<Product productClass=\"Product\" statusCode=\"ACTIVE\" salable=\"true\"><ProductCode>500</ProductCode>" +
                "<SmartRouting><LanrarelProduct>PRE_BUILT</LanrarelProduct><CookTime>90</CookTime></SmartRouting></Product>" +
                "<Product productClass=\"Product\" statusCode=\"ACTIVE\" salable=\"true\"><ProductCode>600</ProductCode>" +
                "<SmartRouting><CookTime>30</CookTime></SmartRouting></Product>" +
                "<Product productClass=\"Product\" statusCode=\"ACTIVE\" salable=\"true\"><ProductCode>700</ProductCode></Product>" +
                "<Product productClass=\"Product\" statusCode=\"ACTIVE\" salable=\"true\"><ProductCode>800</ProductCode>" +
                "<SmartRouting><LanrarelProduct>PRE_BUILT</LanrarelProduct><CookTime>4</CookTime><DressPrepTime>2</DressPrepTime></SmartRouting></Product></ProductDb>"));
            k.Start();
            // ProductsDb's reload publishes ProductDbModifiedMessage, on which SmartRouting reloads its products.
            for (var i = 0; ; i++)
                try { k.Channel<IProductsDb>().Reload(); break; }
                catch (ServiceNotFoundException) when (i < 100) { Thread.Sleep(200); }
            k.WaitForLog("Products successfully loaded.");
            return k;
        }

        static BeforeRouteHookResponse StoreRequest(ISmartRouting routing, string key, SaleStatus status, params int[] codes)
        {
            var order = new Order { OrderKey = key, PodType = PodType.FrontCounter, TrackSaleStatus = status, SaleStatus = status };
            for (var i = 0; i < codes.Length; i++) order.Items.Add(new Item { Index = i, Code = codes[i], Quantity = 1 });
            return routing.BeforeRoute(new BeforeRouteHookRequest
            {
                Originator = "POS0001", Destination = "1", DestinationType = DestinationType.Store, BusinessDay = DateTime.Today, Order = order
            });
        }

        [Fact]
        public void BeforeRoute_sends_a_grill_sale_to_the_lanrarel_expo_queue_and_holds_back_a_sale_not_yet_totaled()
        {
            using (var kernel = Start("RouteOrders", "AFTERTOTAL", "LanrarelExpoQueue", "7"))
            {
                var routing = kernel.Channel<ISmartRouting>();

                var grill = StoreRequest(routing, "POS0001:1", SaleStatus.Totalized, 500);
                Assert.False(grill.Abort, kernel.Log);
                Assert.Equal(new[] { "7" }, grill.RoutedAreas);

                var regular = StoreRequest(routing, "POS0001:2", SaleStatus.Totalized, 600);
                Assert.False(regular.Abort);
                Assert.Empty(regular.RoutedAreas);
                Assert.False(StoreRequest(routing, "POS0001:5", SaleStatus.Totalized, 700).Abort);

                Assert.True(StoreRequest(routing, "POS0001:3", SaleStatus.InProgress, 500).Abort);
                Assert.True(StoreRequest(routing, "POS0001:4", SaleStatus.Totalized, 500, 4242).Abort);
            }
        }

        [Fact]
        public void A_production_request_for_an_order_SmartRouting_does_not_know_is_routed_with_a_UHC_alert_queue_set()
        {
            using (var kernel = Start("UhcAlertQueue", "9"))
            {
                // A smart-routed order whose model is gone (purged after TimeToKeepOrders) reaches a production screen.
                var order = new Order { OrderKey = "POS0001:9", PodType = PodType.FrontCounter, TrackSaleStatus = SaleStatus.Paid, SaleStatus = SaleStatus.Paid };
                order.Items.Add(new Item { Index = 0, Code = 600, Quantity = 1 });
                var response = kernel.Channel<ISmartRouting>().BeforeRoute(new BeforeRouteHookRequest
                {
                    Originator = "1", Destination = "2", DestinationType = DestinationType.Production, BusinessDay = DateTime.Today, Order = order,
                    Parameters = new Dictionary<string, string> { { "SR_ShouldUseSmartRouting", "true" } }
                });
                Assert.False(response.Abort, kernel.Log);
            }
        }

        [Fact]
        public void The_expo_hold_refreshes_the_order_once_while_the_dress_waits_for_the_first_protein()
        {
            using (var kernel = Start("LanrarelDressQueue", "5", "TriggerDressMonitorRouting", "FIRST_PROTEIN_STARTED"))
            {
                var refreshed = new List<string>();
                kernel.Hub.Subscribe<RefreshOrderMessage>(RefreshOrderMessage.DefaultTopic, m => { lock (refreshed) refreshed.Add(m.OrderKey); });
                var routing = kernel.Channel<ISmartRouting>();
                // The store request starts production and holds the order on expo until its 4 s cook time has passed.
                Assert.False(StoreRequest(routing, "POS0001:8", SaleStatus.Paid, 800).Abort, kernel.Log);
                // The dress monitor's release, 2 s after the first protein starts, waits: no protein has started.
                var order = new Order { OrderKey = "POS0001:8", PodType = PodType.FrontCounter, TrackSaleStatus = SaleStatus.Paid, SaleStatus = SaleStatus.Paid };
                order.Items.Add(new Item { Index = 0, Code = 800, Quantity = 1 });
                Assert.True(routing.BeforeRoute(new BeforeRouteHookRequest
                {
                    Originator = "1", Destination = "5", DestinationType = DestinationType.Production, BusinessDay = DateTime.Today, Order = order,
                    Parameters = new Dictionary<string, string> { { "SR_ShouldUseSmartRouting", "true" } }
                }).Abort, kernel.Log);

                for (var i = 0; i < 60 && refreshed.Count == 0; i++) Thread.Sleep(250);
                Thread.Sleep(2000);
                lock (refreshed) Assert.Equal(new[] { "POS0001:8" }, refreshed);
            }
        }

        [Fact]
        public void SmartRouting_gets_the_products_of_a_ProductsDb_that_answers_only_after_its_first_try()
        {
            var k = new PluginKernel("SmartRouting");
            k.Installed.Add("ProductsDb");
            var start = Task.Run(() => k.Start());
            using (k)
            {
                // SmartRouting's first try, at its start, finds no ProductsDb; then ProductsDb is added on the topology, as 115 adds it, and started.
                k.AssertLogged("Failed to load products from ProductsDb Plugin - 0 of 5");
                k.Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.ProductsDb.dll", null, true, true);
                k.Microkernel.CompositionContainer.GetExportedValue<IPluginsManager>().StartAll();
                start.Wait();
                k.AssertLogged("Products successfully loaded.", 60);
                Assert.False(StoreRequest(k.Channel<ISmartRouting>(), "POS0001:1", SaleStatus.Paid, 100).Abort, k.Log);
            }
        }

        [Fact]
        public void ProcessNotification_purges_the_orders_older_than_TimeToKeepOrders()
        {
            using (var kernel = Start("TimeToKeepOrders", "00:00:00"))
            {
                var routing = kernel.Channel<ISmartRouting>();
                StoreRequest(routing, "POS0003:1", SaleStatus.Paid, 500);
                Assert.Equal(NotificationResponseCodeEnum.Success, routing.ProcessNotification().ResponseCode);
                kernel.AssertLogged("Automatically purging 1 orders from the database: POS0003:1");
            }
        }

        [Fact]
        public void A_grill_monitor_written_to_the_SmartRouting_section_gives_its_platens_by_side()
        {
            using (var kernel = PluginKernel.Start("SmartRouting", "ProductsDb"))
            {
                // As 117 does before it starts the plugin: a DraviDexConfig monitor with one platen (SmartRouting reads them on start).
                var container = kernel.Microkernel.CompositionContainer;
                var configuration = container.GetExportedValue<IConfigurationManager>();
                var section = configuration.ReadSection("SmartRouting");
                var monitor = section.ListSubSections.First(l => l.Name == "DraviDexConfig").Add();
                monitor.Get("Side").ValueString = "side2";
                var platen = monitor.ListSubSections.First(l => l.Name == "Platens").Add();
                platen.Get("PlatenKey").ValueString = "1";
                platen.Get("PlatenName").ValueString = "Left";
                configuration.UpdateSection(section, false, true, true);
                Func<PluginInstance, bool> smartRouting = p => p.Descriptor.ShortName == "SmartRouting";
                var plugins = container.GetExportedValue<IPluginsManager>();
                plugins.UnloadSome(smartRouting);
                plugins.CreateSome(smartRouting);
                plugins.LoadSome(smartRouting);
                plugins.StartSome(smartRouting);

                var platens = kernel.Channel<ISmartRouting>().GetLanrarelMonitorPlatenConfig("side2");
                Assert.Equal("Left", Assert.Single(platens).PlatenName);
            }
        }

        [Fact]
        public void A_routed_sale_is_dumped_and_130_serves_the_dump_file()
        {
            var kernel = new PluginKernel("SmartRouting", "ProductsDb");
            kernel.Properties["SmartRouting.EnableDump"] = "true";
            kernel.Properties["SmartRouting.EnableDumpUi"] = "true";
            using (kernel.Start())
            {
                var key = "POS0002:" + Guid.NewGuid().ToString("N").Substring(0, 6);
                StoreRequest(kernel.Channel<ISmartRouting>(), key, SaleStatus.Totalized, 100);
                var file = Path.Combine(kernel.OutputFolder, "temp", "SmartRoutingDumps", key + ".txt");
                Assert.True(File.Exists(file), kernel.Log);

                var r = kernel.Send("GET", "SmartRouting/Node1/api/DumpFiles?fullName=" + Uri.EscapeDataString(file));
                Assert.True(r.Key == System.Net.HttpStatusCode.OK, r.Value + kernel.Log);
                Assert.Contains("BeforeRoute", r.Value);
                Assert.Contains(key, r.Value);
            }
        }

        [Fact]
        public void The_dump_ui_does_not_serve_a_file_outside_the_dump_folder()
        {
            var kernel = new PluginKernel("SmartRouting", "ProductsDb");
            kernel.Properties["SmartRouting.EnableDumpUi"] = "true";
            using (kernel.Start())
            {
                var file = Path.Combine(kernel.OutputFolder, Guid.NewGuid().ToString("N") + ".txt");
                File.WriteAllText(file, "{\"OrderKey\":\"POS0002:7\"}");

                var r = kernel.Send("GET", "SmartRouting/Node1/api/DumpFiles?fullName=" + Uri.EscapeDataString(file));
                Assert.Equal(System.Net.HttpStatusCode.Forbidden, r.Key);
                Assert.DoesNotContain("POS0002:7", r.Value);
            }
        }
    }
}
