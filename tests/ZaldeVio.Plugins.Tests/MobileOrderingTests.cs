using System.Linq;
using System.Xml.Linq;
using Xunit;
using ZaldeVio.Contracts.PosContracts.MobileOrdering;

namespace ZaldeVio.Plugins.Tests
{
    // 150 MobileOrdering, called through the kernel's WCF proxy as 152's MobileOrderingExtension calls it.
    public class MobileOrderingTests
    {
        private static XElement Order(string key, bool crossedBoundary = true) =>
            new XElement("ProdInfo", new XElement("Order", new XAttribute("key", key), new XAttribute("crossedBoundary", crossedBoundary)));

        private static string[] Keys(string prodInfos) =>
            XElement.Parse(prodInfos).Descendants("Order").Select(o => (string)o.Attribute("key")).ToArray();

        [Fact]
        public void A_staged_order_is_listed_then_recalled_and_a_listing_after_it_puts_it_back()
        {
            using (var kernel = PluginKernel.Start("MobileOrdering"))
            {
                var mobileOrdering = kernel.Channel<IMobileOrdering>();
                Assert.Equal("no_error", mobileOrdering.ProcessStoreAtStagingRequest(Order("AB1"), "AB1"));
                Assert.Equal("True", mobileOrdering.ProcessIsThereStagingOrder());
                Assert.Equal(new[] { "AB1" }, Keys(mobileOrdering.ProcessListOrders(null)));

                Assert.Equal("no_error", mobileOrdering.ProcessRecallOrder(new XElement("View"), "AB1"));

                Assert.Equal("order_already_recalled", mobileOrdering.ProcessIsOrderAlreadyRecalled("AB1"));
                Assert.Equal("False", mobileOrdering.ProcessIsThereStagingOrder());
                Assert.Equal(new[] { "AB1" }, Keys(mobileOrdering.ProcessListOrders("AB1")));
                Assert.Equal("no_error", mobileOrdering.ProcessIsOrderAlreadyRecalled("AB1"));
            }
        }

        [Fact]
        public void A_transferred_order_leaves_staging_is_listed_as_transferred_and_deleted_once()
        {
            using (var kernel = PluginKernel.Start("MobileOrdering"))
            {
                var mobileOrdering = kernel.Channel<IMobileOrdering>();
                mobileOrdering.ProcessStoreAtStagingRequest(Order("AB2"), "AB2");

                Assert.Equal("no_error", mobileOrdering.ProcessGetFromStagingRequest(Order("AB2"), "AB2"));

                Assert.Empty(Keys(mobileOrdering.ProcessListOrders(null)));
                Assert.Equal("order_not_available_to_recall", mobileOrdering.ProcessIsOrderAlreadyRecalled("AB2"));
                Assert.Equal(new[] { "AB2" }, Keys(mobileOrdering.ProcessGetListOfTransferredOrders()));
                Assert.Equal("no_error", mobileOrdering.ProcessDeleteTransferredOrder("AB2"));
                Assert.Equal("order_not_found", mobileOrdering.ProcessDeleteTransferredOrder("AB2"));
            }
        }

        [Fact]
        public void A_cancelled_order_is_gone_from_staging()
        {
            using (var kernel = PluginKernel.Start("MobileOrdering"))
            {
                var mobileOrdering = kernel.Channel<IMobileOrdering>();
                mobileOrdering.ProcessStoreAtStagingRequest(Order("AB3"), "AB3");
                Assert.Equal("AB3", (string)XElement.Parse(mobileOrdering.ProcessSearchSpecificOrder("AB3")).Element("Order").Attribute("key"));

                Assert.Equal("no_error", mobileOrdering.ProcessCancelMobileOrder("AB3"));

                Assert.Equal("", mobileOrdering.ProcessSearchSpecificOrder("AB3"));
                Assert.Empty(Keys(mobileOrdering.ProcessListOrders(null)));
            }
        }

        [Fact]
        public void Recalling_an_unknown_order_or_moving_a_recalled_one_is_refused()
        {
            using (var kernel = PluginKernel.Start("MobileOrdering"))
            {
                var mobileOrdering = kernel.Channel<IMobileOrdering>();
                mobileOrdering.ProcessStoreAtStagingRequest(Order("AB4"), "AB4");

                mobileOrdering.ProcessRecallOrder(new XElement("View"), "ZZ9");
                Assert.Equal("no_error", mobileOrdering.ProcessIsOrderAlreadyRecalled("ZZ9"));
                Assert.Equal(new[] { "AB4" }, Keys(mobileOrdering.ProcessListOrders(null)));

                mobileOrdering.ProcessRecallOrder(new XElement("View"), "AB4");
                Assert.Equal("order_already_recalled", mobileOrdering.ProcessGetFromStagingRequest(Order("AB4"), "AB4"));
                Assert.Empty(Keys(mobileOrdering.ProcessGetListOfTransferredOrders()));
                Assert.Equal("order_not_found", mobileOrdering.ProcessUpdateOrderStatus("ZZ9", true));
                Assert.Equal("invalid_date", mobileOrdering.ProcessGenerateInformation("31/01/2024", "20240131"));
            }
        }

        [Fact]
        public void Only_an_order_that_crossed_the_boundary_counts_as_waiting_until_its_status_is_updated()
        {
            using (var kernel = PluginKernel.Start("MobileOrdering"))
            {
                var mobileOrdering = kernel.Channel<IMobileOrdering>();
                mobileOrdering.ProcessStoreAtStagingRequest(Order("AB5", crossedBoundary: false), "AB5");
                Assert.Equal("False", mobileOrdering.ProcessIsThereStagingOrder());

                Assert.Equal("no_error", mobileOrdering.ProcessUpdateOrderStatus("AB5", true));

                Assert.Equal("True", mobileOrdering.ProcessIsThereStagingOrder());
            }
        }
    }
}
