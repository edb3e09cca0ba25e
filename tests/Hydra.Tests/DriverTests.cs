using BribeRix.Hydra.NewPOS6Publisher;
using Xunit;

namespace Hydra.Tests
{
    /// <summary>
    /// What NewPOS6 does with the driver (the README's example): create npDrvHydra, start it with the settings
    /// of NewPOS6Publisher.config, hand it an order and STLD events, stop it.
    /// </summary>
    public class DriverTests
    {
        const string Sale =
            "<TLD logVersion=\"1.0\" storeId=\"42\" businessDate=\"20261213\" swVersion=\"6.1\" productionStatus=\"ON\">" +
            "<Node id=\"POS0001\" nodeStatus=\"Open\"><Event Type=\"TRX_Sale\" RegId=\"1\" Time=\"20261213101500\">" +
            "<TRX_Sale status=\"Paid\" POD=\"Front\"><Order key=\"POS0001:100\" totalAmount=\"5.5\" totalTax=\"0.5\"><EventsDetail>" +
            "<SaleEvent Type=\"Ev_SaleTotal\" Time=\"20261213101450\"/><SaleEvent Type=\"TRX_VoidOrder\" Time=\"20261213101455\"/>" +
            "</EventsDetail></Order></TRX_Sale></Event></Node></TLD>";

        const string DrawerOpening =
            "<TLD logVersion=\"1.0\" storeId=\"42\" businessDate=\"20261213\" swVersion=\"6.1\" productionStatus=\"ON\">" +
            "<Node id=\"POS0001\" nodeStatus=\"Open\"><Event Type=\"TRX_UnaDrawerOpening\" RegId=\"1\" Time=\"20261213101600\">" +
            "<TRX_UnaDrawerOpening/></Event></Node></TLD>";

        const string Order = "<eCOCsaleInfo OrderState=\"Paid\" WorkStation_Id=\"2\" PODType=\"FC\" OrderSeqNo=\"1207\" ProductionSide=\"0\"><Item Qty=\"1\" QtyVoided=\"0\"/></eCOCsaleInfo>";

        [Fact]
        public void Operator_login_is_published_with_the_crew_security_level()
        {
            Queues.Subscribe("BribeRix.Hydra.STLD.Messages.v1000.ITRX_OperLogin", "Example.Login");
            npDrvHydra driver = new npDrvHydra();
            Assert.True(driver.Start("Hydra.NP6Publisher.Input", "Hydra.NP6Publisher.Error", 1, 5, "Hydra.NP6Publisher.Subscriptions", "", 0, 0));
            try
            {
                Assert.True(driver.TLDPublish(
                    "<TLD logVersion=\"1.0\" storeId=\"42\" businessDate=\"20261213\" swVersion=\"6.1\" productionStatus=\"ON\">" +
                    "<Node id=\"POS0001\" nodeStatus=\"Open\"><Event Type=\"TRX_OperLogin\" RegId=\"1\" Time=\"20261213090000\">" +
                    "<TRX_OperLogin><CrewID>1234</CrewID><CrewName>Ann</CrewName><CrewSecurityLevel>3</CrewSecurityLevel></TRX_OperLogin></Event></Node></TLD>"));

                var login = Queues.Take("Example.Login", 1)[0];
                Assert.Equal("1234", (string)login.Element("crewId"));
                Assert.Equal("3", (string)login.Element("crewSecurityLevel"));
            }
            finally
            {
                Assert.True(driver.Stop());
            }
        }

        [Fact]
        public void Driver_publishes_orders_and_stld_events_to_the_subscribed_queues()
        {
            Queues.Subscribe("BribeRix.Hydra.STLD.Messages.v1000.ITRX_Sale", "Example.Sales");
            Queues.Subscribe("BribeRix.Hydra.STLD.Messages.v1000.ITRX_UnaDrawerOpening", "Example.Drawer");
            Queues.Subscribe("BribeRix.Hydra.ORB.Messages.v2000.IOrderReadyMessage", "Example.ORB");
            npDrvHydra driver = new npDrvHydra();
            Assert.True(driver.Start("Hydra.NP6Publisher.Input", "Hydra.NP6Publisher.Error", 1, 5, "Hydra.NP6Publisher.Subscriptions", "", 0, 0));
            try
            {
                Assert.True(driver.ORBPublish("ORB2", Order));
                Assert.True(driver.TLDPublish(Sale));
                Assert.True(driver.TLDPublish(DrawerOpening));

                var order = Queues.Take("Example.ORB", 1)[0];
                Assert.Equal("ORB2", (string)order.Element("AssemblyMonitorIdentifier"));
                Assert.Equal("B07", (string)order.Element("DisplayOrderNumber"));

                var sale = Queues.Take("Example.Sales", 1)[0];
                Assert.Equal("Paid", (string)sale.Element("status"));
                var events = sale.Element("order").Element("eventsDetail");
                Assert.Equal("20261213101450", (string)events.Element("Ev_SaleTotal").Element("Ev_SaleTotal").Element("time"));
                Assert.Equal("1", (string)events.Element("TRX_VoidOrder").Element("TRX_VoidOrder").Element("index"));

                var drawer = Queues.Take("Example.Drawer", 1)[0];
                Assert.Equal("BribeRix.Hydra.STLD.Messages.v1000.TRX_UnaDrawerOpening", (string)drawer.Attribute("type"));
                Assert.Equal("20261213101600", (string)drawer.Element("time"));
            }
            finally
            {
                Assert.True(driver.Stop());
            }
        }
    }
}
