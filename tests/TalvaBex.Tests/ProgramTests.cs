using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using dorlaVia;
using FcuEmulator;
using Xunit;

namespace TalvaBex.Tests
{
    /// <summary>
    /// 057 and 193 use the fixed folders of the POS machine (/FisManTR, /Newpos61); the tests make
    /// them, with the POS host's files the programs read.
    /// </summary>
    [Collection("fcu")]
    public class ProgramTests
    {
        static void makeFolders(params string[] dirs)
        {
            foreach (string d in dirs)
                Directory.CreateDirectory(d);
        }

        /// <summary>The POS host's files and an open business day on the FCU emulator.</summary>
        static LorrevexAdapter openDay()
        {
            FcuEmulatorCommunicator.reset();
            makeFolders("/FisManTR/config", "/FisManTR/DATA", "/FisManTR/KZR", "/FisManTR/tmp", "/FisManTR/log", "/FisManTR/HISTORY", "/FisManTR/sh", "/FisManTR/upd", "/Newpos61/bin", "/Newpos61/POSData");
            // the code names the data folder both DATA and Data
            if (!Directory.Exists("/FisManTR/Data"))
                Process.Start("ln", "-s /FisManTR/DATA /FisManTR/Data").WaitForExit();
            foreach (string f in Directory.GetFiles("/FisManTR/KZR"))
                File.Delete(f);
            File.WriteAllText("/Newpos61/bin/Config.xml",
                "<Config><supervisorUserID>80101</supervisorUserID><supervisorUserName>SUPERVISOR</supervisorUserName>" +
                "<supervisorUserPassword>123456</supervisorUserPassword><printProductBarcodeInReceipt>false</printProductBarcodeInReceipt>" +
                "<maxLogFileCount>30</maxLogFileCount></Config>");
            File.WriteAllText("/Newpos61/POSData/TRInfo.xml",
                "<Info><StoreInfo><StoreIdNumber>0042</StoreIdNumber>" +
                "<ReceiptHeaderLines><Line><Index>0</Index><Text>ORNEK MAGAZA</Text></Line></ReceiptHeaderLines>" +
                "<ReceiptFooterLines><Line><Index>0</Index><Text>TESEKKURLER</Text></Line></ReceiptFooterLines></StoreInfo>" +
                "<PosInfo><PosNumber>1</PosNumber><PodType>CSO</PodType></PosInfo></Info>");

            LorrevexAdapter pos = LorrevexAdapter.Instance;
            Assert.Equal(0, pos.OpenPort());
            pos.ReadStoreDBParameters(0, 0, DateTime.Now.ToString("yyyyMMdd"), "", "", "", "", new[] { 10, 80, 180, 999, 999, 999, 999, 999 });
            int i1, i2, i3, i4, i5, i6;
            long l1, l2;
            Assert.Equal(0, pos.ECFInitialize3(out i1, out i2, out i3, out i4, out i5, out l1, out l2, out i6));
            Assert.Equal(0, pos.ECFBeginOfDay());
            return pos;
        }

        [Fact]
        public void EcfSaleAndZReportIntoKzrFolder()
        {
            LorrevexAdapter pos = openDay();
            Assert.Equal(0, pos.ECFBeginOfSaleEx3("", 1, 1, "KASIYER", 1, 0, 0, 0, 0, 0));
            Assert.Equal(0, pos.ECFSaleEx3(1001, "COLA", "COLA", 2, 0, 250, 0, 500, 500, 2, 1, 0));
            Assert.Equal(0, pos.ECFTotalSaleEx3(500, 0, 0, 0, 0, 0, 0, 0));
            Assert.Equal(0, pos.ECFTenderingEx3(2, 0, 0, "NAKIT", 500, 0, "", "", 0, 0));
            long receiptNo, saleTotal, discount;
            Assert.Equal(0, pos.ECFEndOfSaleEx3(out receiptNo, out saleTotal, out discount));
            Assert.Equal(500, saleTotal);
            Assert.Equal(0, pos.ECFEndOfDay());

            string kzr = Directory.GetFiles("/FisManTR/KZR", "Z42_*.xml").Single();
            XElement z = XDocument.Load(kzr).Root.Element("ZDETAIL");
            Assert.Equal("500", z.Element("Z_TUTARI").Value);
            Assert.Equal("500", z.Element("NAKIT").Value);
            Assert.Equal("1", z.Element("SATIS_FIS_SAYISI").Value);
            Assert.Equal("1", z.Element("Z_NO").Value);
        }

        [Fact]
        public void ReceiptDiscountLowersOnlyThatReceiptsVatBase()
        {
            LorrevexAdapter pos = openDay();
            long receiptNo, saleTotal, discount;
            foreach (long off in new long[] { 0, 50 })
            {
                Assert.Equal(0, pos.ECFBeginOfSaleEx3("", 1, 1, "KASIYER", 1, 0, 0, 0, 0, 0));
                Assert.Equal(0, pos.ECFSaleEx3(1001, "COLA", "COLA", 2, 0, 250, 0, 500, 500, 2, 1, 0));
                Assert.Equal(0, pos.ECFTotalSaleEx3(500, off, off / 5, 0, 0, 0, 0, 0));
                Assert.Equal(0, pos.ECFTenderingEx3(2, 0, 0, "NAKIT", 500 - off, 0, "", "", 0, 0));
                Assert.Equal(0, pos.ECFEndOfSaleEx3(out receiptNo, out saleTotal, out discount));
            }
            // 18% rows of the day: 500 + (500 - 10% of 500)
            XElement kzr = XDocument.Load(dorlaVia.Definitions.tempKZRFilePath).Root;
            Assert.Equal("950", kzr.Descendants("KDVMATRAHI_3").First().Value);
            Assert.Equal(0, pos.ECFEndOfDay());
        }

        [Fact]
        public void SetDateTimeSendsTheGivenTime()
        {
            LorrevexAdapter pos = openDay();
            dorlaVia.Definitions.isKiosk = true;   // one try, its code returned
            try
            {
                Assert.Equal(0, pos.ECFSetDateTime(DateTime.Now.ToString("yyyyMMddHHmmss"), 1));
            }
            finally
            {
                dorlaVia.Definitions.isKiosk = false;
            }
            Assert.Equal(0, pos.ECFEndOfDay());
        }

        [Fact]
        public void EndOfDayFreesFirstJournalCopyName()
        {
            RALMETEC journal = new RALMETEC { RALMETECFileName = "RALMETEC001.DAT" };
            journal.RALMETECHistoryFolderName = Path.Combine(Path.GetTempPath(), "HISTORY" + Guid.NewGuid().ToString("N"));
            makeFolders(journal.RALMETECHistoryFolderName);
            File.WriteAllText(Path.Combine(journal.RALMETECHistoryFolderName, "RALMETEC001.001"), "day 1");

            Assert.Equal("RALMETEC001.001", journal.getRALMETECHistoryName(journal));
            Assert.Equal("day 1", File.ReadAllText(Path.Combine(journal.RALMETECHistoryFolderName, "RALMETEC001.002")));
            Assert.False(File.Exists(Path.Combine(journal.RALMETECHistoryFolderName, "RALMETEC001.001")));
        }

        [Fact]
        public void UpdaterUploadsPackageAndArchivesIt()
        {
            makeFolders("/FisManTR/upd");
            File.Delete("/FisManTR/upd/success.upd");
            byte[] package = new byte[5000];
            new Random(7).NextBytes(package);
            File.WriteAllBytes("/FisManTR/upd/encoreupdate_test.tar.gz", package);
            DateTime start = DateTime.Now.AddSeconds(-1);

            string dir = Path.GetDirectoryName(typeof(ProgramTests).Assembly.Location);
            ProcessStartInfo psi = new ProcessStartInfo("mono", "Updatefcu.exe") { WorkingDirectory = dir, UseShellExecute = false };
            using (Process p = Process.Start(psi))
            {
                Assert.True(p.WaitForExit(180000), "Updatefcu did not finish");
                Assert.Equal(0, p.ExitCode);
            }

            Assert.False(File.Exists("/FisManTR/upd/encoreupdate_test.tar.gz"));
            Assert.True(File.Exists("/FisManTR/upd/success.upd"));
            string archived = Directory.GetFiles("/FisManTR/upd/Done", "*_encoreupdate_test.tar.gz")
                .Single(f => File.GetLastWriteTime(f) >= start || File.GetCreationTime(f) >= start);
            Assert.Equal(package, File.ReadAllBytes(archived));
            Assert.Contains("NewstrVerFiscal: 1.0.1", File.ReadAllText("/FisManTR/upd/Done/fcuUpdate.log"));
        }
    }
}
