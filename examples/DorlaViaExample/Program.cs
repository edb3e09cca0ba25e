// Example for 057 dorlaVia over 177 TalvaBex: does the part of the POS (NewPOS, not in the tree) that calls dorlaVia's
// ECF API. It opens the fiscal unit, starts the day, rings a sale of two items paid in cash, prints an X report and
// ends the day, printing each call's result (0 = success). TalvaBex drives stubs/FcuEmulator (beside TalvaBex.dll)
// in place of the fiscal cash register unit. dorlaVia reads and writes the POS machine's fixed folders
// (/Newpos61/bin/Config.xml, /Newpos61/POSData/TRInfo.xml, /FisManTR/...): the files written are listed at the end
// (/FisManTR/Data is the code's other name of /FisManTR/DATA, a link to it, and not listed twice).
using System;
using System.IO;
using System.Linq;
using dorlaVia;

class Program
{
    static int Main()
    {
        DateTime start = DateTime.Now;
        LorrevexAdapter pos = LorrevexAdapter.Instance;
        Show("OpenPort", pos.OpenPort());
        pos.ReadStoreDBParameters(0, 0, DateTime.Now.ToString("yyyyMMdd"), "", "", "", "", new[] { 10, 80, 180, 999, 999, 999, 999, 999 });
        int action, shouldVoid, openSale, saleCount, seqNo, fiscalState;
        long value, tenderAmount;
        Show("ECFInitialize3", pos.ECFInitialize3(out action, out shouldVoid, out openSale, out saleCount, out seqNo, out value, out tenderAmount, out fiscalState));
        Show("ECFBeginOfDay", pos.ECFBeginOfDay());

        Show("ECFBeginOfSaleEx3", pos.ECFBeginOfSaleEx3("", 1, 1, "KASIYER", 1, 0, 0, 0, 0, 0));
        Show("ECFSaleEx3 2 x COLA 2.50", pos.ECFSaleEx3(1001, "COLA", "COLA", 2, 0, 250, 0, 500, 500, 2, 1, 0));
        Show("ECFSaleEx3 1 x HAMBURGER 7.50", pos.ECFSaleEx3(1002, "HAMBURGER", "HAMBURGER", 1, 0, 750, 0, 750, 1250, 1, 2, 0));
        Show("ECFTotalSaleEx3 12.50", pos.ECFTotalSaleEx3(1250, 0, 0, 0, 0, 0, 0, 0));
        Show("ECFTenderingEx3 cash 12.50", pos.ECFTenderingEx3(2, 0, 0, "NAKIT", 1250, 0, "", "", 0, 0));
        long receiptNo, saleTotal, discount;
        Show("ECFEndOfSaleEx3", pos.ECFEndOfSaleEx3(out receiptNo, out saleTotal, out discount));
        Console.WriteLine("  receipt {0}, total {1}, discount {2}", receiptNo, saleTotal, discount);

        Show("ECFXreport", pos.ECFXreport());
        Show("ECFEndOfDay", pos.ECFEndOfDay());
        Show("ECFclose", pos.ECFclose());

        Console.WriteLine("files written:");
        foreach (string root in new[] { "/FisManTR", "/Newpos61", Directory.GetCurrentDirectory() })
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories).Where(f => File.GetLastWriteTime(f) >= start && !f.StartsWith("/FisManTR/Data/")).OrderBy(f => f))
                Console.WriteLine("  " + file);
        return 0;
    }

    static void Show(string call, int result)
    {
        Console.WriteLine("{0}: {1}", call, result);
    }
}
