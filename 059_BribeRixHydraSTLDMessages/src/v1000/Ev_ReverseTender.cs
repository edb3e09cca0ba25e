/*
 * Holds a tender reversal read from the Ev_ReverseTender child: the tender id and amount as
 * numbers, and the card provider, reversal and cashless transaction ids and the state as text.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_ReverseTender : IEv_ReverseTender, ISaleEvent
    {
        public Ev_ReverseTender(int eventIndex, XElement eventXml)
        {
            // TenderID and TenderAmount fall back to 0 when missing; if an element repeats, only
            // the first match is read, because XPathSelectElement returns the first one.
            this.tenderID = eventXml.XPathSelectElement("./Ev_ReverseTender/TenderID") != null ? (int)eventXml.XPathSelectElement("./Ev_ReverseTender/TenderID") : 0;
            this.tenderAmount = eventXml.XPathSelectElement("./Ev_ReverseTender/TenderAmount") != null ? (double)eventXml.XPathSelectElement("./Ev_ReverseTender/TenderAmount") : 0;
            this.cardProviderID = (string)eventXml.XPathSelectElement("./Ev_ReverseTender/CardProviderID");
            this.reversalTransactionID = (string)eventXml.XPathSelectElement("./Ev_ReverseTender/ReversalTransactionID");
            this.cashlessTransactionID = (string)eventXml.XPathSelectElement("./Ev_ReverseTender/CashlessTransactionID");
            // State is stored as raw text and is not checked against any set of values; it is null
            // when absent.
            this.state = (string)eventXml.XPathSelectElement("./Ev_ReverseTender/State");

            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public int tenderID { get; set; }
        public double tenderAmount { get; set; }
        public string cardProviderID { get; set; }
        public string reversalTransactionID { get; set; }
        public string cashlessTransactionID { get; set; }
        public string state { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
