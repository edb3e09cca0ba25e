// Example for 065 npDrvHydra: does the part of NewPOS6, the POS host that loads the driver (not in the tree).
// It creates the driver, starts it with the queues of NewPOS6Publisher.config (the host's configuration file),
// hands it an order for the ORB and two STLD events (a sale with its total and void, a drawer opening), stops
// it and prints where the published messages are. The subscribers' registrations ship in
// queues/Hydra.NP6Publisher.Subscriptions/ beside the exe.
using System;
using System.IO;
using System.Threading;
using BribeRix.Hydra.NewPOS6Publisher;

class Program
{
    const string Order = "<eCOCsaleInfo OrderState=\"Paid\" WorkStation_Id=\"2\" PODType=\"FC\" OrderSeqNo=\"1207\" ProductionSide=\"0\"><Item Qty=\"1\" QtyVoided=\"0\"/></eCOCsaleInfo>";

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

    static int Main()
    {
        npDrvHydra driver = new npDrvHydra();
        if (!driver.Start("Hydra.NP6Publisher.Input", "Hydra.NP6Publisher.Error", 1, 5, "Hydra.NP6Publisher.Subscriptions", "1,A;2,B", 2, 0))
        {
            Console.WriteLine("Start failed");
            return 1;
        }
        Console.WriteLine("ORBPublish ORB2: {0}", driver.ORBPublish("ORB2", Order));
        Console.WriteLine("TLDPublish sale: {0}", driver.TLDPublish(Sale));
        Console.WriteLine("TLDPublish drawer opening: {0}", driver.TLDPublish(DrawerOpening));
        // The POS keeps running after handing over events; the driver delivers them from its own thread.
        Thread.Sleep(2000);
        Console.WriteLine("Stop: {0}", driver.Stop());

        foreach (string queue in new[] { "Example.ORB", "Example.Sales", "Example.Drawer" })
        {
            string folder = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "queues"), queue);
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.xml") : new string[0];
            Array.Sort(files, StringComparer.Ordinal);
            Console.WriteLine("{0}: {1} message(s){2}", folder, files.Length, files.Length > 0 ? ", newest " + Path.GetFileName(files[files.Length - 1]) : "");
        }
        return 0;
    }
}
