using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Np6ViewAdapter;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugins.Tests
{
    public class Np6ViewAdapterTests
    {
        private static XElement Item(int code, int level, string name, decimal price, XElement promotion = null) =>
            new XElement("ItemView", new XElement("productCode", code), new XElement("quantity", 1), new XElement("level", level),
                new XElement("longName", name), new XElement("unitPrice", price), new XElement("totalPrice", price),
                new XElement("isGrillLine", "false"), new XElement("grilledQuantity", 0), new XElement("prodAction", 0),
                new XElement("specialModifiers", 0), promotion);

        // An NP6 order view: a meal with one component, a promoted drink, a discount tender and a cash tender.
        private static string View(string orderKey, string status = "1") =>
            new XElement("View", new XAttribute("orderKey", orderKey), new XAttribute("totalAmount", "7.50"),
                new XAttribute("grossAmount", "8.50"), new XAttribute("saleStatus", status), new XAttribute("BDTotalAmount", "9.00"),
                new XAttribute("totalTax", "0.75"), new XAttribute("BDTotalTax", "0.90"), new XAttribute("type", 1),
                new XAttribute("saleDate", "20240315"), new XAttribute("saleTime", "143005"), new XAttribute("remPod", 8),
                Item(100, 0, "Meal", 6.00m), Item(101, 1, "Fries", 0m),
                Item(200, 0, "Drink", 2.00m, new XElement("PromotionApplied", new XAttribute("promotionId", 9), new XAttribute("discountAmount", "0.50"))),
                new XElement("ItemTenderView", new XElement("kind", 1), new XElement("code", 9), new XElement("value", "1.00")),
                new XElement("ItemTenderView", new XElement("kind", 0), new XElement("code", 1), new XElement("value", "7.50"))).ToString();

        [Fact]
        public void A_stored_view_becomes_an_OrdersDb_sale_and_is_queried_back_by_its_order_key()
        {
            using (var kernel = new PluginKernel("OrdersDb", "Np6ViewAdapter").Configure("Np6ViewAdapter", "ShouldStoreViews", "true").Start())
            {
                var adapter = kernel.Channel<INp6ViewAdapter>();

                adapter.StoreXml(View("POS0001:7"));

                var sale = kernel.Channel<IOrdersDb>().QuerySaleByOrderKey("POS0001:7");
                Assert.Equal(SaleStatus.Finished, sale.SaleStatus);
                Assert.Equal(SaleType.KioskPos, sale.Type);
                Assert.Equal(OrderTakerPlatform.Kiosk, sale.OrderTakerPlatform);
                Assert.Equal(new DateTime(2024, 3, 15, 14, 30, 5), sale.CreatedAt);
                Assert.Equal(new[] { "Meal", "Drink" }, sale.SaleItems.Select(i => i.LongName));
                Assert.Equal("Fries", sale.SaleItems[0].Children.Single().LongName);
                // The discount tender (code 9) and the drink's promotion 9 merge into one discount.
                var discount = Assert.Single(sale.Discounts);
                Assert.Equal(9, discount.DiscountId);
                Assert.Equal(1.50m, discount.DiscountAmount);
                Assert.Equal(2, sale.TenderItems.Count);
                Assert.Equal("POS0001:7", (string)adapter.QueryByOrderKey("POS0001:7").Attribute("orderKey"));
                Assert.Null(adapter.QueryByOrderKey("POS0001:8"));
                // ParseFromXml (as 142 and 103 call it) maps a view without storing it.
                Assert.Equal("Fries", adapter.ParseFromXml(XElement.Parse(View("POS0001:9"))).SaleItems[0].Children.Single().LongName);
                Assert.Null(kernel.Channel<IOrdersDb>().QuerySaleByOrderKey("POS0001:9"));
            }
        }

        [Fact]
        public void Views_are_kept_only_when_configured_and_an_unparsable_view_stores_nothing()
        {
            using (var kernel = PluginKernel.Start("OrdersDb", "Np6ViewAdapter"))
            {
                var adapter = kernel.Channel<INp6ViewAdapter>();
                var ordersDb = kernel.Channel<IOrdersDb>();

                adapter.StoreXml(View("POS0001:1", status: "4"));
                Assert.Equal(SaleStatus.Canceled, ordersDb.QuerySaleByOrderKey("POS0001:1").SaleStatus);
                Assert.Null(adapter.QueryByOrderKey("POS0001:1"));

                // The plugin's exceptions reach the caller through the kernel's MarshalExceptionBehavior.
                Assert.Throws<InvalidOperationException>(() => adapter.StoreXml(View("POS0001:2", status: "paid")));
                Assert.Throws<XmlException>(() => adapter.StoreXml("<View orderKey=\"POS0001:3\">"));
                Assert.Null(ordersDb.QuerySaleByOrderKey("POS0001:2"));
                kernel.AssertLogged("Error trying to parse view xml to sale object");
            }
        }

        [Fact]
        public void The_section_turned_on_while_the_plugin_runs_on_its_node_keeps_the_next_views()
        {
            using (var kernel = PluginKernel.Start("OrdersDb", "Np6ViewAdapter"))
            {
                // The global section, as the configuration service updates it: the plugin runs on Node1.
                var configuration = kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>();
                var section = configuration.ReadSection("Np6ViewAdapter").Clone();
                section.Get("ShouldStoreViews").ValueString = "true";
                configuration.UpdateSection(section);

                var adapter = kernel.Channel<INp6ViewAdapter>();
                adapter.StoreXml(View("POS0001:4"));
                Assert.NotNull(adapter.QueryByOrderKey("POS0001:4"));
            }
        }
    }
}
