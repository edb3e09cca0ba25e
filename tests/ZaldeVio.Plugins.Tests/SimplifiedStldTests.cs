using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Stld;
using ZaldeVio.Contracts.SimplifiedStld;
using ZaldeVio.Contracts.SimplifiedStld.Model;

namespace ZaldeVio.Plugins.Tests
{
    public class SimplifiedStldTests
    {
        // One sale of POS0001 on 20240131 at 12:00, stored in StldDb as the STLD consumer stores it.
        private static readonly string Log =
            new XElement("TLD", new XAttribute("storeId", 12), new XAttribute("businessDate", "20240131"), new XAttribute("logVersion", "3"),
                new XElement("Node", new XAttribute("id", "POS0001"),
                    new XElement("Event", new XAttribute("RegId", 1), new XAttribute("Type", "TRX_Sale"), new XAttribute("Time", "20240131120000"),
                        new XElement("TRX_Sale", new XAttribute("POD", "FC"),
                            new XElement("Order", new XAttribute("key", "POS0001:1"), new XAttribute("Timestamp", "20240131120000000"),
                                new XAttribute("totalAmount", "10.00"), new XAttribute("totalTax", "1.00"),
                                new XAttribute("nonProductAmount", "0"), new XAttribute("nonProductTax", "0")))))).ToString();

        private static SimplifiedStldResponse Views(ISimplifiedStld stld, DateTime day, string pii = "Masked", int records = 400) =>
            stld.GenerateSimplifiedStldViews(day, "TRX_Sale", 0, pii, "Masked", "Masked", "Masked", "Masked", records);

        [Fact]
        public void A_stored_sale_is_published_as_its_four_views()
        {
            using (var kernel = PluginKernel.Start("StldDb", "ProductsDb", "SimplifiedStld"))
            {
                var views = new BlockingCollection<SimplifiedStldMessage>();
                kernel.Hub.Subscribe<SimplifiedStldMessage>(SimplifiedStldMessage.DefaultTopic, views.Add);

                kernel.Channel<IStldDb>().Store(Log);

                var types = Enumerable.Range(0, 4).Select(i => views.TryTake(out var view, 15000) ? view.Record.Header.ViewType : "none: " + kernel.Log);
                Assert.Equal(new[] { "Components", "Items", "Order", "Payments" }, types.OrderBy(t => t));
            }
        }

        [Fact]
        public void A_promotion_applied_once_to_an_item_is_counted_once_in_the_order_view()
        {
            using (var kernel = PluginKernel.Start("StldDb", "ProductsDb", "SimplifiedStld"))
            {
                var views = new BlockingCollection<string>();
                kernel.Hub.Subscribe<string>(SimplifiedStldMessage.DefaultTopic, views.Add);

                kernel.Channel<IStldDb>().Store(Log.Replace("nonProductTax=\"0\" />", "nonProductTax=\"0\"><Item code=\"1\" qty=\"1\" qtyPromo=\"0\">"
                    + "<PromotionApplied promotionId=\"5\" discountAmount=\"1.00\" /></Item><Promotions><Promotion promotionId=\"5\" promotionCounter=\"1\" "
                    + "promotionName=\"Two for one\" discountAmount=\"1.00\" /></Promotions></Order>"));

                var order = Enumerable.Range(0, 4).Select(i => views.TryTake(out var view, 15000) ? JObject.Parse(view) : null)
                    .Single(view => (string)view["Record"]["Header"]["ViewType"] == "Order");
                Assert.Equal(1, (int)order["Record"]["Data"]["Promotions"].Single()["Quantity"]);
            }
        }

        [Fact]
        public void A_day_query_reports_the_registers_from_the_Way_production_list_and_the_order_totals()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "way-" + Guid.NewGuid().ToString("N"), "Workflows")).Parent.FullName;
            File.WriteAllText(Path.Combine(folder, "Workflows", "WAY_GetPosProductionList.xml"),
                new XElement("Production", new XElement("PosList", new XAttribute("WayVersion", "6.1"),
                    new XElement("Pos", new XAttribute("id", "POS0001"), new XAttribute("state", "Attached"), new XAttribute("online", "1")))).ToString());
            var url = "http://127.0.0.1:" + PluginKernel.FreePort() + "/goform/RPC2";
            var way = new WayServer.WayServer(url, folder);
            way.Start();
            // The version file the program keeps in its start folder.
            File.WriteAllText("product.version", "1.0.0.0");
            try
            {
                using (var kernel = new PluginKernel("StldDb", "ProductsDb", "SimplifiedStld").Configure("SimplifiedStld", "Url", url)
                    .Configure("SimplifiedStld", "DaysToKeep", "100000").Start())
                {
                    kernel.Channel<IStldDb>().Store(Log);
                    var result = Views(kernel.Channel<ISimplifiedStld>(), new DateTime(2024, 1, 31));

                    Assert.Equal("6.1", result.Versioning.NpBinaryVersion);
                    Assert.Equal("Online", result.DataCompleteness.Nodes.Single().Status);
                    Assert.Equal(11.00m, result.TotalValues.Orders.SaleAmountBeforeTaxes + result.TotalValues.Orders.TaxAmount);
                    Assert.Equal("POS0001:1", result.OrderViewRecords.Single().OrderKey);
                    Assert.True(result.End);

                    // A second sale: a page of one record is full and the day has more.
                    kernel.Channel<IStldDb>().Store(Log.Replace("RegId=\"1\"", "RegId=\"2\""));
                    Assert.False(Views(kernel.Channel<ISimplifiedStld>(), new DateTime(2024, 1, 31), records: 1).End);
                }
            }
            finally
            {
                way.Stop();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void A_day_older_than_the_days_kept_gives_no_views_and_an_unknown_pii_handling_is_refused()
        {
            using (var kernel = PluginKernel.Start("StldDb", "ProductsDb", "SimplifiedStld"))
            {
                var stld = kernel.Channel<ISimplifiedStld>();
                Assert.Null(Views(stld, DateTime.Today.AddYears(-1)));
                Assert.ThrowsAny<Exception>(() => Views(stld, DateTime.Today, "Plain"));
            }
        }
    }
}
