using System.Collections.Generic;
using System.IO;
using System.Linq;
using LorbeTecServer;
using Xunit;

namespace StoreTools.Tests
{
    public class LorbeTecTests
    {
        // One fixed-width (110 character) RALMETEC journal record.
        private static string Record(string type, string sub = "000", string rate = "00", string code = "", char sign = '+',
                                     int qty = 0, int amount1 = 0, int amount2 = 0, string time = "20261213101500", int receipt = 1)
        {
            return string.Join("|", "0042", "001", "00000001", time, receipt.ToString("0000000000"), "000", type, sub, rate, "0007",
                               code.PadLeft(20, '0'), sign + qty.ToString("000000"), amount1.ToString("000000000"), amount2.ToString("000000000"));
        }

        private static IEnumerable<string> Sale(int receipt, string time)
        {
            yield return Record("B", "100", time: time, receipt: receipt, qty: receipt);
            yield return Record("I", "001", "08", "12345", qty: 2, amount1: 500, amount2: 1000, time: time, receipt: receipt);
            yield return Record("V", amount2: 74, time: time, receipt: receipt);
            yield return Record("P", amount2: 1000, time: time, receipt: receipt);
            yield return Record("E", code: "12345678900000000", qty: 1, amount1: 1, amount2: 1000, time: time, receipt: receipt);
        }

        private static IEnumerable<string> ZReport(string time)
        {
            yield return Record("Z", "000", amount1: 1000, amount2: 74, time: time);
            yield return Record("Z", "010", amount2: 1, time: time);
            yield return Record("Z", "020", amount1: 5000, amount2: 370, time: time);
            yield return Record("Z", "030", qty: 8, amount1: 74, amount2: 926, time: time);
            yield return Record("Z", "080", code: "SIMFISCAL0001", qty: 1, amount2: 7, time: time);
        }

        private static void Append(string file, IEnumerable<string> records)
        {
            File.AppendAllText(file, string.Concat(records.Select(r => r + "\r\n")));
        }

        // Starts the service in a work folder, with its own settings pointing it at the stand-in server.
        private static System.Diagnostics.Process StartService(string dir, ReceivingServer server, int timerPeriod = 15)
        {
            string bin = Directory.CreateDirectory(Path.Combine(dir, "bin")).FullName;
            File.Copy(TestDir.Built("LorbeTec.exe"), Path.Combine(bin, "LorbeTec.exe"));
            File.WriteAllText(Path.Combine(bin, "LorbeTec.exe.config"),
                File.ReadAllText(TestDir.Built("LorbeTec.exe.config")).Replace("<value>5000</value>", "<value>" + server.Port + "</value>")
                                     .Replace("<value>15</value>", "<value>" + timerPeriod + "</value>"));
            File.WriteAllText(Path.Combine(dir, @"E:\NewPos61\PosData\TRInfo.xml"), "<TRInfo><PosNumber>1</PosNumber></TRInfo>");
            return TestDir.Start("mono-service", "--no-daemon -l:" + Path.Combine(dir, "svc.lock") + " -d:" + dir + " " + Path.Combine(bin, "LorbeTec.exe"), dir);
        }

        [Fact]
        public void SendsSaleAndZReportAndKeepsRefusedRecordForResend()
        {
            string dir = TestDir.Create("lorbetec");
            string received = Path.Combine(dir, "received.dat");
            var server = new ReceivingServer(0, received);
            server.Start();

            // Its E:\ paths are plain file names in the working folder under Mono.
            string journal = Path.Combine(dir, @"E:\FisManTR\DATA\RALMETEC001.dat");
            Append(journal, Sale(1, "20261213101500").Concat(ZReport("20261213220000")));
            string failed = Path.Combine(dir, @"E:\LorbeTec\FailedData.dat");

            var service = StartService(dir, server);
            try
            {
                Assert.True(TestDir.WaitFor(() => TestDir.ReadShared(received).Contains("Z|"), 60000));
                string[] records = TestDir.ReadShared(received).Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
                Assert.StartsWith("H|Sale|1|12.13.2026 00:00:00|1|", records[0]);
                Assert.StartsWith("L|Sale|1|", records[1]);
                string[] z = records[2].Split('|');
                Assert.Equal(new[] { "Z", "0042", "0000000SIMFISCAL0001", "001" }, z.Take(4));
                Assert.Equal("000000007", z[41]);
                Assert.Equal("000005000", z[44]);

                // With the server gone, the next receipt is kept for a later resend.
                server.Stop();
                Append(journal, Sale(2, "20261213230000"));
                Assert.True(TestDir.WaitFor(() => TestDir.ReadShared(failed).Contains("H|Sale|1|12.13.2026 00:00:00|2|"), 60000));
            }
            finally
            {
                TestDir.Stop(service);
                server.Stop();
            }
        }

        [Fact]
        public void AVoidTakesOutOnlyOneOfTwoLinesOfTheSameProduct()
        {
            string dir = TestDir.Create("lorbetec-void");
            string received = Path.Combine(dir, "received.dat");
            var server = new ReceivingServer(0, received);
            server.Start();
            string time = "20261213101500";
            Append(Path.Combine(dir, @"E:\FisManTR\DATA\RALMETEC001.dat"), new[]
            {
                Record("B", "100", time: time, qty: 1),
                Record("I", "001", "08", "12345", qty: 1, amount1: 500, amount2: 500, time: time),
                Record("I", "001", "08", "12345", qty: 1, amount1: 500, amount2: 500, time: time),
                Record("I", "002", "08", "12345", qty: 1, amount1: 500, amount2: 500, time: time),
                Record("V", amount2: 37, time: time),
                Record("P", amount2: 500, time: time),
                Record("E", code: "12345678900000000", qty: 1, amount1: 1, amount2: 500, time: time)
            });

            var service = StartService(dir, server);
            try
            {
                Assert.True(TestDir.WaitFor(() => TestDir.ReadShared(received).Contains("H|"), 60000));
                Assert.True(TestDir.WaitFor(() => Count(received, "L|Sale|") == 1, 10000));
            }
            finally
            {
                TestDir.Stop(service);
                server.Stop();
            }
        }

        [Fact]
        public void AMoneyOnlyDiscountKeepsItsItemOnTheReceipt()
        {
            string dir = TestDir.Create("lorbetec-discount");
            string received = Path.Combine(dir, "received.dat");
            var server = new ReceivingServer(0, received);
            server.Start();
            List<string> sale = Sale(1, "20261213101500").ToList();
            sale.Insert(2, Record("C", "001", "08", "12345", '-', amount1: 100, amount2: 100, time: "20261213101500"));
            Append(Path.Combine(dir, @"E:\FisManTR\DATA\RALMETEC001.dat"), sale);

            var service = StartService(dir, server);
            try
            {
                Assert.True(TestDir.WaitFor(() => TestDir.ReadShared(received).Contains("L|"), 60000));
                string[] header = TestDir.ReadShared(received).Split('\n').First(r => r.StartsWith("H|")).Split('|');
                // customer code and NOF_LINES
                Assert.Equal(new[] { "0", "1" }, new[] { header[5], header[12] });
            }
            finally
            {
                TestDir.Stop(service);
                server.Stop();
            }
        }

        [Fact]
        public void StartsWithATimerPeriodOfAMinute()
        {
            string dir = TestDir.Create("lorbetec-period");
            string received = Path.Combine(dir, "received.dat");
            var server = new ReceivingServer(0, received);
            server.Start();
            Append(Path.Combine(dir, @"E:\FisManTR\DATA\RALMETEC001.dat"), Sale(1, "20261213101500"));

            var service = StartService(dir, server, 60);
            try
            {
                Assert.True(TestDir.WaitFor(() => TestDir.ReadShared(received).Contains("H|Sale|1|"), 60000));
            }
            finally
            {
                TestDir.Stop(service);
                server.Stop();
            }
        }

        private static int Count(string file, string prefix)
        {
            return TestDir.ReadShared(file).Split('\n').Count(r => r.StartsWith(prefix));
        }

        [Fact]
        public void SendsEveryReceiptAfterAZReportAndBothRecordsOfAPromotion()
        {
            string dir = TestDir.Create("lorbetec-after-z");
            string received = Path.Combine(dir, "received.dat");
            var server = new ReceivingServer(0, received);
            server.Start();

            string journal = Path.Combine(dir, @"E:\FisManTR\DATA\RALMETEC001.dat");
            List<string> sale = Sale(1, "20261213101500").ToList();
            sale.Insert(2, Record("C", "001", "08", "12345", '-', amount1: 100, amount2: 100, time: "20261213101500"));
            Append(journal, sale.Concat(ZReport("20261213220000")));

            var service = StartService(dir, server);
            try
            {
                Assert.True(TestDir.WaitFor(() => TestDir.ReadShared(received).Contains("Z|"), 60000));
                // The promotion goes as its line and its negated discount line.
                Assert.Equal(3, Count(received, "L|Sale|"));

                Append(journal, Sale(2, "20261214101500"));
                Assert.True(TestDir.WaitFor(() => Count(received, "H|") == 2, 60000));
                Append(journal, Sale(3, "20261214111500"));
                Assert.True(TestDir.WaitFor(() => Count(received, "H|") == 3, 30000));
            }
            finally
            {
                TestDir.Stop(service);
                server.Stop();
            }
        }

        [Fact]
        public void MarksAPromotedProductWithTheReceiptsPromoCode()
        {
            string dir = TestDir.Create("lorbetec-promo");
            string received = Path.Combine(dir, "received.dat");
            var server = new ReceivingServer(0, received);
            server.Start();

            File.WriteAllText(Path.Combine(dir, @"E:\FisManTR\config\PROMO.DAT"), "P: 00000000000000012345\r\n");
            List<string> sale = Sale(1, "20261213101500").ToList();
            sale.Insert(2, Record("X", "001", code: "CAMP7", time: "20261213101500"));
            Append(Path.Combine(dir, @"E:\FisManTR\DATA\RALMETEC001.dat"), sale);

            var service = StartService(dir, server);
            try
            {
                Assert.True(TestDir.WaitFor(() => TestDir.ReadShared(received).Contains("L|"), 60000));
                string line = TestDir.ReadShared(received).Split('\n').First(r => r.StartsWith("L|"));
                Assert.Contains("|00000000000000012345|", line);
                Assert.Contains("|000000000000000CAMP7|null$#$", line);
            }
            finally
            {
                TestDir.Stop(service);
                server.Stop();
            }
        }
    }
}
