using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using FcuEmulator;
using TalvaBex;
using TalvaBex.Serializable;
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

        [Fact]
        public void NullItemCodeIsRefused()
        {
            int total;
            Assert.Equal((int)ERROR_CODE.EC_ERR_INVALID_PARAMETER, printer.fcuItem(0, null, "COLA", 1, 250, 2, 0, "AD", 0, "", 0, 1, out total));
        }

        void sale(int price)
        {
            openReceipt();
            int total, balance;
            Assert.Equal(0, printer.fcuItem(0, "1001", "COLA", 1, price, 2, 0, "AD", 0, "", 0, 1, out total));
            Assert.Equal(0, printer.fcuTender(price, "NAKIT", (int)TenderType.Cash, out balance));
            Assert.Equal(0, printer.fcuCloseDoc(0));
        }

        [Fact]
        public void VoidItemCardTenderAndCancelThenClose()
        {
            openReceipt();
            int total;
            Assert.Equal(0, printer.fcuItem(0, "1001", "COLA", 3, 100, 2, 0, "AD", 0, "", 0, 1, out total));
            Assert.Equal(0, printer.fcuItem(0, "1002", "SU", 1, 50, 2, 0, "AD", 0, "", 0, 1, out total));
            Assert.Equal(0, printer.fcuItem(1, "1002", "SU", 1, 50, 2, 0, "AD", 0, "", 0, 1, out total));
            Assert.Equal(300, total);

            int balance;
            EftPayment payment;
            Assert.Equal(0, printer.fcuTender2(300, "KART", (int)TenderType.CreditCard, out balance, out payment));
            Assert.Equal(0, balance);
            Assert.Equal(300, payment.amount);
            Assert.NotEqual("", payment.authorizationCode);
            Assert.Equal(0, printer.fcuCloseDoc(0));

            // dorlaVia's void receipt and CancelOpenedDoc close the document after cancelling it
            openReceipt();
            Assert.Equal(0, printer.fcuItem(0, "1001", "COLA", 1, 100, 2, 0, "AD", 0, "", 0, 1, out total));
            Assert.Equal(0, printer.fcuCancelDoc());
            Assert.Equal(0, printer.fcuCloseDoc(0));
            Assert.Equal((int)ERROR_CODE_FCU.ERR_WRONG_STATE, printer.fcuCloseDoc(0));
        }

        [Fact]
        public void LastZReportReadsClosedDay()
        {
            sale(100);
            Assert.Equal(0, printer.fcuZ());
            sale(250);
            FCUState state;
            Assert.Equal(0, printer.fcuGetInfo(out state));
            Assert.NotEqual('E', state.Flag);
            Assert.Equal(2, state.ZNumber);
            Assert.Equal(0, printer.fcuZ());

            // LastZReport: flag 'E' means the Z number is the last Z report's
            Assert.Equal(0, printer.fcuGetInfo(out state));
            Assert.Equal('E', state.Flag);
            Assert.Equal(2, state.ZNumber);
            string file = System.IO.Path.GetTempFileName();
            Assert.Equal(0, printer.fcuZFile(state.ZNumber, file));
            Assert.Equal(250, ZReportData.deserialize(file).GroupFields[0].TotalSales);
        }

        [Fact]
        public void DrawerPickUpAndLastDocumentCopy()
        {
            int status;
            Assert.Equal(0, printer.fcuDrawer(0, out status));
            Assert.Equal((int)DRAWER_ID.DRAWER_ID_CLOSED, status);
            Assert.Equal((int)ERROR_CODE_FCU.ERROR_EJ_RECORDNOTFOUND, printer.fcuPrintCopyLastDocument());

            // dorlaVia's cash loan: open, add the amount, close
            Assert.Equal(0, printer.fcuOpenPickUpLoan(1));
            Assert.Equal(0, printer.fcuAddPickUpLoanAmount(0, 0, 5000, ""));
            Assert.Equal(0, printer.fcuClosePickUpLoan());
            Assert.Equal(0, printer.fcuDrawer(0, out status));
            Assert.Equal((int)DRAWER_ID.DRAWER_ID_OPEN, status);
            Assert.Equal(0, printer.fcuPrintCopyLastDocument());
            Assert.Equal(0, printer.fcuSetFooter(0, "TESEKKURLER"));
        }

        [Fact]
        public void JournalAndFiscalMemoryReports()
        {
            sale(100);
            sale(200);
            string today = DateTime.Now.ToString("yyyyMMdd");
            Assert.Equal(0, printer.fcuEJReport(0, 1, today, today));
            Assert.Equal(0, printer.fcuEJCopy(0, "1", "1", "1", "2"));
            string dump = System.IO.Path.GetTempFileName();
            Assert.Equal(0, printer.fcuEJDump(0, "1", "2", "1", "2", dump));
            Assert.Contains("TOPLAM 200", System.IO.File.ReadAllText(dump));
            Assert.Equal((int)ERROR_CODE_FCU.ERR_FM_SEARCH_NOTFOUND, printer.fcuFM(0, "1", "1"));

            Assert.Equal(0, printer.fcuZ());
            Assert.Equal(0, printer.fcuFM(0, "1", "1"));
            Assert.Equal(0, printer.fcuFMReceipt(1, today, today));
            FMReceiptReport report;
            Assert.Equal(0, printer.fcuGetFMReceipt(0, "1", "1", 0, out report));
            Assert.Equal(new long[] { 100, 200 }, report.receipts.Select(r => r.total));
        }

        [Fact]
        public void UsersOwnerInfoAndServiceMode()
        {
            // SupervisorActions' AddUser, ChangePassword and ListUsers
            Assert.Equal(0, printer.fcuAddUser(1, "AYSE", "1234"));
            Assert.Equal((int)ERROR_CODE_FCU.ERR_USER_EXIST, printer.fcuAddUser(2, "AYSE", "1234"));
            Assert.Equal(0, printer.fcuChangePassword("AYSE", "4321"));
            string users;
            Assert.Equal(0, printer.fcuGetUsers(out users));
            Assert.Equal("AYSE        1", users);

            Assert.Equal(0, printer.fcuSetOwnerInfo("MAGAZA42", "T0000001", "1234567890", "39.92", "32.85"));
            string store, terminal, tax, altitude, longitude;
            Assert.Equal(0, printer.fcuGetOwnerInfo(out store, out terminal, out tax, out altitude, out longitude));
            Assert.Equal(new[] { "MAGAZA42", "T0000001", "1234567890", "39.92", "32.85" }, new[] { store, terminal, tax, altitude, longitude });

            string key;
            Assert.Equal((int)ERROR_CODE_FCU.ERR_NO_SERVICE_REQUEST, printer.fcuServiceModeVerify("123456"));
            Assert.Equal(0, printer.fcuServiceModeRequest("TECH01", out key));
            Assert.NotEqual("", key);
            Assert.Equal(0, printer.fcuServiceModeVerify("123456"));
            Assert.Equal(0, printer.fcuServiceModeExit());
            Assert.Equal((int)ERROR_CODE_FCU.ERR_WRONG_STATE, printer.fcuServiceModeExit());
        }

        [Fact]
        public void EftPaymentAndBankList()
        {
            BankListHolder banks;
            Assert.Equal(0, printer.eftBankList(out banks));
            Assert.Equal(2, banks.count);
            openReceipt();
            int total;
            Assert.Equal(0, printer.fcuItem(0, "1001", "COLA", 2, 250, 2, 0, "AD", 0, "", 0, 1, out total));
            EftPayment payment;
            InfoMsg info;
            long balance;
            string auth;
            Tender tender = new Tender { nTenderAmount = 500, strText = "KART" };
            Assert.Equal(0, printer.eftPayment(tender, 0, banks.banks[1].AcquirerID, 3, out payment, out info, out balance, out auth));
            Assert.Equal(0, balance);
            Assert.Equal(3, payment.installment);
            Assert.Equal(banks.banks[1].AcquirerID, payment.acquirerID);
            Assert.Equal(0, printer.fcuCloseDoc(0));
        }

        [Fact]
        public void RestaurantOrder()
        {
            int order;
            Assert.Equal(0, printer.fcuBeginOrder(1, out order));
            Assert.Equal(0, printer.fcuAddItem(order, new Item { nEntryId = 11, strItemCode = "1001", strItemText = "COLA", nQuantity = 2, nUnitPrice = 150 }));
            Assert.Equal(0, printer.fcuAddItem(order, new Item { nEntryId = 12, strItemCode = "1002", strItemText = "SU", nQuantity = 1, nUnitPrice = 50 }));
            OrderList open;
            Assert.Equal(0, printer.fcuGetOpenOrders(out open));
            Assert.Equal(350, open.orders.Single().nTotal);

            openReceipt();
            int total;
            Assert.Equal(0, printer.fcuRegisteredItem(11, 2, "1001", "COLA", 2, 150, 2, 0, "AD", 0, "", 0, 1, out total));
            ItemList missing;
            Assert.Equal(0, printer.fcuGetMissingItems(order, out missing));
            Assert.Equal(12, missing.items.Single().nEntryId);
            Assert.Equal(0, printer.fcuCancelDoc());

            Assert.Equal(0, printer.fcuCloseCompletedOrder(new CompletedOrderInfo { nOrderId = order, strDate = "13/12/2026", strSerialNumber = "EMU000000001" }));
            Assert.Equal(0, printer.fcuGetOpenOrders(out open));
            Assert.Empty(open.orders);
        }

        [Fact]
        public void UploadedPackageChangesVersionAndMealVoucherReadsBack()
        {
            string package = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(package, new byte[1500]);
            Assert.Equal(0, printer.fcuUploadSoftwarePackage(package));
            AppVersion version;
            Assert.Equal(0, printer.fcuAppVersions2(out version));
            Assert.Equal("1.0.1", version.fiscalAppVersion.Trim());

            int result, department, vat;
            Assert.Equal(0, printer.fcuSetMealVoucherDepartmentInfo(3, 80, out result));
            Assert.Equal(0, printer.fcuGetMealVoucherDepartmentInfo(out department, out vat));
            Assert.Equal(3, department);
            Assert.Equal(80, vat);

            ErrorInformation error;
            printer.fcuGetErrorDetails((int)ERROR_CODE_FCU.ERR_USER_EXIST, out error);
            Assert.Equal("ERR_USER_EXIST", error.ID);
        }

        EftPayment cardSale(int price)
        {
            openReceipt();
            int total, balance;
            EftPayment payment;
            Assert.Equal(0, printer.fcuItem(0, "1001", "COLA", 1, price, 2, 0, "AD", 0, "", 0, 1, out total));
            Assert.Equal(0, printer.fcuTender2(price, "KART", (int)TenderType.CreditCard, out balance, out payment));
            Assert.Equal(0, printer.fcuCloseDoc(0));
            return payment;
        }

        [Fact]
        public void AuthorizedEftPaymentsAndVoidByAuthorizationCode()
        {
            EftPayment payment = cardSale(500);
            AuthorizedPaymentList list;
            Assert.Equal(0, printer.fcuGetAuthorizedEftPayments(out list));
            Assert.Equal(payment.authorizationCode, list.payments.Single().authorizationCode);
            int amount;
            Assert.Equal(0, printer.eftVoidByAuthorizationCode(payment.authorizationCode, out amount));
            Assert.Equal(500, amount);
            Assert.Equal((int)ERROR_CODE_FCU.ERR_NOT_FOUND, printer.eftVoidByAuthorizationCode(payment.authorizationCode, out amount));
            Assert.Equal(0, printer.fcuGetAuthorizedEftPayments(out list));
            Assert.Empty(list.payments);
        }

        [Fact]
        public void EftVoidRefundAndEndOfDay()
        {
            EftPayment first = cardSale(300), second = cardSale(400);
            Assert.Equal(0, printer.eftVoid(first.acquirerID, first.stanNo, first.batchNo, 300));
            Assert.Equal(0, printer.eftEOD(0));
            // settled by end of day: refunded, no longer voided
            Assert.Equal((int)ERROR_CODE_FCU.ERR_EFT_AUTHO, printer.eftVoid(second.acquirerID, second.stanNo, second.batchNo, 400));
            Assert.Equal(0, printer.eftRefund(second.acquirerID, second.stanNo, second.batchNo, 150));
            Assert.Equal((int)ERROR_CODE_FCU.ERR_TENDER_AMOUNT, printer.eftRefund(second.acquirerID, second.stanNo, second.batchNo, 300));
            Assert.Equal(0, printer.eftPrintSecondCopy(3));

            InfoMsg request = new InfoMsg { type = 1 }, response;
            request.msg = new ByteArray(new TalvaBex.Tlv.CompositeTlvElement((uint)TalvaBex.GMP.TLV_TAG.REQ_BANK_LIST).getTlvBytes());
            Assert.Equal(0, printer.eftInfoRequest(request, out response));
            Assert.Contains("BANK 2", System.Text.Encoding.GetEncoding("iso-8859-9").GetString(response.msg.Data));
            Assert.Equal(0, printer.eftConfigure(1, 1, "127.000.000.001", 5000));
            Assert.Equal(0, printer.fcuMatchEft(1, "EMU000000001"));
            Assert.Equal(0, printer.fcuEftPermission(100));
        }

        [Fact]
        public void RemainingPaymentAndVatDistribution()
        {
            openReceipt();
            int total, balance, remaining;
            Assert.Equal(0, printer.fcuItem(0, "1001", "COLA", 2, 250, 2, 0, "AD", 0, "", 0, 3, out total));
            Assert.Equal(0, printer.fcuTender(200, "NAKIT", (int)TenderType.Cash, out balance));
            Assert.Equal(0, printer.fcuGetPaymentRemaining(0, out remaining));
            Assert.Equal(300, remaining);
            Assert.Equal(0, printer.fcuTender(300, "NAKIT", (int)TenderType.Cash, out balance));
            Assert.Equal(0, printer.fcuCloseDoc(0));
            sale(100);

            DeptVatDistributions dv;
            Assert.Equal(0, printer.fcuGetVatDistributionsByDepartment(out dv));
            Assert.Equal(new[] { "3:180:500:76", "1:180:100:15" }, dv.sales.Select(x => x.index + ":" + x.percent + ":" + x.saleTotal + ":" + x.vatTotal));
        }

        [Fact]
        public void EventLogListsWhatTheUnitDid()
        {
            Assert.Equal(0, printer.fcuLogin(1, "1", "AYSE", "1234"));
            Assert.Equal(0, printer.fcuZ());
            EventLogReport report;
            Assert.Equal(0, printer.fcuGetLogs(0, 0, 32, out report));
            Assert.Equal(new[] { 1, 3 }, report.logs.Select(l => l.EventType));
            Assert.Equal("AYSE", report.logs[1].CashierName.Trim());
            Assert.Equal(0, printer.fcuLogReportPrint(true, 0, 1, false));

            // 179's DeleteEventLog: the log keeps only its own clearing
            Assert.Equal(0, printer.fcuResetMemory(4));
            Assert.Equal((int)ERROR_CODE_FCU.ERROR_EVENT_NO_RECORD, printer.fcuGetLogs(0, 1, 32, out report));
        }

        [Fact]
        public void FiscalReceiptDocumentAndCertificateFiles()
        {
            sale(100);
            Assert.Equal(0, printer.fcuZ());
            DateInfo today = new DateInfo { year = DateTime.Now.Year, month = DateTime.Now.Month, day = DateTime.Now.Day };
            string file = System.IO.Path.GetTempFileName();
            Assert.Equal(0, printer.fcuGetFiscalReport(today, 1, file));
            Assert.Contains("TOPLAM 100", System.IO.File.ReadAllText(file));
            Assert.Equal(0, printer.fcuGetReceiptDocumentReport(today, today, 0, 0, file));
            Assert.Contains("TOPLAM 100", System.IO.File.ReadAllText(file));
            Assert.Equal(0, printer.fcuGetDeviceCert(file));
            Assert.Equal("CN=EMU000000001", new System.Security.Cryptography.X509Certificates.X509Certificate2(file).Subject);
            today.year--;
            Assert.Equal((int)ERROR_CODE_FCU.ERR_FM_SEARCH_NOTFOUND, printer.fcuGetFiscalReport(today, 1, file));
        }

        [Fact]
        public void JournalChangeAndDocumentPrinting()
        {
            Assert.Equal((int)ERROR_CODE_FCU.ERROR_EJ_INITIALIZED, printer.fcuEJBegin());
            sale(100);
            Assert.Equal(0, printer.fcuEJEnd());
            Assert.Equal(0, printer.fcuEJBegin());
            Assert.Equal((int)ERROR_CODE_FCU.ERROR_EJ_RECORDNOTFOUND, printer.fcuPrintCopyLastDocument());

            int no;
            Assert.Equal(0, printer.fcuOpenDocument(new Document { type = (int)TRANSACTION_TYPE.INVOICE, serialNumber = "A1", taxNumber = "1234567890", slipHeader = "FATURA" }, out no));
            Assert.Equal(2, no);
            Assert.Equal(0, printer.fcuPrintBlockLines("TESEKKURLER"));
            Assert.Equal(0, printer.fcuFreeText("TESEKKURLER"));
            Assert.Equal((int)ERROR_CODE.EC_ERR_INVALID_PARAMETER, printer.fcuFreeText(new string('A', 501)));
            Assert.Equal(0, printer.fcuDisplayCustomerMessage(1, "HOSGELDINIZ"));
            Assert.Equal(0, printer.fcuCancelDoc());
            Assert.Equal(0, printer.fcuPrintDiagnogistics());
            Assert.Equal(0, printer.fcuTSMTest(1));
        }

        [Fact]
        public void InitialiseFiscaliseResetsAndServiceChecks()
        {
            Assert.Equal(0, printer.fcuInitialize("12345678", 1));
            string security;
            Assert.Equal(0, printer.fcuGetSecurityInfo(out security));
            Assert.Equal("04", security.Substring(0, 2));
            Assert.Equal("12345678EMU000000001", security.Substring(12, 20));
            Assert.Equal(0, printer.fcuFiscal());
            Assert.Equal((int)ERROR_CODE_FCU.ERR_FISCAL_MODE, printer.fcuFiscal());
            Assert.Equal(0, printer.fcuNewFiscalBoard("12345678", 1));
            Assert.Equal(0, printer.fcuFiscal());

            Assert.Equal(0, printer.fcuNewFiscalMemory(12, 1500, 270));
            FCUState state;
            Assert.Equal(0, printer.fcuGetInfo(out state));
            Assert.Equal(12, state.ZNumber);

            Assert.Equal(0, printer.fcuSetOwnerInfo("MAGAZA42", "T0000001", "1234567890", "39.92", "32.85"));
            Assert.Equal(0, printer.fcuAddUser(1, "AYSE", "1234"));
            Assert.Equal(0, printer.fcuResetParameters());
            Assert.Equal(0, printer.fcuResetUsers());
            string store, terminal, tax, altitude, longitude, users;
            Assert.Equal(0, printer.fcuGetOwnerInfo(out store, out terminal, out tax, out altitude, out longitude));
            Assert.Equal("", store);
            Assert.Equal(0, printer.fcuGetUsers(out users));
            Assert.Equal("", users);

            foreach (int result in new[] { printer.fcuResetMemory(0), printer.fcuRecoverSabotage(), printer.fcuCheckRestoreHealth(),
                printer.fcuIntegrity(0, 1), printer.fcuIntegrity(1, 1), printer.fcuReboot() })
                Assert.Equal(0, result);
        }

        [Fact]
        public void NetworkSettingsServerRequestsAndLogo()
        {
            Assert.Equal(0, printer.fcuSetIp(false, "192.168.1.10", "255.255.255.0", "192.168.1.0", "192.168.1.1"));
            TSMInfo info;
            Assert.Equal(0, printer.fcuTSMDiagnostic((int)TSMReportType.DISPLAY_REPORT, out info));
            Assert.Equal(new[] { "192.168.1.10", "255.255.255.0", "192.168.1.1" }, new[] { info.localIPAddress, info.localNetmask, info.localGatewayAddress });
            Assert.Equal(0, printer.fcuSetIp(true, "", "", "", ""));
            Assert.Equal(0, printer.fcuTSMDiagnostic((int)TSMReportType.DISPLAY_REPORT, out info));
            Assert.Equal(TSMConfigType.TSM_CONF_DHCP, info.configuration);

            foreach (int result in new[] { printer.fcuSetMerchantInfo(new MerchantInfo { taxNumber = "1234567890", nameSurname = "AYSE" }),
                printer.fcuParamUpdate(), printer.fcuReceiptParameterLoad(), printer.fcuLoadSecureIC(), printer.fcuPublicKeyNotify(),
                printer.fcuRegisterLannelix(), printer.fcuSoftwareUpdate() })
                Assert.Equal(0, result);

            string png = System.IO.Path.GetTempFileName();
            using (System.Drawing.Bitmap logo = new System.Drawing.Bitmap(64, 32))
                logo.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            openReceipt();
            Assert.Equal((int)ERROR_CODE_FCU.ERR_NOT_FOUND, printer.fcuLogoPrint(6));
            Assert.Equal(0, printer.fcuSaveLogo(6, png));
            Assert.Equal(0, printer.fcuLogoPrint(6));
            Assert.Equal(0, printer.fcuCancelDoc());
        }
    }
}
