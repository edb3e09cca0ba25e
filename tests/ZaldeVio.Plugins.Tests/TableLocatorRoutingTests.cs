using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.TableLocator;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugins.Tests
{
    // 170 TableLocatorRouting: the before-route rules for table service, called as 119 calls them (ITableLocatorRouting
    // through the kernel's proxy), with TableLocatorConfig.IsEnabled set (119 writes it) for the plugin's node.
    public class TableLocatorRoutingTests
    {
        [Fact]
        public void A_table_service_order_is_kept_at_the_store_area_tracked_on_expo_and_shows_its_tag_then_its_table()
        {
            using (var k = PluginKernel.Start("TableLocatorRouting"))
            {
                var configuration = k.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>();
                var section = configuration.ReadSection("TableLocatorRouting").Clone();
                section.SubSections.Single(s => s.Name == "TableLocatorConfig").Get("IsEnabled").ValueString = "true";
                configuration.UpdateNodeSection(section, "Node1");
                var tracked = new BlockingCollection<TableLocatorMessage>();
                k.Hub.Subscribe<TableLocatorMessage>(TableLocatorMessage.DefaultTopic, tracked.Add);

                var routing = k.Channel<ITableLocatorRouting>();
                string Route(DestinationType type, string destination, string key = "POS0001:42", ProductionOrderStatus status = 0) => routing.BeforeRoute(new BeforeRouteHookRequest
                {
                    Destination = destination, DestinationType = type, Originator = "POS0001", BusinessDay = DateTime.Today,
                    Order = new Order { OrderKey = key, TableTagId = "12", SaleType = SaleType.EatIn, TrackSaleStatus = SaleStatus.Paid, ProductionStatus = status },
                    Parameters = { ["tableServiceMode"] = "LocatorDevice", ["orderId"] = "42" }
                }).Parameters.FirstOrDefault(p => p.Key == "TableTagIdDisplay").Value;

                Route(DestinationType.StoreArea, "3");   // first seen at the store area with a tag: the order is kept
                string display = null;
                for (var i = 0; i < 50 && (display = Route(DestinationType.Expedition, "2")) != "E12"; i++) Thread.Sleep(200);
                Assert.True(display == "E12", "display: " + display + "\n" + k.Log);
                Assert.True(tracked.TryTake(out var start, 10000), k.Log);
                Assert.True(start.Track && start.TagId == "12" && start.OrderKey == "POS0001:42" && start.PosIdOrderTaker == "POS0001");

                // The locator finds the tag's table: the order gets it, and expo shows tag and table.
                k.Hub.PublishAsync(new TableLocatorSendTableMessage { TagId = "12", TableId = "1042" }).Wait();
                for (var i = 0; i < 50 && (display = Route(DestinationType.Expedition, "2")) != "E12-042"; i++) Thread.Sleep(200);
                Assert.Equal("E12-042", display);

                // A second order on the tag stays tracked when the first completes, also when that one is routed again.
                Route(DestinationType.StoreArea, "3", "POS0001:43");
                Route(DestinationType.Expedition, "2", "POS0001:43");
                Route(DestinationType.Expedition, "2", "POS0001:42", ProductionOrderStatus.OrderComplete);
                Route(DestinationType.Expedition, "2", "POS0001:42", ProductionOrderStatus.OrderComplete);
                Thread.Sleep(2000);
                Assert.DoesNotContain(tracked, m => !m.Track);
            }
        }
    }
}
