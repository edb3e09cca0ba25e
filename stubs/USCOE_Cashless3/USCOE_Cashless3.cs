// Stand-in for the PED engine of the US Cashless 3.0 plugin (USCOE_Cashless3, built on DORBEDEX_Cashless3), which drives
// the card-payment PIN pad; neither the engine nor the PIN pad can be had. The PIN pad is kept in memory: pairing (MAC
// label, key, counter), the session, payments and credits with their voids, the gift card balance, the idle text and the
// state file of transactions in flight. Replies are the PIN pad's RESPONSE documents; messages to other POS go on the hub.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Xml.Linq;
using Newtonsoft.Json;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.US.Cashless30
{
    public class USCOE_Cashless3 : DORBEDEX_Cashless3
    {
        public USCOE_Cashless3(string ipAddress, string macLabel, byte[] macKey, uint counter, ILogger logger, IMessageHub hub,
            IPersistence persistence, string dataFolder, IMultichannel multichannel) : base(logger, hub, dataFolder)
        {
            DestAddress = ipAddress;
            MacLabel = macLabel;
            MacKey = macKey;
            TransactionCounter = counter;
        }

        public USCOE_Cashless3(ILogger logger, IMessageHub hub, IPersistence persistence, string dataFolder, IMultichannel multichannel)
            : base(logger, hub, dataFolder)
        {
        }
    }

    public class DORBEDEX_Cashless3 : IDisposable
    {
        public string _laneNumber;
        public byte[] MacKey { get; set; } = new byte[0];
        public string MacLabel { get; set; } = string.Empty;
        public uint TransactionCounter { get; set; }
        public string DestAddress { get; set; } = string.Empty;

        private readonly IMessageHub hub;
        private readonly string stateFile;
        private readonly List<XDocument> transactions = new List<XDocument>();
        private XDocument last;
        private bool session;
        private decimal giftBalance;
        private string idleText = string.Empty, register, callbackAddress;

        protected DORBEDEX_Cashless3(ILogger logger, IMessageHub hub, string dataFolder)
        {
            this.hub = hub;
            stateFile = Path.Combine(dataFolder ?? ".", "CSTATE.BIN");
        }

        public void StoreCallbackInfo(string address, string register) { callbackAddress = address; this.register = register; }

        public void Dispose() { session = false; }

        public bool IsBusy(XDocument reply) { return reply?.Root?.Element("RESULT")?.Value == "BUSY"; }

        private static XDocument Reply(bool ok, string text, params object[] fields)
        {
            return new XDocument(new XElement("RESPONSE", new XElement("RESPONSE_TEXT", text), new XElement("RESULT", ok ? "SUCCESS" : "FAILURE"),
                new XElement("RESULT_CODE", ok ? "-1" : "59001"), new XElement("TERMINATION_STATUS", ok ? "SUCCESS" : "FAILURE"), fields));
        }

        // Every command but pairing needs a paired POS; each counts one on the MAC counter.
        private XDocument Paired(Func<XDocument> command)
        {
            if (MacLabel == string.Empty) return Reply(false, "POS not paired");
            TransactionCounter++;
            return command();
        }

        private static decimal? Amount(string amount)
        {
            decimal value;
            return decimal.TryParse(amount, NumberStyles.Number, CultureInfo.InvariantCulture, out value) && value > 0 ? value : (decimal?)null;
        }

        public string PairToPed(string code, string ipAddress)
        {
            DestAddress = ipAddress;
            MacLabel = "P_" + code;
            MacKey = new byte[16];
            new RNGCryptoServiceProvider().GetBytes(MacKey);
            TransactionCounter = 1;
            return Reply(true, "Paired", new XElement("MAC_LABEL", MacLabel), new XElement("MAC_KEY", Convert.ToBase64String(MacKey))).ToString();
        }

        public XDocument UnRegisterPOS(string code) { return Paired(() => { MacLabel = string.Empty; MacKey = new byte[0]; return Reply(true, "Unpaired"); }); }
        public XDocument GetPairingCode(string code) { return Reply(true, "Entry code shown", new XElement("ENTRY_CODE", code)); }
        public XDocument TestMac() { return Paired(() => Reply(true, "MAC verified", new XElement("MAC_LABEL", MacLabel))); }
        public XDocument Version(int timeout) { return Reply(true, "PIN pad stand-in", new XElement("VERSION_INFO", GetType().Assembly.GetName().Version)); }
        public XDocument Status() { return Reply(true, session ? "Session open" : "Idle", new XElement("REGISTER", register), new XElement("IDLE_TEXT", idleText)); }
        public XDocument CancelCommand() { return Reply(true, "Cancelled"); }
        public XDocument Reboot() { session = false; return Reply(true, "Rebooted"); }
        public XDocument CheckForUpdates() { return Reply(true, "No updates"); }
        public XDocument CheckUpdateStatus(int delay) { return Reply(true, "No update pending"); }
        public XDocument ApplyPEDUpdate() { return Reply(false, "No update to apply"); }
        public XDocument GetPEDParameters(string limits) { return Paired(() => Reply(true, limits, new XElement("MAC_LABEL", MacLabel), new XElement("COUNTER", TransactionCounter))); }
        public XDocument SAFQuery() { return Paired(() => Reply(true, "No stored transactions", new XElement("SAF_RECORDS", 0))); }
        public XDocument UpdateIdleMessage(string text) { return Paired(() => { idleText = text; return Reply(true, "Idle message updated"); }); }

        public XDocument SetDateTime(string dateTime, int timeout)
        {
            DateTime value;
            return Paired(() => DateTime.TryParse(dateTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
                ? Reply(true, "Date and time set") : Reply(false, "Invalid date and time"));
        }

        public XDocument OpenDaySession(string store, string lane, string businessDate, int timeout)
        {
            return Paired(() => Reply(true, "Day opened", new XElement("STORE_NUM", store), new XElement("LANE", lane), new XElement("BUSINESS_DATE", businessDate)));
        }

        public XDocument StartSession(string store, string lane, int timeout, bool fastReturn, int swipeAhead)
        {
            return Paired(() =>
            {
                if (session) return Reply(false, "Session already started");
                session = true;
                return Reply(true, "Session started");
            });
        }

        public XDocument StopSession(int timeout)
        {
            return Paired(() =>
            {
                if (!session) return Reply(false, "No session");
                session = false;
                return Reply(true, "Session stopped");
            });
        }

        public XDocument PaymentRequest(string amount, bool allowDuplicate) { return Transact("SALE", amount, allowDuplicate); }
        public XDocument CreditRequest(string amount) { return Transact("CREDIT", amount, true); }

        // An approved payment goes to the transaction list, as the last transaction and, while the state file exists, into it.
        // The same amount again of the same kind is refused unless duplicates are allowed.
        private XDocument Transact(string kind, string amount, bool allowDuplicate)
        {
            return Paired(() =>
            {
                decimal? value = Amount(amount);
                if (!session) return Reply(false, "No session");
                if (value == null) return Reply(false, "Invalid amount");
                if (!allowDuplicate && last?.Root.Element("COMMAND").Value == kind && last.Root.Element("APPROVED_AMOUNT").Value == value.Value.ToString("0.00", CultureInfo.InvariantCulture))
                    return Reply(false, "Duplicate transaction");
                string ctroutd = (transactions.Count + 1).ToString();
                last = Reply(true, "APPROVED", new XElement("COMMAND", kind), new XElement("CTROUTD", ctroutd), new XElement("INVOICE", TransactionCounter),
                    new XElement("APPROVED_AMOUNT", value.Value.ToString("0.00", CultureInfo.InvariantCulture)));
                transactions.Add(last);
                if (File.Exists(stateFile)) File.AppendAllText(stateFile, ctroutd + Environment.NewLine);
                return last;
            });
        }

        public XDocument Void(string paymentType, string ctroutd)
        {
            return Paired(() =>
            {
                XDocument t = transactions.FirstOrDefault(x => x.Root.Element("CTROUTD").Value == ctroutd && x.Root.Element("VOIDED") == null);
                if (t == null) return Reply(false, "No such transaction");
                t.Root.Add(new XElement("VOIDED", paymentType));
                return Reply(true, "VOIDED", new XElement("CTROUTD", ctroutd));
            });
        }

        public XDocument LastTransaction() { return last ?? Reply(false, "No transaction"); }
        public XDocument PaymentResponseOnly() { return LastTransaction(); }

        private XDocument Gift(string text, Func<decimal, decimal> balance, string amount = "0.01")
        {
            decimal? value = Amount(amount);
            return Paired(() => value == null ? Reply(false, "Invalid amount")
                : Reply(true, text, new XElement("AVAILABLE_BALANCE", (giftBalance = balance(value.Value)).ToString("0.00", CultureInfo.InvariantCulture))));
        }

        public XDocument GiftCardActivate(string amount) { return Gift("Activated", v => v, amount); }
        public XDocument GiftCardAddTo(string amount) { return Gift("Value added", v => giftBalance + v, amount); }
        public XDocument GiftCardGetBalance() { return Gift("Balance", v => giftBalance); }
        public XDocument GiftCardCashOut() { XDocument reply = Gift("Cashed out", v => giftBalance); giftBalance = 0; return reply; }

        // Totals of the transactions not voided, by kind; the cutover also clears them.
        public XDocument SiteTotals(int timeout)
        {
            return Paired(() => Reply(true, "Totals", transactions.Where(t => t.Root.Element("VOIDED") == null).GroupBy(t => t.Root.Element("COMMAND").Value)
                .Select(g => new XElement("TOTAL", new XAttribute("TYPE", g.Key), new XAttribute("COUNT", g.Count()),
                    g.Sum(t => decimal.Parse(t.Root.Element("APPROVED_AMOUNT").Value, CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture)))));
        }

        public XDocument EODCutover() { XDocument totals = SiteTotals(0); transactions.Clear(); return totals; }
        public string SendMobileCutover(int timeout) { return EODCutover().ToString(); }

        public XDocument InitalizeStateFile() { if (!File.Exists(stateFile)) File.WriteAllText(stateFile, string.Empty); return Reply(true, "State file ready"); }
        public XDocument CleanStateFile() { if (File.Exists(stateFile)) File.WriteAllText(stateFile, string.Empty); return Reply(true, "State file cleaned"); }
        public XDocument CloseStateFile() { if (File.Exists(stateFile)) File.Delete(stateFile); return Reply(true, "State file closed"); }

        // Transactions still in the state file were left in flight: they are voided.
        public XDocument StateFileReversal()
        {
            if (!File.Exists(stateFile)) return Reply(false, "No state file");
            int reversed = File.ReadAllLines(stateFile).Count(c => Void("REVERSAL", c).Root.Element("RESULT").Value == "SUCCESS");
            CleanStateFile();
            return Reply(true, reversed + " reversed");
        }

        // Another POS gets the message through the hub's POS data channel, with the target register named in it.
        public XDocument PublishMessageToPOS(string targetPos, string message)
        {
            string data = new XElement("POS_MESSAGE", new XElement("TARGET", targetPos), new XElement("MESSAGE", message), new XElement("SOURCE", register)).ToString();
            hub.PublishAsync(JsonConvert.SerializeObject(new { Topic = "DORBEDEX.POS.DATA_MESSAGE", Message = data })).Wait();
            return Reply(true, "Published");
        }

        public string PublishFailedOpen(string lane, string store, string businessDate)
        {
            return PublishMessageToPOS(lane, new XElement("FAILED_OPEN", new XElement("STORE_NUM", store), new XElement("BUSINESS_DATE", businessDate)).ToString()).ToString();
        }

        public XDocument PosList(string url)
        {
            try
            {
                using (var client = new WebClient()) return Reply(true, "POS list", new XElement("POS_LIST", client.DownloadString(url)));
            }
            catch (Exception ex)
            {
                return Reply(false, ex.Message);
            }
        }
    }
}
