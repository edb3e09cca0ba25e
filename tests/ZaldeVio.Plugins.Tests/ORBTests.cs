using System.Collections.Concurrent;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZaldeVio.Contracts.ORB;
using ZaldeVio.Contracts.ORB.Model;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.Exceptions;

namespace ZaldeVio.Plugins.Tests
{
    // The board's orders come from production through IORB.SendOrder (113 relays them); ProductsDb serves TriggerDisplayOnOrb's filter.
    public class ORBTests
    {
        // Product 4242 is not in the products database; 100 is, without TriggerDisplayOnOrb.
        static Order NewOrder(Np6SaleStatus status, string key = "POS0002:57", int code = 4242)
        {
            var order = new Order { Key = key, Major = "57", Pos = "POS02", ShouldDisplayOnOrb = true, Items = new[] { new Item { Code = code, Quantity = 1 } } };
            order.OrderStatus.CurrentOrderStatus = status;
            order.OrderStatus.Description = status.ToString();
            return order;
        }

        /// <summary>The kernel's proxy once it finds the board's service (it may lag behind the plugin's start; bounded wait).</summary>
        static IORB Orb(PluginKernel kernel)
        {
            for (var i = 0; ; i++)
                try { var orb = kernel.Channel<IORB>(); orb.ClearOrders(); return orb; }
                catch (ServiceNotFoundException) when (i < 100) { Thread.Sleep(200); }
        }

        static JArray Orders(PluginKernel kernel)
        {
            var r = kernel.Send("GET", "ORB/Node1/api/ORB");
            Assert.True(r.Key == HttpStatusCode.OK, r.Value + kernel.Log);
            return JArray.Parse(r.Value);
        }

        [Fact]
        public void A_sent_order_is_listed_by_api_ORB_with_its_display_id_unless_no_item_triggers_display()
        {
            using (var kernel = PluginKernel.Start("ORB", "ProductsDb"))
            {
                var orb = Orb(kernel);
                orb.SendOrder(NewOrder(Np6SaleStatus.Closed, "POS0002:58", 100));
                orb.SendOrder(NewOrder(Np6SaleStatus.Closed));
                var order = Assert.Single(Orders(kernel));
                Assert.Equal("POS0002:57", (string)order["Key"]);
                Assert.Equal("257", (string)order["DisplayId"]);
            }
        }

        [Fact]
        public void DeliverOrder_asks_production_to_deliver_and_the_delivered_order_leaves_the_board()
        {
            using (var kernel = new PluginKernel("ORB", "ProductsDb").Configure("MINIORB", "OrderReadyRemovalDelayInSeconds", "1").Start())
            {
                var orb = Orb(kernel);
                orb.SendOrder(NewOrder(Np6SaleStatus.Closed));
                var bumps = new BlockingCollection<string>();
                kernel.Hub.Subscribe<string>("BumpOrderMessage", bumps.Add);

                Assert.Equal(HttpStatusCode.OK, kernel.Send("POST", "ORB/Node1/api/ORB", "{\"OrderKey\":\"POS0002:57\"}").Key);

                Assert.True(bumps.TryTake(out var json, 10000), kernel.Log);
                Assert.Equal("POS0002:57", (string)JObject.Parse(json)["OrderKey"]);
                Assert.Equal("FC", (string)JObject.Parse(json)["RestaurantArea"]);
                orb.SendOrder(NewOrder(Np6SaleStatus.Delivered));
                Assert.Empty(Orders(kernel));
            }
        }

        [Fact]
        public void ClearOrders_empties_the_board_and_only_the_first_refresh_query_is_true()
        {
            using (var kernel = PluginKernel.Start("ORB", "ProductsDb"))
            {
                var orb = Orb(kernel);
                orb.SendOrder(NewOrder(Np6SaleStatus.Closed));
                Assert.Single(Orders(kernel));
                orb.ClearOrders();
                Assert.Empty(Orders(kernel));
                Assert.True(orb.GetAndDisableRefreshOrders());
                Assert.False(orb.GetAndDisableRefreshOrders());
            }
        }

        [Fact]
        public void ORBConfiguration_gives_the_node_and_the_settings_of_its_monitor_type()
        {
            using (var kernel = new PluginKernel("ORB").Configure("WAYOFWORK", "MonitorType", "miniorb").Start())
            {
                var r = kernel.Send("GET", "ORB/Node1/api/ORBConfiguration");
                Assert.True(r.Key == HttpStatusCode.OK, r.Value + kernel.Log);
                var body = JObject.Parse(r.Value);
                Assert.Equal("Node1", (string)body["NodeName"]);
                Assert.Equal("MINIORB", (string)body["configuration"]["MonitorType"]);
                Assert.Equal(3, (int)body["configuration"]["OrderReadyRemovalDelayInSeconds"]);
            }
        }

        [Fact]
        public void ORBConfiguration_refuses_an_unknown_monitor_type()
        {
            using (var kernel = PluginKernel.Start("ORB"))
            {
                var r = kernel.Send("GET", "ORB/Node1/api/ORBConfiguration");
                Assert.Equal(HttpStatusCode.BadRequest, r.Key);
                Assert.Contains("Monitor type 'regular' is not recognized", r.Value);
            }
        }
    }
}
