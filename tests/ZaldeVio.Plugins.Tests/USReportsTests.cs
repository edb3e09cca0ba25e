using System.Linq;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.Reports;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugins.Tests
{
    // The US reports (122-129) laid out beside 163 in plugins/Reports/, run by ProcessReport as the POS asks for them:
    // the report's class and extension scope, the config XML and the NP6 report XMLs (small ones, made for each test).
    public class USReportsTests
    {
        // The config goes in the request's query string, whose values Mono's UriTemplate cuts at their first '='
        // (it unescapes the query before splitting it): it holds no attributes here.
        private const string Config = "<Config><StoreId>1234</StoreId><PosId>POS0001</PosId><StoreName>Test Store</StoreName></Config>";

        private const string Cash =
            "<Response requestDataType=\"Cash\" creationDate=\"20261213 10:30:00\"><POS id=\"POS0001\" businessDate=\"20261213\">" +
            "<OperatorSession id=\"12\" name=\"Alice\" logout=\"\"><CashDetails><TransfersOut>" +
            "<Transfer timestamp=\"20261213 10:00:00\" amount=\"25.50\" foreignAmount=\"25.50\"/></TransfersOut></CashDetails></OperatorSession>" +
            "</POS></Response>";

        private static string Run(string report, string scope, params string[] data)
        {
            using (var kernel = PluginKernel.Start("Reports"))
            {
                // The node's entry in the USReportsOperations section (ReportsNodes), as 120 writes it for a POS node.
                var configuration = kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>();
                Section section = null;
                for (var i = 0; i < 100 && (section = configuration.ReadNodeSection("USReportsOperations", "Node1")) == null; i++) Thread.Sleep(100);
                Assert.True(section != null, kernel.Log);
                section = section.Clone();
                section.ListSubSections.Single(l => l.Name == "ReportsNodes").Add().Get("NodeName").ValueString = "Node1";
                configuration.UpdateNodeSection(section, "Node1");

                return kernel.Channel<IReports>().ProcessReport(report, scope, Config, data).Content;
            }
        }

        [Fact]
        public void Cash_in_drawer_prints_the_logged_in_cashier_and_the_skims()
        {
            var report = Run("ReportCashInDrawer", "USCashReports", Cash);
            Assert.Contains("Cashier\n  Name: Alice", report.Replace("\r", ""));
            Assert.Contains("Skims\n  Amount: 25.50", report.Replace("\r", ""));
        }

        [Fact]
        public void Skim_slip_prints_the_open_session_and_its_latest_transfer_out()
        {
            var report = Run("ReportSkimSlip", "USRestaurantOpsReports", Cash);
            Assert.Contains("StoreName: Test Store", report);
            Assert.Contains("OperatorName: Alice", report);
            Assert.Contains("CashValue: 25.50", report);
        }

        [Fact]
        public void Skim_slip_of_a_session_without_transfers_out_prints_no_cash()
        {
            var report = Run("ReportSkimSlip", "USRestaurantOpsReports",
                "<Response requestDataType=\"Cash\" creationDate=\"20261213 10:30:00\"><POS id=\"POS0001\" businessDate=\"20261213\">" +
                "<OperatorSession id=\"12\" name=\"Alice\" logout=\"\"/></POS></Response>");
            Assert.Contains("OperatorName: Alice", report);
            Assert.Contains("CashValue: 0\n", report.Replace("\r", ""));
        }

        [Fact]
        public void Skim_slip_when_every_session_has_logged_out_prints_no_operator_and_no_cash()
        {
            var report = Run("ReportSkimSlip", "USRestaurantOpsReports",
                "<Response requestDataType=\"Cash\" creationDate=\"20261213 10:30:00\"><POS id=\"POS0001\" businessDate=\"20261213\">" +
                "<OperatorSession id=\"12\" name=\"Alice\" logout=\"20261213 10:00:00\"/></POS></Response>");
            Assert.Contains("OperatorName: \nOperatorId: 0\nCashValue: 0\n", report.Replace("\r", ""));
        }

        [Fact]
        public void Open_orders_name_the_pod_of_a_front_counter_order()
        {
            var report = Run("ReportOpenOrders", "USRestaurantOpsReports",
                "<Response requestDataType=\"OpenOrders\" creationDate=\"20261213 10:30:00\"><Orders>" +
                "<View pod=\"0\" operatorName=\"Alice\" orderId=\"5\" grossAmount=\"5.00\" saleTime=\"101500\"><ViewTimes totalTime=\"60\"/></View>" +
                "</Orders></Response>");
            Assert.Contains("PodName: FRONT_COUNTER  Operator: Alice  OrderId: 5", report);
        }

        [Fact]
        public void Hourly_sales_by_date_sums_the_sales_of_each_hour_segment()
        {
            var report = Run("ReportSaleHourByDate", "USHourlySalesReports", Cash,
                "<Response requestDataType=\"HourlySales\"><DayPartitioning><Segment id=\"1\" begTime=\"1000\" dayOffset=\"0\"/>" +
                "<Segment id=\"2\" begTime=\"1100\" dayOffset=\"0\"/></DayPartitioning><StoreTotal>" +
                "<Sales id=\"1\" tc=\"3\" extTC=\"3\" productNetAmount=\"30.00\"/><Sales id=\"2\" tc=\"2\" extTC=\"2\" productNetAmount=\"20.00\"/>" +
                "</StoreTotal></Response>");
            Assert.Contains("\"TotalTC\": 5", report);
            Assert.Contains("\"TotalProductSale\": 50.00", report);
        }

        [Fact]
        public void Grill_slip_lists_the_order_items_of_the_view()
        {
            var report = Run("GrillSlip", "USOffers",
                "<VIEW><View tenderPOS=\"POS0001\" orderKey=\"POS0001:123\" major=\"1\" minor=\"1\"><ItemView><level>0</level><quantity>1</quantity>" +
                "<longName>Big Burger</longName><productCode>10</productCode></ItemView></View></VIEW>");
            Assert.Contains("StoreName: Test Store", report);
            Assert.Contains("ProductCode: 10", report);
            Assert.Contains("LongName: Big Burger  Quantity: 1", report);
        }

        [Fact]
        public void Product_mix_by_date_lists_the_products_sold()
        {
            var report = Run("ReportPMixByDate", "USProductsReports",
                "<Response requestDataType=\"Cash\" creationDate=\"20261213 10:30:00\"><POS id=\"POS0001\" businessDate=\"20261213\"/></Response>",
                "<Response requestDataType=\"PMix\"><ProductTable><ProductInfo id=\"10\" name=\"Big Burger\"/></ProductTable><POS id=\"POS0001\">" +
                "<FamilyGroup groupCode=\"1\" groupName=\"FOOD\"><Product id=\"10\"><OperationType operationType=\"SALE\">" +
                "<PMix qtyEatIn=\"3\" netAmountEatIn=\"15.00\"/></OperationType></Product></FamilyGroup></POS></Response>");
            Assert.Contains("\"Name\": \"Big Burger\"", report);
            Assert.Contains("\"Sold\": 3", report);
            Assert.Contains("\"Amount\": 15.00", report);
        }

        [Fact]
        public void Receipt_lists_the_order_items_and_totals()
        {
            var report = Run("Receipt", "USReceiptReports",
                "<VIEW><View totalAmount=\"5.35\" grossAmount=\"5.00\" totalTax=\"0.35\" operatorId=\"12\" saleDate=\"20261213\" saleTime=\"103000\" " +
                "tenderPOS=\"POS0001\" orderKey=\"POS0001:123\" orderId=\"123\" major=\"1\" minor=\"1\">" +
                "<ItemView><level>0</level><quantity>1</quantity><longName>Big Burger</longName><totalPrice>5.00</totalPrice><productCode>10</productCode></ItemView>" +
                "</View></VIEW>");
            Assert.Contains("\"Description\": \"1 Big Burger\"", report);
            Assert.Contains("\"TotalAmount\": 5.35", report);
        }

        [Fact]
        public void Receipt_lists_the_tax_items_of_a_view_without_a_tax_chain()
        {
            var report = Run("Receipt", "USReceiptReports",
                "<VIEW><View totalAmount=\"5.35\" grossAmount=\"5.00\" totalTax=\"0.35\" operatorId=\"12\" saleDate=\"20261213\" saleTime=\"103000\" " +
                "tenderPOS=\"POS0001\" orderKey=\"POS0001:123\" orderId=\"123\" major=\"1\" minor=\"1\"><taxItem id=\"1\" amount=\"0.35\" rate=\"7.00\"/></View></VIEW>");
            Assert.Contains("\"Rate\": \"7.00\"", report);
        }

        [Fact]
        public void Receipt_gives_a_tax_item_its_calculation_sequence_from_a_longer_tax_chain()
        {
            var report = Run("Receipt", "USReceiptReports",
                "<VIEW><View totalAmount=\"5.35\" grossAmount=\"5.00\" totalTax=\"0.35\" operatorId=\"12\" saleDate=\"20261213\" saleTime=\"103000\" " +
                "tenderPOS=\"POS0001\" orderKey=\"POS0001:123\" orderId=\"123\" major=\"1\" minor=\"1\"><taxChain><tax id=\"1\" calculationSequence=\"2\"/>" +
                "<tax id=\"2\" calculationSequence=\"1\"/></taxChain><taxItem id=\"1\" amount=\"0.35\" rate=\"7.00\"/></View></VIEW>");
            Assert.Contains("\"CalculationSequence\": 2", report);
        }

        [Fact]
        public void Operator_logout_leaves_front_counter_gift_certificates_out_of_the_drive_thru_sales()
        {
            var report = Run("ReportOperatorLogout", "USCashReports",
                "<Response requestDataType=\"Cash\" creationDate=\"20261213 10:30:00\"><POS id=\"POS0001\" businessDate=\"20261213\" podShort=\"FC\">" +
                "<OperatorSession id=\"12\" name=\"Alice\" login=\"20261213 08:00:00\" logout=\"20261213 10:00:00\"/></POS></Response>",
                "<Response requestDataType=\"PMix\"><POS id=\"POS0001\" podShort=\"FC\"><OperatorSession id=\"12\" login=\"20261213 08:00:00\" logout=\"20261213 10:00:00\">" +
                "<Product id=\"936\"><OperationType operationType=\"SALE\"><PMix qtyEatIn=\"1\" netAmtEatIn=\"10.00\"/></OperationType></Product></OperatorSession></POS></Response>");
            Assert.Contains("NetSalesDriveThru\n  Quantity: 0\n  Amount: 0", report.Replace("\r", ""));
        }

        [Fact]
        public void Make_your_own_speed_of_service_adds_up_the_service_times_of_each_hour()
        {
            var report = Run("ReportSosMfy", "USSosReports", Cash,
                "<Response requestDataType=\"SOS\"><DayPartitioning><Segment id=\"1\" begTime=\"1000\"/></DayPartitioning><PresetsTable totalTarget=\"90000\"/>" +
                "<StoreTotals productionNodeId=\"MFY\"><ServiceTime segmentId=\"1\" tc=\"4\" itemsCount=\"6\" untilServe=\"120000\">" +
                "<ProductionTime tcUnder25=\"3\" tcOver50=\"1\"/></ServiceTime></StoreTotals></Response>");
            Assert.Contains("\"ItemsAverage\": 1.5", report);
            Assert.Contains("\"TakingTimeAverage\": 30.0", report);
            Assert.Contains("\"ErrorMessage\": null", report);
        }

        [Fact]
        public void Combined_speed_of_service_carries_the_cbb_figures_of_each_hour()
        {
            var sos = "<Response requestDataType=\"SOS\"><DayPartitioning><Segment id=\"1\" begTime=\"1000\"/></DayPartitioning><PresetsTable totalTarget=\"90000\"/>" +
                "<StoreTotals productionNodeId=\"{0}\"><ServiceTime segmentId=\"1\" tc=\"3\" untilServe=\"45000\"><ProductionTime/></ServiceTime></StoreTotals></Response>";
            var report = Run("ReportSosCsr", "USSosReports", Cash, string.Format(sos, "FC"), string.Format(sos, "DT"), string.Format(sos, "MFY"), string.Format(sos, "CBB"));
            Assert.Contains("\"CbbTakingTimeAverage\": 15.0", report);
        }

        [Theory]
        [InlineData("ReportSosDTHourly", "DT")]
        [InlineData("ReportSosFc", "FC")]
        public void Drive_thru_and_front_counter_speed_of_service_sum_the_sales_of_each_hour_of_their_node(string name, string node)
        {
            var report = Run(name, "USSosReports", Cash,
                "<Response requestDataType=\"SOS\"><DayPartitioning><Segment id=\"1\" begTime=\"1000\"/></DayPartitioning><PresetsTable totalTarget=\"90000\"/>" +
                "<StoreTotals productionNodeId=\"" + node + "\"><ServiceTime segmentId=\"1\" tc=\"4\" totalAmount=\"20.00\"/></StoreTotals></Response>");
            Assert.Contains("\"TC\": 4", report);
            Assert.Contains("\"ProductSale\": 20.00", report);
        }
    }
}
