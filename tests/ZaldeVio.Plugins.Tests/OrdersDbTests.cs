using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Plugins.Tests
{
    public class OrdersDbTests
    {
        private static Sale Sale(string key, SaleStatus status, DateTime date, string pos = "POS0001", int day = 20240108) =>
            new Sale { OrderKey = key, SaleStatus = status, SaleDate = date, CreatedAt = date, TenderPos = pos, BusinessDay = day };

        // QuerySales takes a wrapped request, which Mono's WCF client cannot send: it is called over HTTP on the kernel's port.
        private static string[] QuerySales(PluginKernel kernel, string query)
        {
            var response = kernel.Send("POST", "services/IOrdersDb/QuerySales", "{\"query\":" + query + "}");
            Assert.Equal(HttpStatusCode.OK, response.Key);
            return JArray.Parse(response.Value).Select(sale => (string) sale["OrderKey"]).ToArray();
        }

        [Fact]
        public void A_stored_sale_is_announced_and_read_back_and_the_same_key_replaces_it()
        {
            using (var kernel = PluginKernel.Start("OrdersDb"))
            {
                var modified = new BlockingCollection<SaleModifiedMessage>();
                kernel.Hub.Subscribe<SaleModifiedMessage>(SaleModifiedMessage.DefaultTopic, modified.Add);
                var ordersDb = kernel.Channel<IOrdersDb>();

                ordersDb.StoreSale(Sale("POS0001:42", SaleStatus.InProgress, new DateTime(2024, 1, 8, 12, 0, 0)));
                Assert.True(modified.TryTake(out var message, 10000));
                Assert.Equal("POS0001:42", message.Sale.OrderKey);
                ordersDb.StoreSale(Sale("POS0001:42", SaleStatus.Paid, new DateTime(2024, 1, 8, 12, 0, 0)));

                Assert.Equal(SaleStatus.Paid, ordersDb.QuerySaleByOrderKey("POS0001:42").SaleStatus);
                Assert.Single(QuerySales(kernel, "{}"));
                Assert.Null(ordersDb.QuerySaleByOrderKey("POS0001:43"));
            }
        }

        [Fact]
        public void QuerySales_keeps_the_sales_of_the_day_pos_and_status_asked()
        {
            using (var kernel = PluginKernel.Start("OrdersDb"))
            {
                var ordersDb = kernel.Channel<IOrdersDb>();
                var noon = new DateTime(2024, 1, 8, 12, 0, 0);
                ordersDb.StoreSale(Sale("1", SaleStatus.Paid, noon));
                ordersDb.StoreSale(Sale("2", SaleStatus.Paid, noon, pos: "POS0002"));
                ordersDb.StoreSale(Sale("3", SaleStatus.InProgress, noon));
                ordersDb.StoreSale(Sale("4", SaleStatus.Paid, noon, day: 20240109));

                Assert.Equal(new[] { "1" }, QuerySales(kernel, "{\"BusinessDay\":20240108,\"PosId\":\"POS0001\",\"Status\":128}"));
                Assert.Single(QuerySales(kernel, "{\"BusinessDay\":20240108,\"Limit\":1}"));
            }
        }

        [Fact]
        public void Production_orders_are_kept_per_area_and_deleted_in_pages_with_their_messages()
        {
            using (var kernel = PluginKernel.Start("OrdersDb"))
            {
                var stored = new BlockingCollection<ProductionOrderModifiedMessage>();
                var deleted = new BlockingCollection<ProductionOrderDeletedMessage>();
                kernel.Hub.Subscribe<ProductionOrderModifiedMessage>(ProductionOrderModifiedMessage.DefaultTopic, stored.Add);
                kernel.Hub.Subscribe<ProductionOrderDeletedMessage>(ProductionOrderDeletedMessage.DefaultTopic, deleted.Add);
                var ordersDb = kernel.Channel<IOrdersDb>();

                ordersDb.StoreProductionOrder(new ProductionOrder { OrderKey = "7", RestaurantArea = "Kitchen", OrderId = "K" });
                Assert.True(stored.TryTake(out _, 10000));
                var orders = Enumerable.Range(0, 60).Select(i => new ProductionOrder { OrderKey = "7", RestaurantArea = "Area" + i }).ToList();
                ordersDb.StoreProductionOrders(orders);
                Assert.Equal("K", ordersDb.GetProductionOrder("7", "Kitchen").OrderId);
                Assert.NotNull(ordersDb.GetProductionOrder("7", "Area59"));

                ordersDb.DeleteProductionOrders(orders);

                Assert.Null(ordersDb.GetProductionOrder("7", "Area0"));
                Assert.Null(ordersDb.GetProductionOrder("7", "Area59"));
                Assert.NotNull(ordersDb.GetProductionOrder("7", "Kitchen"));
                for (var i = 0; i < 60; i++) Assert.True(deleted.TryTake(out _, 10000));
            }
        }

        [Fact]
        public void Transaction_counts_take_paid_sales_by_day_week_from_monday_and_whole_month()
        {
            using (var kernel = PluginKernel.Start("OrdersDb"))
            {
                var ordersDb = kernel.Channel<IOrdersDb>();
                ordersDb.StoreSale(Sale("1", SaleStatus.Paid, new DateTime(2024, 1, 8, 9, 0, 0)));     // Monday
                ordersDb.StoreSale(Sale("2", SaleStatus.Paid, new DateTime(2024, 1, 14, 23, 0, 0)));   // Sunday
                ordersDb.StoreSale(Sale("3", SaleStatus.InProgress, new DateTime(2024, 1, 14, 10, 0, 0)));
                ordersDb.StoreSale(Sale("4", SaleStatus.Paid, new DateTime(2024, 1, 15, 10, 0, 0)));   // next Monday
                ordersDb.StoreSale(Sale("5", SaleStatus.Paid, new DateTime(2024, 2, 29, 10, 0, 0)));

                Assert.Equal(1, ordersDb.TransactionCountPerPeriod(new DateTime(2024, 1, 14), new DateTime(2024, 1, 14)));
                Assert.Equal(2, ordersDb.TransactionCountPerWeek(new DateTime(2024, 1, 14)));
                Assert.Equal(3, ordersDb.TransactionCountPerMonth(new DateTime(2024, 1, 20)));
                Assert.Equal(1, ordersDb.TransactionCountPerMonth(new DateTime(2024, 2, 1)));
                Assert.Throws<ArgumentOutOfRangeException>(() => ordersDb.TransactionCountPerPeriod(new DateTime(2024, 1, 15), new DateTime(2024, 1, 14)));
            }
        }
    }
}
