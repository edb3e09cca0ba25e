// Stand-in for the fiscal cash register unit (FCU). TalvaBex loads it through its emulation seam
// (Config/TalvaBex.config: emulation UseEmulation="true" Assembly="FcuEmulator.dll"
// TypeName="FcuEmulator.FcuEmulatorCommunicator") instead of talking to the unit over RS-232.
// It reads each command frame the driver sends, keeps the unit's state (receipt, day totals,
// Z reports, VAT and department tables, header, software package, TSM addresses) and answers with a reply
// frame, or with NAK and an FCU error code when the command does not fit the state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using TalvaBex;
using TalvaBex.Command;
using TalvaBex.Communication;
using TalvaBex.GMP;
using TalvaBex.Serializable;
using TalvaBex.Tlv;

namespace FcuEmulator
{
    public partial class FcuEmulatorCommunicator : IOKCCommunucator
    {
        const byte NAK = 0x15;
        const int VAT_COUNT = 8;

        static readonly Encoding enc = Encoding.GetEncoding("iso-8859-9");

        /// <summary>
        /// The unit outlives a driver session, as a device does; tests reset it.
        /// </summary>
        static UnitState unit = new UnitState();

        public static void reset()
        {
            unit = new UnitState();
        }

        bool isOpen;
        long timeout = 10000;

        #region IOKCCommunucator

        public bool open(int BaudRate, int DataBits, string PortName, int StopBits, int Parity)
        {
            isOpen = true;
            return true;
        }

        public bool close()
        {
            isOpen = false;
            return true;
        }

        public void setPortTimeout(long timeout) { this.timeout = timeout; }

        public long getPortTimeout() { return timeout; }

        public int startNewSession() { return 0; }

        public int sendDeviceMatchingCommand(int deviceType, int connectionType, int baudRate, int portNumber) { return 0; }

        public int sendSecureModeFPCommand(FPCommand cmd, out FPCommand cmdOut, ICallBackHandler handler)
        {
            return execute(cmd, out cmdOut, handler);
        }

        public int sendSecureModeFPCommand(FPCommand cmd, ICallBackHandler handler)
        {
            FPCommand cmdOut;
            return execute(cmd, out cmdOut, handler);
        }

        public int sendServiceModeFPCommand(FPCommand cmd, out FPCommand cmdOut, ICallBackHandler handler)
        {
            return execute(cmd, out cmdOut, handler);
        }

        public int sendServiceModeFPCommand(FPCommand cmd, ICallBackHandler handler)
        {
            FPCommand cmdOut;
            return execute(cmd, out cmdOut, handler);
        }

        public int sendServiceRequestMsg(FPCommand cmd, out FPCommand cmdOut)
        {
            return execute(cmd, out cmdOut, null);
        }

        public int sendStorageTestMsg(FPCommand cmd, out FPCommand cmdOut)
        {
            return execute(cmd, out cmdOut, null);
        }

        public int sendUpdatePackageCommand(TLVELement data)
        {
            if (!isOpen)
                return (int)ERROR_CODE.ERR_COMMUCATION;
            try
            {
                unit.uploadBlock(data);
                return 0;
            }
            catch (Refused r)
            {
                return r.Code;
            }
        }

        #endregion

        /// <summary>
        /// Reads the request frame, runs the command on the unit and hands back the reply frame.
        /// The result is the command's status: 0, or the error code of a NAK.
        /// </summary>
        int execute(FPCommand cmd, out FPCommand cmdOut, ICallBackHandler handler)
        {
            cmdOut = null;
            if (!isOpen)
                return (int)ERROR_CODE.ERR_COMMUCATION;
            Frame request;
            try
            {
                request = Frame.fromRequest(cmd);
            }
            catch (InvalidDataException)
            {
                return (int)ERROR_CODE.EC_ERR_COMMPORT_RECVERR;
            }

            Frame reply = new Frame { CmdId = request.CmdId };
            int status;
            try
            {
                string data = unit.run((FPCOMMAND_ID)request.CmdId, request.Data, handler);
                unit.logEvent((FPCOMMAND_ID)request.CmdId);
                reply.Data = data == null ? new byte[0] : enc.GetBytes(data);
                status = 0;
            }
            catch (Refused r)
            {
                reply.CmdId = NAK;
                reply.Data = new byte[] { (byte)r.Code, (byte)(r.Code >> 8) };
                status = r.Code;
            }
            cmdOut = reply.toReply();
            return status;
        }

        /// <summary>
        /// A command the unit does not accept in its state; answered with NAK and the code.
        /// </summary>
        class Refused : Exception
        {
            public readonly int Code;

            public Refused(ERROR_CODE_FCU code)
            {
                Code = (int)code;
            }
        }

        class ReceiptLine
        {
            public long amount;
            public int vatIndex;
            public int dept;
        }

        /// <summary>
        /// What the unit remembers.
        /// </summary>
        partial class UnitState
        {
            public string serialNo = "EMU000000001";
            public string fiscalVersion = "1.0.0";
            public string memoryVersion = "1.0.0";
            public string eventVersion = "1.0.0";
            public string secureICVersion = "1.0.0";
            public string kernelVersion = "1.0.0";
            public string batteryVoltage = "3.0V";
            public string eventLogUniqueId = "EL" + Guid.NewGuid().ToString("N").Substring(0, 14).ToUpperInvariant();
            public string fmUniqueId = "FM" + Guid.NewGuid().ToString("N").Substring(0, 14).ToUpperInvariant();

            // The unit's own network (it answers on loopback) and the TSM servers set by
            // INITIALISE_TSM_INFO: ip 12 digits, port 6, for primary and secondary. No reporting
            // time is scheduled (above 2400) until a TSM sets one.
            public string localIp = "127.0.0.1";
            public string localNetmask = "255.0.0.0";
            public string localGateway = "";
            public string macAddress = "02:00:00:00:00:01";
            public string tsmAddresses = new string(' ', 12) + "000000" + new string(' ', 12) + "000000";
            public string fiscalReportingTime = "2500";

            public TRANSACTION_STATE state = TRANSACTION_STATE.MONITOR;
            public TRANSACTION_TYPE type = TRANSACTION_TYPE.UNKNOWN;
            public int documentNo;
            public int zNo;
            public int fiscalReceiptsToday;

            public List<ReceiptLine> lines = new List<ReceiptLine>();
            public long receiptDiscount;
            public long paid;
            public Dictionary<int, long> paidByType = new Dictionary<int, long>();

            public ZReportGroup day = new ZReportGroup();
            public long cumulativeSales;
            public long cumulativeVat;
            public Dictionary<int, ZReportData> zReports = new Dictionary<int, ZReportData>();

            public int[] vats = { 10, 80, 180, 999, 999, 999, 999, 999 };
            public Dictionary<int, byte[]> deptTables = new Dictionary<int, byte[]>();
            public string[] header = new string[16];
            public string dateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            public int user;
            public int mealDepartment;
            public int mealVat;

            public string packageName;
            public byte[] packageHash;
            public MemoryStream package;
            public int partCount;
            public int nextPart;

            long total
            {
                get { return lines.Sum(l => l.amount) - receiptDiscount; }
            }

            bool receiptOpen
            {
                get { return state != TRANSACTION_STATE.MONITOR; }
            }

            static string num(long value, int len)
            {
                return value < 0 ? "-" + (-value).ToString().PadLeft(len - 1, '0') : value.ToString().PadLeft(len, '0');
            }

            static string text(byte[] data, int offset, int len)
            {
                return enc.GetString(data, offset, Math.Min(len, data.Length - offset));
            }

            static int intField(byte[] data, int offset, int len)
            {
                return int.Parse(text(data, offset, len).Trim());
            }

            void need(bool condition, ERROR_CODE_FCU refusal)
            {
                if (!condition)
                    throw new Refused(refusal);
            }

            internal string run(FPCOMMAND_ID id, byte[] d, ICallBackHandler handler)
            {
                switch (id)
                {
                    case FPCOMMAND_ID.GET_STATE:
                        return stateRecord();
                    case FPCOMMAND_ID.GET_PRINTIER_STATE:
                        return new string('0', 16);
                    case FPCOMMAND_ID.GET_APP_VERSIONS:
                        return fiscalVersion.PadRight(10) + memoryVersion.PadRight(10) + eventVersion.PadRight(10)
                            + secureICVersion.PadRight(10) + kernelVersion.PadRight(10) + dateTime
                            + ("BATTERY VOLTAGE:" + batteryVoltage).PadRight(20) + eventLogUniqueId.PadRight(16) + fmUniqueId.PadRight(16);
                    case FPCOMMAND_ID.INITIALISE_TSM_INFO:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        tsmAddresses = text(d, 0, 36);
                        return null;
                    case FPCOMMAND_ID.GET_TSM_INFO:
                        return tsmAddresses;
                    case FPCOMMAND_ID.TSM_DIAGNOSTIC:
                        return tsmDiagnostic();
                    // type 1, id 8, name 11, password 6
                    case FPCOMMAND_ID.LOGIN:
                        user = intField(d, 0, 1);
                        cashier = text(d, 9, 11).Trim();
                        return null;
                    case FPCOMMAND_ID.LOGOUT:
                        user = 0;
                        cashier = "";
                        return null;
                    case FPCOMMAND_ID.GET_DATE_TIME:
                        return dateTime;
                    case FPCOMMAND_ID.SET_DATE_TIME:
                    case FPCOMMAND_ID.DATE_TIME_ADJUST:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        dateTime = text(d, 0, 14);
                        return null;

                    case FPCOMMAND_ID.OPEN_INVOICE:
                    case FPCOMMAND_ID.OPEN_RECEIPT_INV:
                    case FPCOMMAND_ID.OPEN_DOCUMENT:
                        return openDocument(d.Length > 0 ? (TRANSACTION_TYPE)d[0] : TRANSACTION_TYPE.RECEIPT);
                    case FPCOMMAND_ID.OPEN_RECEIPT:
                        return openDocument(TRANSACTION_TYPE.NON_FISCAL);
                    case FPCOMMAND_ID.ITEM:
                        return item(d);
                    case FPCOMMAND_ID.REG_ITEM:
                        // the driver's operation 1 (void) ends the record in '0', operation 2 in '1'
                        return d.Length > 150 && d[150] == '0' ? voidItem(d) : item(d);
                    case FPCOMMAND_ID.ITEM_DISC:
                    case FPCOMMAND_ID.REG_ITEM_DISC:
                        return itemDiscount(d);
                    case FPCOMMAND_ID.TOTAL_DISC:
                    case FPCOMMAND_ID.REG_TOTAL_DISC:
                        return totalDiscount(d);
                    case FPCOMMAND_ID.SUBTOTAL:
                        need(state == TRANSACTION_STATE.RECEIPT || state == TRANSACTION_STATE.TOTAL, ERROR_CODE_FCU.ERR_WRONG_STATE);
                        state = TRANSACTION_STATE.TOTAL;
                        return total.ToString();
                    case FPCOMMAND_ID.PRINT_REC_TOTAL:
                        return tender(d);
                    case FPCOMMAND_ID.TEXT:
                    case FPCOMMAND_ID.TEXT_BLOCK:
                    case FPCOMMAND_ID.PRINT_BLOCK_LINES:
                        need(receiptOpen, ERROR_CODE_FCU.ERR_WRONG_STATE);
                        // "00[LOGO]" and the number prints an uploaded logo
                        need(!text(d, 0, 8).Equals("00[LOGO]") || logos.ContainsKey(intField(d, 8, d.Length - 8)), ERROR_CODE_FCU.ERR_NOT_FOUND);
                        return null;
                    case FPCOMMAND_ID.CLOSE_DOCUMENT_1:
                    case FPCOMMAND_ID.CLOSE_DOCUMENT_2:
                    case FPCOMMAND_ID.EFT_TRX_END:
                        return closeDocument();
                    case FPCOMMAND_ID.CANCEL_DOCUMENT:
                        need(receiptOpen, ERROR_CODE_FCU.ERR_WRONG_STATE);
                        if (type != TRANSACTION_TYPE.NON_FISCAL && state != TRANSACTION_STATE.PICKUP_LOAN)
                        {
                            day.AbordCount++;
                            day.AbortTotal += total;
                        }
                        journalDocument("IPTAL", false);
                        endDocument();
                        // the cancelled document still takes its close, as the unit's callers send it
                        cancelledAwaitingClose = true;
                        return null;

                    case FPCOMMAND_ID.X_REPORT:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        return null;
                    case FPCOMMAND_ID.Z_REPORT:
                        return zReport();
                    case FPCOMMAND_ID.FILE_Z_REPORT:
                        return zFile(intField(d, 0, 4), handler);

                    case FPCOMMAND_ID.SET_VAT_RATES:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        for (int i = 0; i < VAT_COUNT; i++)
                            vats[i] = intField(d, i * 4, 4);
                        return null;
                    case FPCOMMAND_ID.GET_VAT_RATES:
                        string rates = string.Concat(vats.Select(v => num(v, 4)));
                        return rates + rates;
                    case FPCOMMAND_ID.SET_DEP_VAT:
                    case FPCOMMAND_ID.SET_DEP_INFO:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        deptTables[id == FPCOMMAND_ID.SET_DEP_VAT ? 8 : 12] = d;
                        if (id == FPCOMMAND_ID.SET_DEP_VAT)
                            for (int i = 0; i < VAT_COUNT; i++)
                                vats[i] = intField(d, i * 24, 4);
                        return null;
                    case FPCOMMAND_ID.GET_DEP_VAT:
                    case FPCOMMAND_ID.GET_DEP_INFO:
                        return departmentTables(id == FPCOMMAND_ID.GET_DEP_VAT ? 8 : 12);
                    case FPCOMMAND_ID.SET_HEADER:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        header[Convert.ToInt32(text(d, 0, 1), 16)] = text(d, 1, 42).TrimEnd('\0');
                        return null;
                    case FPCOMMAND_ID.GET_HEADER:
                        return header[Convert.ToInt32(text(d, 0, 1), 16)] ?? "";

                    case FPCOMMAND_ID.MEAL_COUPON:
                        // operation 1 (0 set, 1 get), department flag 4, VAT 4
                        if (intField(d, 0, 1) == 0)
                        {
                            mealDepartment = intField(d, 1, 4);
                            mealVat = intField(d, 5, 4);
                        }
                        return num(mealDepartment, 4) + num(mealVat, 4);

                    case FPCOMMAND_ID.SW_UPDATE_CHUNK_UPLOAD:
                        return updatePart(d);

                    default:
                        return runMore(id, d, handler);
                }
            }

            /// <summary>
            /// The 131-character state record of GET_STATE.
            /// </summary>
            string stateRecord()
            {
                long vat = lines.Sum(l => vatOf(l.amount, l.vatIndex));
                StringBuilder sb = new StringBuilder();
                sb.Append(num((int)state, 2));
                sb.Append(((int)type & 0xFF).ToString("X2"));
                sb.Append("00");
                // 'E': the day is closed (no fiscal receipt since the last Z); the Z number is then the
                // last Z's, otherwise the open day's
                sb.Append(dayOpen ? '0' : 'E');
                sb.Append(num(documentNo, 4));
                sb.Append(num(total, 8));
                sb.Append(num(vat, 8));
                sb.Append(num(Math.Max(0, total - paid), 8));
                sb.Append(num(dayOpen ? zNo + 1 : zNo, 4));
                sb.Append("01");
                sb.Append(serialNo.PadRight(12));
                sb.Append("127.0.0.1".PadRight(15));
                sb.Append("::1".PadRight(39));
                sb.Append(num(zNo, 10));
                sb.Append(num(0, 10));
                sb.Append("1");
                sb.Append("1");
                sb.Append("0");
                sb.Append(user.ToString());
                return sb.ToString();
            }

            /// <summary>
            /// ethernet 1, configuration 1 (0 static, 1 DHCP), local ip, netmask, gateway (15 each), then
            /// for each TSM server ip 15, port 5 and whether it takes a TCP connection (1), MAC 17,
            /// reporting time 4.
            /// </summary>
            string tsmDiagnostic()
            {
                StringBuilder sb = new StringBuilder(dhcp ? "11" : "10");
                sb.Append(localIp.PadRight(15)).Append(localNetmask.PadRight(15)).Append(localGateway.PadRight(15));
                for (int i = 0; i < 2; i++)
                {
                    string ip = tsmAddresses.Substring(i * 18, 12).Trim();
                    int port = int.Parse(tsmAddresses.Substring(i * 18 + 12, 6));
                    if (ip.Length == 12 && ip.All(char.IsDigit))
                        ip = string.Join(".", Enumerable.Range(0, 4).Select(o => int.Parse(ip.Substring(o * 3, 3)).ToString()));
                    sb.Append(ip.PadRight(15)).Append(num(port, 5)).Append(reachable(ip, port) ? '1' : '0');
                }
                sb.Append(macAddress.PadRight(17)).Append(fiscalReportingTime);
                return sb.ToString();
            }

            static bool reachable(string ip, int port)
            {
                if (ip.Length == 0 || port == 0)
                    return false;
                try
                {
                    using (TcpClient client = new TcpClient())
                        return client.ConnectAsync(ip, port).Wait(1000) && client.Connected;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            long vatOf(long amount, int vatIndex)
            {
                int rate = vatIndex >= 0 && vatIndex < VAT_COUNT ? vats[vatIndex] : 999;
                if (rate == 999 || rate == 0)
                    return 0;
                // amount includes VAT; rate is in tenths of a percent
                return (long)Math.Round(amount * rate / (1000.0 + rate));
            }

            string openDocument(TRANSACTION_TYPE docType)
            {
                need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                state = docType == TRANSACTION_TYPE.NON_FISCAL ? TRANSACTION_STATE.NONFISCAL : TRANSACTION_STATE.RECEIPT;
                type = docType;
                documentNo++;
                dayOpen |= docType != TRANSACTION_TYPE.NON_FISCAL;
                cancelledAwaitingClose = false;
                return num(documentNo, 6);
            }

            /// <summary>
            /// code 20, text 42, quantity 8, price 8, VAT 1, unit 4, discount 8, discount text 42,
            /// discount type 1, department 4, entry 12.
            /// </summary>
            string item(byte[] d)
            {
                need(state == TRANSACTION_STATE.RECEIPT, ERROR_CODE_FCU.ERR_WRONG_STATE);
                string qty = text(d, 62, 8).Trim();
                long price = intField(d, 70, 8);
                int vatIndex = intField(d, 78, 1);
                need(vatIndex < VAT_COUNT && vats[vatIndex] != 999, ERROR_CODE_FCU.ERR_NO_VAT);
                long amount = qty.Contains('.')
                    ? (long)Math.Round(price * decimal.Parse(qty, System.Globalization.CultureInfo.InvariantCulture))
                    : price * long.Parse(qty);
                long discount = intField(d, 83, 8);
                char discType = (char)d[133];
                if (discount > 0)
                    amount -= discType == '%' ? amount * discount / 100 : discount;
                lines.Add(new ReceiptLine { amount = amount, vatIndex = vatIndex, dept = d.Length >= 138 ? intField(d, 134, 4) : 0 });
                if (d.Length >= 150)
                    registerOrderItem(long.Parse(text(d, 138, 12).Trim()));
                return total.ToString();
            }

            /// <summary>
            /// amount 8, text 42, type 1 ('$' amount, '%' percent), VAT 1, entry 12; applies to the
            /// last item.
            /// </summary>
            string itemDiscount(byte[] d)
            {
                need(state == TRANSACTION_STATE.RECEIPT && lines.Count > 0, ERROR_CODE_FCU.ERR_WRONG_STATE);
                long value = intField(d, 0, 8);
                char discType = (char)d[50];
                ReceiptLine last = lines[lines.Count - 1];
                long discount = discType == '%' ? last.amount * value / 100 : value;
                need(discount <= last.amount, ERROR_CODE_FCU.ERR_NEGATIVE_VAT_TOT);
                last.amount -= discount;
                day.DiscountTotal += discount;
                return total.ToString();
            }

            /// <summary>
            /// amount 8, text 42, type 1.
            /// </summary>
            string totalDiscount(byte[] d)
            {
                need(state == TRANSACTION_STATE.RECEIPT || state == TRANSACTION_STATE.TOTAL, ERROR_CODE_FCU.ERR_WRONG_STATE);
                long value = intField(d, 0, 8);
                char discType = (char)d[50];
                long discount = discType == '%' ? total * value / 100 : value;
                need(discount <= total, ERROR_CODE_FCU.ERR_NEGATIVE_VAT_TOT);
                receiptDiscount += discount;
                day.DiscountTotal += discount;
                return total.ToString();
            }

            /// <summary>
            /// amount 8, text 42, tender type 1 (0-9, then 'A'...), cash-back 1, authorization 12.
            /// The reply is the 12-character balance (negative: change due); for a card (types 1
            /// and 5) it is followed by a finished step ("0", "00") and the card payment record.
            /// </summary>
            string tender(byte[] d)
            {
                char t = (char)d[50];
                long before = paid;
                string balance = pay(intField(d, 0, 8), char.IsDigit(t) ? t - '0' : t - 'A' + 10);
                if (t == '1' || t == '5')
                    return balance + "000" + cardPayment(Math.Min(paid - before, total - before), banks[0].Key, 0);
                return balance;
            }

            string pay(long amount, int tenderType)
            {
                need(state == TRANSACTION_STATE.RECEIPT || state == TRANSACTION_STATE.TOTAL || state == TRANSACTION_STATE.RECIPT_ENDING, ERROR_CODE_FCU.ERR_WRONG_STATE);
                need(amount > 0, ERROR_CODE_FCU.ERR_NEG_OR_ZERO_TND);
                need(lines.Count > 0, ERROR_CODE_FCU.ERR_NEED_TENDER);
                long balanceBefore = total - paid;
                need(balanceBefore > 0, ERROR_CODE_FCU.ERR_TENDER_AMOUNT);
                paid += amount;
                long applied = Math.Min(amount, balanceBefore);
                long sofar;
                paidByType.TryGetValue(tenderType, out sofar);
                paidByType[tenderType] = sofar + applied;
                if (total - paid <= 0)
                    state = TRANSACTION_STATE.RECIPT_ENDING;
                return num(total - paid, 12);
            }

            string closeDocument()
            {
                if (!receiptOpen && cancelledAwaitingClose)
                {
                    cancelledAwaitingClose = false;
                    return null;
                }
                need(receiptOpen, ERROR_CODE_FCU.ERR_WRONG_STATE);
                if (state == TRANSACTION_STATE.PICKUP_LOAN)
                    return closePickUpLoan();
                if (type != TRANSACTION_TYPE.NON_FISCAL)
                {
                    need(lines.Count > 0 && paid >= total, ERROR_CODE_FCU.ERR_NEED_TENDER);
                    day.TotalSales += total;
                    long vat = 0;
                    foreach (ReceiptLine l in lines)
                    {
                        long lineVat = vatOf(l.amount, l.vatIndex);
                        vat += lineVat;
                        DepartmentTotal dt = day.departmentTotals.FirstOrDefault(o => o.Index == l.vatIndex);
                        if (dt == null)
                            day.departmentTotals.Add(dt = new DepartmentTotal { Index = l.vatIndex });
                        dt.Total += (int)l.amount;
                        dt.Vat += (int)lineVat;
                    }
                    day.TotalVat += vat;
                    day.Count++;
                    daySold.AddRange(lines);
                    fiscalReceiptsToday++;
                    foreach (var p in paidByType)
                    {
                        if (p.Key == (int)TenderType.Cash)
                            day.CashTotal += p.Value;
                        else if (p.Key == (int)TenderType.CreditCard)
                            day.CreditTotal += p.Value;
                        else
                        {
                            day.TicketTotal += p.Value;
                            day.TicketCount++;
                        }
                    }
                }
                journalDocument("TOPLAM " + total, type != TRANSACTION_TYPE.NON_FISCAL);
                endDocument();
                return null;
            }

            void endDocument()
            {
                state = TRANSACTION_STATE.MONITOR;
                type = TRANSACTION_TYPE.UNKNOWN;
                lines.Clear();
                receiptDiscount = 0;
                paid = 0;
                paidByType.Clear();
            }

            /// <summary>
            /// Closes the day: the day's totals become Z report zNo + 1.
            /// </summary>
            string zReport()
            {
                need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                zReports[zNo + 1] = openDay();
                zNo++;
                zDates[zNo] = DateTime.Now.ToString("yyyyMMdd");
                cumulativeSales += day.TotalSales;
                cumulativeVat += day.TotalVat;
                day = new ZReportGroup();
                daySold.Clear();
                fiscalReceiptsToday = 0;
                dayOpen = false;
                return null;
            }

            /// <summary>
            /// The open day's totals as Z report zNo + 1 (what the Z report will hold).
            /// </summary>
            ZReportData openDay()
            {
                day.CumulativeSales = cumulativeSales;
                day.CumulativeVat = cumulativeVat;
                DateTime now = DateTime.Now;
                ZReportData z = new ZReportData();
                z.MetaData.No = zNo + 1;
                z.MetaData.FisNo = fiscalReceiptsToday;
                z.MetaData.Date = now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                z.MetaData.Time = now.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                day.FiscalCount = fiscalReceiptsToday;
                z.GroupFields.Add(day);
                return z;
            }

            /// <summary>
            /// Streams the XML of Z report zNo to the driver's file handler in TAG_FILE_TRANSFER
            /// blocks.
            /// </summary>
            string zFile(int no, ICallBackHandler handler)
            {
                ZReportData z;
                if (no == zNo + 1 && dayOpen)
                    z = openDay();
                else
                    need(zReports.TryGetValue(no, out z), ERROR_CODE_FCU.ERR_Z_NOT_FOUND);
                string tmp = Path.GetTempFileName();
                z.serialize(tmp);
                byte[] xml = File.ReadAllBytes(tmp);
                File.Delete(tmp);
                sendFile(xml, handler);
                return null;
            }

            /// <summary>
            /// Streams a file to the driver's file handler in TAG_FILE_TRANSFER blocks.
            /// </summary>
            static void sendFile(byte[] xml, ICallBackHandler handler)
            {
                uint tag = (uint)TLV_TAG.TAG_FILE_TRANSFER;
                if (handler != null && handler.matches(tag))
                {
                    const int BLOCK = 512;
                    int count = (xml.Length + BLOCK - 1) / BLOCK;
                    for (int i = 0; i < count; i++)
                    {
                        CompositeTlvElement message = new CompositeTlvElement(tag);
                        message.addChild(new SimpleTLVElement((uint)TLV_TAG.CURRENT_BLOCK, enc.GetBytes(num(i + 1, 4))));
                        message.addChild(new SimpleTLVElement((uint)TLV_TAG.BLOCK_COUNT, enc.GetBytes(num(count, 4))));
                        message.addChild(new SimpleTLVElement((uint)TLV_TAG.FILE_TRANSFER_CMD, xml.Skip(i * BLOCK).Take(BLOCK).ToArray()));
                        handler.notify(message);
                    }
                }
            }

            string departmentTables(int size)
            {
                byte[] stored;
                string table;
                if (deptTables.TryGetValue(size, out stored))
                    table = enc.GetString(stored);
                else
                    table = string.Concat(Enumerable.Range(0, size).Select(i => num(i < VAT_COUNT ? vats[i] : 999, 4) + new string(' ', 20)));
                return table + table;
            }

            /// <summary>
            /// part count 6, part number 6, then for part 0 the SHA-256 (32) and the file name,
            /// for the others the package bytes. Parts must come in order; the last one is
            /// checked against the hash and installs the package.
            /// </summary>
            string updatePart(byte[] d)
            {
                need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                int count = intField(d, 0, 6);
                int part = intField(d, 6, 6);
                if (part == 0)
                {
                    partCount = count;
                    packageHash = d.Skip(12).Take(32).ToArray();
                    packageName = enc.GetString(d, 44, d.Length - 44).TrimEnd('\0');
                    package = new MemoryStream();
                    nextPart = 1;
                    return null;
                }
                need(package != null && part == nextPart && count == partCount, ERROR_CODE_FCU.ERR_DATA_SIZE_OVERRUN);
                package.Write(d, 12, d.Length - 12);
                nextPart++;
                if (part == partCount)
                {
                    byte[] hash;
                    using (SHA256 sha = SHA256.Create())
                        hash = sha.ComputeHash(package.ToArray());
                    package = null;
                    need(hash.SequenceEqual(packageHash), ERROR_CODE_FCU.ERR_APP_SIGN);
                    fiscalVersion = nextVersion(fiscalVersion);
                }
                return null;
            }

            static string nextVersion(string v)
            {
                string[] p = v.Split('.');
                p[p.Length - 1] = (int.Parse(p[p.Length - 1]) + 1).ToString();
                return string.Join(".", p);
            }
        }
    }
}
