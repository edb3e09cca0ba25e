using System;
using System.Net;
using System.Net.Sockets;
using FcuEmulator;
using TalvaBex;
using Xunit;

namespace TalvaBex.Tests
{
    /// <summary>
    /// The driver's jobs through its emulation seam (Config/TalvaBex.config in the output folder
    /// loads the FCU stand-in).
    /// </summary>
    [Collection("fcu")]
    public class DriverTests : IDisposable
    {
        readonly FiscalPrinter printer = FiscalPrinter.Instance;

        public DriverTests()
        {
            FcuEmulatorCommunicator.reset();
            Assert.Equal(0, printer.fcuOpen());
        }

        public void Dispose()
        {
            printer.fcuClose();
        }

        int openReceipt()
        {
            Receipt receipt = new Receipt { type = (int)TRANSACTION_TYPE.RECEIPT, taxNumber = "", referanceNumber = "", invoiceInformation = "" };
            int no;
            Assert.Equal(0, printer.fcuOpenReceipt(receipt, out no));
            return no;
        }

        [Fact]
        public void SaleReceiptAndState()
        {
            int no = openReceipt();
            int total;
            Assert.Equal(0, printer.fcuItem(0, "1001", "COLA", 2, 250, 2, 0, "AD", 0, "", 0, 1, out total));
            Assert.Equal(500, total);
            Assert.Equal(0, printer.fcuItemDiscount(0, 100, "INDIRIM", 1, 2, out total));
            Assert.Equal(400, total);

            FCUState state;
            Assert.Equal(0, printer.fcuGetInfo(out state));
            Assert.Equal((int)TRANSACTION_STATE.RECEIPT, state.TransactionState);
            Assert.Equal(400, state.TransactionTotal);
            Assert.Equal(no, state.DocumentNumber);

            int balance;
            Assert.Equal(0, printer.fcuTender(500, "NAKIT", (int)TenderType.Cash, out balance));
            Assert.Equal(-100, balance);
            Assert.Equal(0, printer.fcuCloseDoc(0));

            Assert.Equal(0, printer.fcuGetInfo(out state));
            Assert.Equal((int)TRANSACTION_STATE.MONITOR, state.TransactionState);
        }

        [Fact]
        public void XAndZReports()
        {
            FCUState state;
            Assert.Equal(0, printer.fcuGetInfo(out state));
            int z = state.ZNumber;
            Assert.Equal(0, printer.fcuX());
            Assert.Equal(0, printer.fcuZ());
            Assert.Equal(0, printer.fcuGetInfo(out state));
            Assert.Equal(z + 1, state.ZNumber);
        }

        [Fact]
        public void VatRatesAndHeader()
        {
            VatTable table = VatTable.create();
            table.vats[0].percent = 10;
            table.vats[1].percent = 200;
            Assert.Equal(0, printer.fcuSetVATTable(table));
            VatTable current, next;
            Assert.Equal(0, printer.fcuGetVATTable(out current, out next));
            Assert.Equal(200, current.vats[1].percent);

            Assert.Equal(0, printer.fcuSetReceiptHeader(0, "ORNEK MAGAZA"));
            string line;
            Assert.Equal(0, printer.fcuGetReceiptHeader(0, out line));
            Assert.Equal("ORNEK MAGAZA", line);
        }

        [Fact]
        public void TsmDiagnosticAndVersionInfo()
        {
            TcpListener tsm = new TcpListener(IPAddress.Loopback, 0);
            tsm.Start();
            try
            {
                string port = ((IPEndPoint)tsm.LocalEndpoint).Port.ToString();
                Assert.Equal(0, printer.fcuSetTSMInfo("127000000001", port, "127000000001", "0"));
                TSMInfo info;
                Assert.Equal(0, printer.fcuTSMDiagnostic((int)TSMReportType.DISPLAY_REPORT, out info));
                Assert.Equal("127.0.0.1", info.tsmPrimaryIP);
                Assert.Equal(IpReachableStatus.IP_REACHABLE, info.tsmPrimaryIPReachable);
                Assert.Equal("127.0.0.1", info.tsmSecondaryIP);
                Assert.Equal(IpReachableStatus.IP_NOT_REACHABLE, info.tsmSecondIPReachable);
                Assert.True(int.Parse(info.FiscalReportingTime) >= 0);
            }
            finally
            {
                tsm.Stop();
            }

            AppVersion version;
            Assert.Equal(0, printer.fcuAppVersions2(out version));
            string date;
            Assert.Equal(0, printer.fcuGetTime(out date));
            Assert.Equal(date, version.systemDate);
            Assert.StartsWith("BATTERY VOLTAGE:", version.batteryVoltage);
            Assert.NotEqual("", version.FMUniqueId);
        }

        [Fact]
        public void RefusedCommandReachesCaller()
        {
            int total;
            int result = printer.fcuItem(0, "1001", "COLA", 1, 250, 2, 0, "AD", 0, "", 0, 1, out total);
            Assert.Equal((int)ERROR_CODE_FCU.ERR_WRONG_STATE, result);
            string text;
            printer.fcuErrorCodeAsString(result, out text);
            Assert.Contains("ERR_WRONG_STATE", text);
        }
    }
}
