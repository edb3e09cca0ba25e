// Stand-in for the fiscal cash register unit (FCU): the commands of its drawer, electronic journal
// and fiscal memory reports, users, owner info, service mode, pick-up/loan, footer, EFT terminal
// (payments, void, refund, end of day), restaurant orders, last document copy, event log, file
// reports, technician set-up and resets, network setting, logos and software package upload. Each
// answers in the layout the TalvaBex driver reads back, from the unit's state and the command's
// data, or with a bare success where the driver reads nothing back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Mono.Security.X509;
using TalvaBex;
using TalvaBex.Command;
using TalvaBex.Communication;
using TalvaBex.GMP;
using TalvaBex.Tlv;

namespace FcuEmulator
{
    public partial class FcuEmulatorCommunicator
    {
        /// <summary>
        /// A document in the electronic journal: day (Z number it falls in), document number,
        /// date (yyyyMMdd), its text, and the total of a fiscal receipt (-1 for other documents).
        /// </summary>
        class JournalRecord
        {
            public int z;
            public int doc;
            public string date;
            public string text;
            public long total = -1;
        }

        class OrderItem
        {
            public long entryId;
            public string code;
            public string text;
            public int quantity;
            public long price;
            public long discount;
            public bool registered;

            public string record()
            {
                return num(entryId, 12) + code.PadRight(20).Substring(0, 20) + text.PadRight(40).Substring(0, 40)
                    + num(quantity, 4) + num(price, 8) + num(discount, 8);
            }
        }

        class Order
        {
            public int id;
            public List<OrderItem> items = new List<OrderItem>();
            public long totalDiscount;
            public Dictionary<int, long> tenders = new Dictionary<int, long>();

            public long total
            {
                get { return items.Sum(i => i.quantity * i.price - i.discount) - totalDiscount; }
            }
        }

        static string num(long value, int len)
        {
            return value < 0 ? "-" + (-value).ToString().PadLeft(len - 1, '0') : value.ToString().PadLeft(len, '0');
        }

        /// <summary>
        /// A card payment the EFT terminal took; its authorization code is its stan (12 digits).
        /// End of day settles it: it can then be refunded, no longer voided.
        /// </summary>
        class CardPayment
        {
            public long amount;
            public int acquirer;
            public int batch;
            public int stan;
            public bool settled;
        }

        partial class UnitState
        {
            const int MAX_USERS = 20;
            const int FM_PAGE = 25;
            const int ORDER_PAGE = 12;

            // what the event log records; an event's type is its place here
            static readonly FPCOMMAND_ID[] EVENTS =
            {
                FPCOMMAND_ID.LOGIN, FPCOMMAND_ID.LOGOUT, FPCOMMAND_ID.Z_REPORT, FPCOMMAND_ID.SET_DATE_TIME, FPCOMMAND_ID.DATE_TIME_ADJUST,
                FPCOMMAND_ID.SERVICE_VERIFY, FPCOMMAND_ID.SERVICE_EXIT, FPCOMMAND_ID.INITIALISE, FPCOMMAND_ID.INITIALISE_FB,
                FPCOMMAND_ID.INITIALISE_FM, FPCOMMAND_ID.FISCAL, FPCOMMAND_ID.DEFAULTS, FPCOMMAND_ID.FACTORY_ADMIN_RESET,
                FPCOMMAND_ID.CLEAR_FSCPRM, FPCOMMAND_ID.RECOVER_SABOTAGE, FPCOMMAND_ID.EJ_BEGIN, FPCOMMAND_ID.EJ_END,
                FPCOMMAND_ID.SET_ETH_INFO, FPCOMMAND_ID.UPLOAD_LOGO, FPCOMMAND_ID.REBOOT
            };

            public bool dayOpen;
            public bool cancelledAwaitingClose;
            public Dictionary<int, string> zDates = new Dictionary<int, string>();
            public List<JournalRecord> journal = new List<JournalRecord>();

            public bool drawerOpen;
            public Dictionary<string, KeyValuePair<int, string>> users = new Dictionary<string, KeyValuePair<int, string>>();
            public string ownerInfo = new string(' ', 58);
            public string serviceKey;
            public bool serviceMode;
            public long pickUpLoanTotal;
            public string[] footer = new string[16];

            // the EFT terminal's bank applications (acquirer id, name) and the card it reads
            public List<KeyValuePair<int, string>> banks = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(1, "BANK 1"),
                new KeyValuePair<int, string>(2, "BANK 2")
            };
            public string maskedCard = "435508******0001";
            public int stan;
            public int batch = 1;
            public List<CardPayment> cardPayments = new List<CardPayment>();

            // the lines of the day's fiscal receipts, the event log (time, record), cashier,
            // logos by number, network setting and technician set-up
            public List<ReceiptLine> daySold = new List<ReceiptLine>();
            public List<KeyValuePair<DateTime, string>> events = new List<KeyValuePair<DateTime, string>>();
            public string cashier = "";
            public Dictionary<int, byte[]> logos = new Dictionary<int, byte[]>();
            public bool dhcp;
            public bool fiscal = true;
            public bool ejClosed;
            public string pin = "";
            public string certSerial = "";

            public List<Order> orders = new List<Order>();
            public int orderSeq;

            public MemoryStream upload;
            public int uploadCount;
            public int uploadNext;

            string runMore(FPCOMMAND_ID id, byte[] d, ICallBackHandler handler)
            {
                switch (id)
                {
                    case FPCOMMAND_ID.OPEN_DRAWER:
                        drawerOpen = true;
                        return "1";
                    case FPCOMMAND_ID.GET_DRAWER_STATUS:
                        return drawerOpen ? "1" : "0";

                    // report type 1, 'Z' or 'D', start 8, end 8
                    case FPCOMMAND_ID.PRINT_EJ_REPORT:
                        need(journalIn((char)d[1], intField(d, 2, 8), 0, intField(d, 10, 8), int.MaxValue).Any(), ERROR_CODE_FCU.ERROR_EJ_RECORDNOTFOUND);
                        return null;
                    // 'Z' or 'D', start 8, start document 8, end 8, end document 8
                    case FPCOMMAND_ID.RETRIVE_EJ:
                    case FPCOMMAND_ID.DUMP_EJ:
                        List<JournalRecord> found = journalIn((char)d[0], intField(d, 1, 8), intField(d, 9, 8), intField(d, 17, 8), intField(d, 25, 8)).ToList();
                        need(found.Any(), ERROR_CODE_FCU.ERROR_EJ_RECORDNOTFOUND);
                        if (id == FPCOMMAND_ID.DUMP_EJ)
                            sendFile(enc.GetBytes(string.Concat(found.Select(r => r.text))), handler);
                        return null;
                    case FPCOMMAND_ID.PRINT_COPY_LAST_DOCUMENT:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        need(journal.Any(), ERROR_CODE_FCU.ERROR_EJ_RECORDNOTFOUND);
                        return null;

                    // 'Z' or 'D', start 8, end 8 (fiscal memory: closed days only)
                    case FPCOMMAND_ID.PRINT_PERIODIC_TOTALS_REPORT:
                    case FPCOMMAND_ID.PRINT_PERIODIC_RECEIPT_REPORT:
                        need(zReports.Keys.Any(z => inRange((char)d[0], z, intField(d, 1, 8), intField(d, 9, 8))), ERROR_CODE_FCU.ERR_FM_SEARCH_NOTFOUND);
                        return null;
                    // ... and start index 8: pages of 25 fiscal receipts, date 8, Z 4, receipt 6, total 14
                    case FPCOMMAND_ID.GET_PERIODIC_RECEIPT_REPORT:
                        char by = (char)d[0];
                        string index = text(d, 17, 8);
                        List<JournalRecord> receipts = journalIn(by, intField(d, 1, 8), 0, intField(d, 9, 8), int.MaxValue)
                            .Where(r => r.total >= 0 && r.z <= zNo).ToList();
                        need(receipts.Any(), ERROR_CODE_FCU.ERR_FM_SEARCH_NOTFOUND);
                        return string.Concat(receipts.Skip(by == 'Z' ? int.Parse(index) : Convert.ToInt32(index, 16)).Take(FM_PAGE)
                            .Select(r => r.date + num(r.z, 4) + num(r.doc, 6) + num(r.total, 14)));

                    // type 1, name 11, password 6
                    case FPCOMMAND_ID.ADD_USER:
                        string name = text(d, 1, 11).Trim();
                        need(d[0] == '1' || d[0] == '2', ERROR_CODE_FCU.ERR_INVALID_USER_TYPE);
                        need(name.Length > 0, ERROR_CODE_FCU.ERR_INVALID_USER_NAME);
                        need(!users.ContainsKey(name), ERROR_CODE_FCU.ERR_USER_EXIST);
                        need(users.Count < MAX_USERS, ERROR_CODE_FCU.ERR_USER_FULL);
                        users[name] = new KeyValuePair<int, string>(d[0] - '0', text(d, 12, 6).Trim());
                        return null;
                    // records of name 12 and type 1
                    case FPCOMMAND_ID.GET_USERS:
                        return string.Concat(users.Select(u => u.Key.PadRight(12) + u.Value.Key));
                    case FPCOMMAND_ID.DELETE_USER:
                        need(users.Remove(text(d, 0, 11).Trim()), ERROR_CODE_FCU.ERR_USER_NOT_FOUND);
                        return null;
                    case FPCOMMAND_ID.CHANGE_USER_PASS:
                        name = text(d, 0, 11).Trim();
                        need(users.ContainsKey(name), ERROR_CODE_FCU.ERR_USER_NOT_FOUND);
                        users[name] = new KeyValuePair<int, string>(users[name].Key, text(d, 11, 6).Trim());
                        return null;

                    // store 16, terminal 8, tax id 10, altitude 12, longitude 12
                    case FPCOMMAND_ID.INITIALISE_STORE_INFO:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        ownerInfo = text(d, 0, 58).PadRight(58);
                        return null;
                    case FPCOMMAND_ID.GET_STORE_INFO:
                        return ownerInfo;

                    // technician id 12; the reply is the key the service centre answers with a code
                    case FPCOMMAND_ID.SERVICE_REQUEST:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        serviceKey = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
                        return serviceKey;
                    // verification code 6; the reply is the service mode's session key
                    case FPCOMMAND_ID.SERVICE_VERIFY:
                        need(serviceKey != null, ERROR_CODE_FCU.ERR_NO_SERVICE_REQUEST);
                        serviceKey = null;
                        serviceMode = true;
                        return Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                    case FPCOMMAND_ID.SERVICE_EXIT:
                        need(serviceMode, ERROR_CODE_FCU.ERR_WRONG_STATE);
                        serviceMode = false;
                        return null;

                    // 'P' pick-up or 'L' loan
                    case FPCOMMAND_ID.OPEN_LOAN_TOTAL:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        state = TRANSACTION_STATE.PICKUP_LOAN;
                        type = (TRANSACTION_TYPE)d[0];
                        documentNo++;
                        cancelledAwaitingClose = false;
                        pickUpLoanTotal = 0;
                        return num(documentNo, 6);
                    // currency 1, count 3, amount 8, description 10
                    case FPCOMMAND_ID.ADD_COIN:
                        need(state == TRANSACTION_STATE.PICKUP_LOAN, ERROR_CODE_FCU.ERR_WRONG_STATE);
                        need(intField(d, 4, 8) > 0, ERROR_CODE_FCU.ERR_NEG_OR_ZERO_TND);
                        pickUpLoanTotal += intField(d, 4, 8);
                        return num(pickUpLoanTotal, 12);
                    case FPCOMMAND_ID.CANCEL_LOAN_TOTAL:
                        need(state == TRANSACTION_STATE.PICKUP_LOAN, ERROR_CODE_FCU.ERR_WRONG_STATE);
                        journalDocument("IPTAL", false);
                        endDocument();
                        return null;
                    case FPCOMMAND_ID.CLOSE_LOAN_CMD:
                        need(state == TRANSACTION_STATE.PICKUP_LOAN, ERROR_CODE_FCU.ERR_WRONG_STATE);
                        return closePickUpLoan();

                    // line (hex digit), text 42
                    case FPCOMMAND_ID.SET_FOOTER:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        footer[Convert.ToInt32(text(d, 0, 1), 16)] = text(d, 1, 42).Trim();
                        return null;

                    // amount 8, text 42, type 1, cash-back 1, transaction type 1, acquirer 4,
                    // installment 2, 0
                    case FPCOMMAND_ID.EFT_TENDER:
                        int acquirer = intField(d, 53, 4);
                        need(banks.Any(b => b.Key == acquirer), ERROR_CODE_FCU.ERR_EFT_TENDER);
                        long before = paid;
                        string balance = pay(intField(d, 0, 8), (int)TenderType.CreditCard);
                        return balance + "000" + cardPayment(Math.Min(paid - before, total - before), acquirer, intField(d, 57, 2));
                    case FPCOMMAND_ID.EFT_BANK_LIST:
                        return num(banks.Count, 2) + string.Concat(banks.Select(b => num(b.Key, 4) + b.Value.PadRight(20)));
                    // count 4, then amount 12, acquirer 4, authorization 12 of the open batch's payments
                    case FPCOMMAND_ID.EFT_AUTH_TRXS:
                        List<CardPayment> open = cardPayments.Where(p => !p.settled).ToList();
                        return num(open.Count, 4) + string.Concat(open.Select(p => num(p.amount, 12) + num(p.acquirer, 4) + num(p.stan, 12)));
                    // authorization 12; the reply is the amount 12
                    case FPCOMMAND_ID.AUTH_TRXS_RMV:
                        CardPayment authorized = cardPayments.FirstOrDefault(p => !p.settled && num(p.stan, 12) == text(d, 0, 12).Trim());
                        need(authorized != null, ERROR_CODE_FCU.ERR_NOT_FOUND);
                        cardPayments.Remove(authorized);
                        return num(authorized.amount, 12);
                    // 0 void (the whole amount, before end of day) or 1 refund (up to what is left),
                    // amount 8, acquirer 4, stan 6, batch 6
                    case FPCOMMAND_ID.EFT_VOID:
                        CardPayment card = cardPayments.FirstOrDefault(p => p.acquirer == intField(d, 9, 4) && p.stan == intField(d, 13, 6) && p.batch == intField(d, 19, 6));
                        need(card != null, ERROR_CODE_FCU.ERR_NOT_FOUND);
                        long back = intField(d, 1, 8);
                        if (d[0] == '0')
                            need(!card.settled && back == card.amount, ERROR_CODE_FCU.ERR_EFT_AUTHO);
                        else
                            need(back > 0 && back <= card.amount, ERROR_CODE_FCU.ERR_TENDER_AMOUNT);
                        card.amount -= back;
                        if (card.amount == 0)
                            cardPayments.Remove(card);
                        return null;
                    // acquirer 5 (0: every bank); its payments are settled and a new batch opens
                    case FPCOMMAND_ID.EFT_EOD:
                        int settling = intField(d, 0, 5);
                        need(settling == 0 || banks.Any(b => b.Key == settling), ERROR_CODE_FCU.ERR_NOT_FOUND);
                        foreach (CardPayment p in cardPayments.Where(p => settling == 0 || p.acquirer == settling))
                            p.settled = true;
                        batch++;
                        return null;
                    case FPCOMMAND_ID.EFT_PRINT_COPY:
                        need(cardPayments.Any(), ERROR_CODE_FCU.ERR_EFT_SLIP);
                        return null;
                    // type 2 and the request's TLV; the reply has the request's type, and for a bank
                    // list request the terminal's banks (acquirer 4 and name each)
                    case FPCOMMAND_ID.EFT_INFO_REQ:
                        if (d.Length < 5 || (d[2] << 16 | d[3] << 8 | d[4]) != (int)TLV_TAG.REQ_BANK_LIST)
                            return text(d, 0, 2);
                        CompositeTlvElement bankList = new CompositeTlvElement((uint)TLV_TAG.RESP_BANK_LIST);
                        foreach (KeyValuePair<int, string> b in banks)
                            bankList.addChild(new SimpleTLVElement((uint)TLV_TAG.TAG_BANKAPP_LIST, enc.GetBytes(num(b.Key, 4) + b.Value)));
                        return text(d, 0, 2) + enc.GetString(bankList.getTlvBytes());

                    // tender type 1; the reply is what is left to pay on the open receipt
                    case FPCOMMAND_ID.GET_PAYMENT_REMAINING:
                        need(receiptOpen, ERROR_CODE_FCU.ERR_WRONG_STATE);
                        return (total - paid).ToString();
                    // department 2, rate 4, total 12, VAT 12 for each department and VAT sold today
                    case FPCOMMAND_ID.GET_VAT_DIST_BY_DEPT:
                        return string.Concat(daySold.GroupBy(l => new { l.dept, l.vatIndex }).Select(g => num(g.Key.dept, 2) + num(vats[g.Key.vatIndex], 4)
                            + num(g.Sum(l => l.amount), 12) + num(g.Sum(l => vatOf(l.amount, l.vatIndex)), 12)));
                    // security flag 2 (4: not in fiscal mode), events 2, environment 2 (80: service
                    // mode), fiscal memory 2, soft error 4, PIN 8, serial 12, certificate serial 12
                    case FPCOMMAND_ID.GET_SEC_INFO:
                        return (fiscal ? "00" : "04") + "00" + (serviceMode ? "80" : "00") + "00" + "0000"
                            + pin.PadRight(8) + serialNo.PadRight(12) + certSerial.PadRight(12);

                    // day 3 (days back from today), start 4, count 3; records of 30
                    case FPCOMMAND_ID.GET_EVENT_LOG:
                        List<string> logged = eventsOf(intField(d, 0, 3), intField(d, 0, 3)).Skip(intField(d, 3, 4)).Take(intField(d, 7, 3)).ToList();
                        need(logged.Any(), ERROR_CODE_FCU.ERROR_EVENT_NO_RECORD);
                        return string.Concat(logged);
                    // 0 days first 3 to last 3, or 1 the last days up to last 3; long report 1
                    case FPCOMMAND_ID.PRINT_EVENTLOG_REPORT:
                        need(eventsOf(d[0] == '0' ? intField(d, 1, 3) : 0, intField(d, 4, 3)).Any(), ERROR_CODE_FCU.ERROR_EVENT_NO_RECORD);
                        return null;

                    // date 8 (yyyyMMdd), report type 1: the day's Z reports in the fiscal memory
                    case FPCOMMAND_ID.FILE_FISCAL_REPORT:
                        List<int> zs = zDates.Where(z => z.Value == text(d, 0, 8)).Select(z => z.Key).ToList();
                        need(zs.Any(), ERROR_CODE_FCU.ERR_FM_SEARCH_NOTFOUND);
                        sendFile(enc.GetBytes(string.Concat(zs.Select(z => "Z " + z + " " + zDates[z] + " TOPLAM " + zReports[z].GroupFields[0].TotalSales
                            + " KDV " + zReports[z].GroupFields[0].TotalVat + "\n"))), handler);
                        return null;
                    // start 8, end 8 (yyyyMMdd), document type 1, report type 1: the journal's
                    // documents of those days
                    case FPCOMMAND_ID.FILE_RECEIPT_DOCUMENT_REPORT:
                        found = journalIn('D', intField(d, 0, 8), 0, intField(d, 8, 8), int.MaxValue).ToList();
                        need(found.Any(), ERROR_CODE_FCU.ERROR_EJ_RECORDNOTFOUND);
                        sendFile(enc.GetBytes(string.Concat(found.Select(r => r.text))), handler);
                        return null;
                    case FPCOMMAND_ID.FILE_NEW_CERTIFICATE:
                        sendFile(newCertificate(), handler);
                        return null;

                    // the electronic journal ends; a new, empty one begins
                    case FPCOMMAND_ID.EJ_END:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        ejClosed = true;
                        return null;
                    case FPCOMMAND_ID.EJ_BEGIN:
                        need(ejClosed, ERROR_CODE_FCU.ERROR_EJ_INITIALIZED);
                        ejClosed = false;
                        journal.Clear();
                        return null;

                    // PIN 8, device type 1: a new unit or fiscal board, not yet in fiscal mode
                    case FPCOMMAND_ID.INITIALISE:
                    case FPCOMMAND_ID.INITIALISE_FB:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        pin = text(d, 0, 8).Trim();
                        fiscal = false;
                        return null;
                    case FPCOMMAND_ID.FISCAL:
                        need(!fiscal, ERROR_CODE_FCU.ERR_FISCAL_MODE);
                        fiscal = true;
                        return null;
                    // Z number 4, cumulative sales 16, VAT 16: a new, empty fiscal memory carries on from them
                    case FPCOMMAND_ID.INITIALISE_FM:
                        need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                        zNo = intField(d, 0, 4);
                        cumulativeSales = long.Parse(text(d, 4, 16));
                        cumulativeVat = long.Parse(text(d, 20, 16));
                        zReports.Clear();
                        zDates.Clear();
                        return null;
                    // memory type 1: 4 is the event log (179's DeleteEventLog)
                    case FPCOMMAND_ID.CLEAR_FSCPRM:
                        if (intField(d, 0, 1) == 4)
                            events.Clear();
                        return null;
                    // owner info, TSM servers and network back to the factory's
                    case FPCOMMAND_ID.DEFAULTS:
                        UnitState factory = new UnitState();
                        ownerInfo = factory.ownerInfo;
                        tsmAddresses = factory.tsmAddresses;
                        localIp = factory.localIp;
                        localNetmask = factory.localNetmask;
                        localGateway = factory.localGateway;
                        dhcp = false;
                        return null;
                    case FPCOMMAND_ID.FACTORY_ADMIN_RESET:
                        users.Clear();
                        return null;
                    case FPCOMMAND_ID.REBOOT:
                        user = 0;
                        cashier = "";
                        return null;

                    // DHCP 1, then for a static setup ip, netmask, network and gateway (15 each)
                    case FPCOMMAND_ID.SET_ETH_INFO:
                        dhcp = d[0] == '1';
                        if (!dhcp)
                        {
                            localIp = text(d, 1, 15).Trim();
                            localNetmask = text(d, 16, 15).Trim();
                            localGateway = text(d, 46, 15).Trim();
                        }
                        return null;
                    // logo number (a byte), '0' first or '1' further chunk, data
                    case FPCOMMAND_ID.UPLOAD_LOGO:
                        byte[] logo = d.Skip(2).ToArray();
                        if (d[1] != '0')
                        {
                            need(logos.ContainsKey(d[0]), ERROR_CODE_FCU.ERR_NOT_FOUND);
                            logo = logos[d[0]].Concat(logo).ToArray();
                        }
                        logos[d[0]] = logo;
                        return null;

                    // nothing the driver reads back: EFT set-up and matching, drawer permission,
                    // customer display, diagnostics and tests, server requests and technician checks
                    case FPCOMMAND_ID.EFT_CONFIGURE:
                    case FPCOMMAND_ID.EFT_MATCH:
                    case FPCOMMAND_ID.OPEN_DRAWER_EFT_PERMISSION:
                    case FPCOMMAND_ID.PRINT_CD_TEXT:
                    case FPCOMMAND_ID.SELF_TT:
                    case FPCOMMAND_ID.TSM_TEST:
                    case FPCOMMAND_ID.RECOVER_SABOTAGE:
                    case FPCOMMAND_ID.CRITICAL_HEALTH:
                    case FPCOMMAND_ID.SELF_INTEG:
                    case FPCOMMAND_ID.REPAIR_FIRMWARE:
                    case FPCOMMAND_ID.SEND_SIGN_INFO:
                    case FPCOMMAND_ID.PARAM_REQUEST:
                    case FPCOMMAND_ID.RECEIPT_PARAMS:
                    case FPCOMMAND_ID.LOAD_SECURITY_PARAM:
                    case FPCOMMAND_ID.GET_BANK_PUBLIC:
                    case FPCOMMAND_ID.LANNELIX_REG:
                    case FPCOMMAND_ID.SW_UPDATE_REQUEST:
                        return null;

                    // order type 2; the reply is the order id 4
                    case FPCOMMAND_ID.ADVANCE_START:
                        Order started = new Order { id = ++orderSeq };
                        orders.Add(started);
                        return num(started.id, 4);
                    // order 4, entry 12, code 20, text 40, quantity 4, price 8, department 1
                    case FPCOMMAND_ID.REVIEW_CART:
                        putItem(order(d), new OrderItem
                        {
                            entryId = long.Parse(text(d, 4, 12)), code = text(d, 16, 20).Trim(), text = text(d, 36, 40).Trim(),
                            quantity = intField(d, 76, 4), price = intField(d, 80, 8)
                        });
                        return null;
                    // order 4, last batch 1, count 4, record size 3, records (entry 12, code 20,
                    // text 40, quantity 4, price 8, discount 8)
                    case FPCOMMAND_ID.ADVANCE_ITEM_LIST_CMD:
                        Order batchOrder = order(d);
                        for (int i = 0, at = 12; i < intField(d, 5, 4); i++, at += intField(d, 9, 3))
                            putItem(batchOrder, new OrderItem
                            {
                                entryId = long.Parse(text(d, at, 12)), code = text(d, at + 12, 20).Trim(), text = text(d, at + 32, 40).Trim(),
                                quantity = intField(d, at + 72, 4), price = intField(d, at + 76, 8), discount = intField(d, at + 84, 8)
                            });
                        return null;
                    case FPCOMMAND_ID.REMOVE_ITEM:
                        long removed = long.Parse(text(d, 0, 12));
                        need(orders.Sum(o => o.items.RemoveAll(i => i.entryId == removed)) > 0, ERROR_CODE_FCU.ERR_NOT_FOUND);
                        return null;
                    // order 4, entry 12, code 20, discount 8
                    case FPCOMMAND_ID.ADVANCE_ITEM_DISC:
                    case FPCOMMAND_ID.ADVANCE_UPD_ITEM_DISC:
                        long entry = long.Parse(text(d, 4, 12));
                        OrderItem discounted = order(d).items.FirstOrDefault(i => i.entryId == entry);
                        need(discounted != null, ERROR_CODE_FCU.ERR_NOT_FOUND);
                        discounted.discount = (id == FPCOMMAND_ID.ADVANCE_ITEM_DISC ? discounted.discount : 0) + intField(d, 36, 8);
                        return null;
                    // order 4, entry 12, discount 8
                    case FPCOMMAND_ID.ADVANCE_ADD_DISC:
                    case FPCOMMAND_ID.ADVANCE_UPD_ADD_DISC:
                        Order orderDiscounted = order(d);
                        orderDiscounted.totalDiscount = (id == FPCOMMAND_ID.ADVANCE_ADD_DISC ? orderDiscounted.totalDiscount : 0) + intField(d, 16, 8);
                        return null;
                    // order 4, amount 8, text 42, type 1
                    case FPCOMMAND_ID.ADVANCE_ADD_TEND:
                    case FPCOMMAND_ID.ADVANCE_UPD_ADD_TEND:
                        Order tendered = order(d);
                        int tenderType = intField(d, 54, 1);
                        long sofar;
                        tendered.tenders.TryGetValue(tenderType, out sofar);
                        tendered.tenders[tenderType] = (id == FPCOMMAND_ID.ADVANCE_ADD_TEND ? sofar : 0) + intField(d, 4, 8);
                        return null;
                    // count 4, then order id 4, item count 4, total 12
                    case FPCOMMAND_ID.ADV_CHK_DOC_OPEN:
                        return num(orders.Count, 4) + string.Concat(orders.Select(o => num(o.id, 4) + num(o.items.Count, 4) + num(o.total, 12)));
                    // order 4, start 4; the reply is order id 4, total 4, start 4, page count 4 and
                    // the page's records: the items not yet registered on a receipt
                    case FPCOMMAND_ID.ADV_ITEM_LIST_FETCH:
                        Order fetched = order(d);
                        int start = intField(d, 4, 4);
                        List<OrderItem> missing = fetched.items.Where(i => !i.registered).ToList();
                        List<OrderItem> page = missing.Skip(start).Take(ORDER_PAGE).ToList();
                        return num(fetched.id, 4) + num(missing.Count, 4) + num(start, 4) + num(page.Count, 4) + string.Concat(page.Select(i => i.record()));
                    // order 4, date 10, serial 12, Z 6, receipt 6, tender count 2, tenders
                    case FPCOMMAND_ID.ADVANCE_FIN:
                        orders.Remove(order(d));
                        return null;

                    default:
                        throw new Refused(ERROR_CODE_FCU.ERR_NOT_SUPPORTED);
                }
            }

            /// <summary>
            /// REG_ITEM with the void flag: takes the item (same layout as ITEM) off the receipt.
            /// </summary>
            string voidItem(byte[] d)
            {
                need(state == TRANSACTION_STATE.RECEIPT, ERROR_CODE_FCU.ERR_WRONG_STATE);
                int count = lines.Count;
                string result = item(d);
                ReceiptLine voided = lines[count];
                need(voided.amount <= lines.Take(count).Where(l => l.vatIndex == voided.vatIndex).Sum(l => l.amount), ERROR_CODE_FCU.ERR_NEGATIVE_VAT_TOT);
                voided.amount = -voided.amount;
                day.AbortItemTotal -= voided.amount;
                return total.ToString();
            }

            /// <summary>
            /// Records an event of EVENTS, 30 characters: date 6 (ddMMyy), time 4, source 2,
            /// criticality 1, type 2, cashier 11, state 1, flag 1 (not sent), repeat count 2.
            /// </summary>
            internal void logEvent(FPCOMMAND_ID id)
            {
                int type = Array.IndexOf(EVENTS, id) + 1;
                if (type == 0)
                    return;
                DateTime now = DateTime.Now;
                EVENT_SOURCE source = serviceMode ? EVENT_SOURCE.AUTHORIZED_SERVICE : user > 0 ? EVENT_SOURCE.USER : EVENT_SOURCE.TERMINAL;
                LANNELIX_STATE at = serviceMode ? LANNELIX_STATE.SERVICE : user > 0 ? LANNELIX_STATE.SALES : LANNELIX_STATE.TERMINAL_CLOSED;
                events.Add(new KeyValuePair<DateTime, string>(now, now.ToString("ddMMyyHHmm") + num((int)source, 2) + "1" + num(type, 2)
                    + cashier.PadRight(11).Substring(0, 11) + (int)at + (int)FLAG.NOT_SEND + "00"));
            }

            /// <summary>
            /// Event records of the days first to last back from today.
            /// </summary>
            IEnumerable<string> eventsOf(int first, int last)
            {
                return events.Where(e => (DateTime.Today - e.Key.Date).Days >= first && (DateTime.Today - e.Key.Date).Days <= last).Select(e => e.Value);
            }

            /// <summary>
            /// A new self-signed certificate of the unit (subject: its serial number), DER.
            /// </summary>
            byte[] newCertificate()
            {
                RSA key = RSA.Create();
                X509CertificateBuilder cert = new X509CertificateBuilder(3);
                cert.SerialNumber = Guid.NewGuid().ToByteArray().Take(6).ToArray();
                cert.SerialNumber[0] &= 0x7F;
                certSerial = BitConverter.ToString(cert.SerialNumber).Replace("-", "");
                cert.IssuerName = cert.SubjectName = "CN=" + serialNo;
                cert.NotBefore = DateTime.Now;
                cert.NotAfter = DateTime.Now.AddYears(10);
                cert.SubjectPublicKey = key;
                return cert.Sign(key);
            }

            void registerOrderItem(long entryId)
            {
                if (entryId != 0)
                    foreach (OrderItem i in orders.SelectMany(o => o.items).Where(i => i.entryId == entryId))
                        i.registered = true;
            }

            Order order(byte[] d)
            {
                int id = intField(d, 0, 4);
                Order o = orders.FirstOrDefault(x => x.id == id);
                need(o != null, ERROR_CODE_FCU.ERR_NOT_FOUND);
                return o;
            }

            static void putItem(Order o, OrderItem item)
            {
                o.items.RemoveAll(i => i.entryId == item.entryId);
                o.items.Add(item);
            }

            /// <summary>
            /// amount 12, acquirer 4, batch 6, stan 6, installment 2, authorization 12,
            /// reference 12, masked card 19.
            /// </summary>
            string cardPayment(long amount, int acquirer, int installment)
            {
                stan++;
                cardPayments.Add(new CardPayment { amount = amount, acquirer = acquirer, batch = batch, stan = stan });
                return num(amount, 12) + num(acquirer, 4) + num(batch, 6) + num(stan, 6) + num(installment, 2)
                    + num(stan, 12) + (num(zNo + 1, 4) + num(stan, 8)) + maskedCard.PadRight(19);
            }

            string closePickUpLoan()
            {
                journalDocument((type == TRANSACTION_TYPE.PICKUP ? "ALINAN " : "ODUNC ") + pickUpLoanTotal, false);
                endDocument();
                drawerOpen = true;
                return null;
            }

            /// <summary>
            /// Writes the open document to the journal.
            /// </summary>
            void journalDocument(string last, bool fiscal)
            {
                string date = DateTime.Now.ToString("yyyyMMdd");
                string body = string.Concat(lines.Select(l => num(l.amount, 10) + " KDV" + l.vatIndex + "\n"));
                journal.Add(new JournalRecord
                {
                    z = zNo + 1, doc = documentNo, date = date,
                    text = "Z " + (zNo + 1) + " FIS " + documentNo + " " + date + "\n" + body + last + "\n",
                    total = fiscal ? total : -1
                });
            }

            /// <summary>
            /// Journal records from (start, start document) to (end, end document), by Z number
            /// ('Z') or date ('D').
            /// </summary>
            IEnumerable<JournalRecord> journalIn(char by, long start, int startDoc, long end, int endDoc)
            {
                return journal.Where(r =>
                {
                    long key = by == 'Z' ? r.z : long.Parse(r.date);
                    return (key > start || key == start && r.doc >= startDoc) && (key < end || key == end && r.doc <= endDoc);
                });
            }

            bool inRange(char by, int z, long start, long end)
            {
                long key = z;
                if (by != 'Z')
                {
                    string date;
                    if (!zDates.TryGetValue(z, out date))
                        date = DateTime.Now.ToString("yyyyMMdd");
                    key = long.Parse(date);
                }
                return key >= start && key <= end;
            }

            /// <summary>
            /// A block of an update package: block count and block number (2 bytes each, low byte
            /// first), then the data. Blocks must come in order; the last installs the package.
            /// </summary>
            internal void uploadBlock(TLVELement message)
            {
                need(!receiptOpen, ERROR_CODE_FCU.ERR_OPEN_TRANSACTION);
                byte[] b = (message.Children.FirstOrDefault() ?? message).getDataAsByteArray();
                int count = b[0] | b[1] << 8;
                int block = b[2] | b[3] << 8;
                if (block == 1)
                {
                    upload = new MemoryStream();
                    uploadCount = count;
                    uploadNext = 1;
                }
                need(upload != null && block == uploadNext && count == uploadCount, ERROR_CODE_FCU.ERR_DATA_SIZE_OVERRUN);
                upload.Write(b, 4, b.Length - 4);
                uploadNext++;
                if (block == count)
                {
                    upload = null;
                    fiscalVersion = nextVersion(fiscalVersion);
                }
            }
        }
    }
}
