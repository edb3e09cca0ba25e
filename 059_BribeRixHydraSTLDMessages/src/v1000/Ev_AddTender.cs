/*
 * Builds a tender record from the Ev_AddTender child of one event element, and fills in defaults
 * for absent numeric and flag fields instead of failing. Each optional field is looked up twice,
 * once to test that it is there and once to convert it. The Time attribute and the caller's index
 * are stored last.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_AddTender: IEv_AddTender, ISaleEvent
    {
        public Ev_AddTender(int eventIndex, XElement eventXml)
        {
            // Absent TenderID, FaceValue and TenderAmount become 0; the double casts parse
            // invariantly, so the text "12.50" gives 12.5 whatever the machine culture.
            this.tenderID = eventXml.XPathSelectElement("./Ev_AddTender/TenderID") != null ? (int)eventXml.XPathSelectElement("./Ev_AddTender/TenderID") : 0;
            this.tenderName = (string)eventXml.XPathSelectElement("./Ev_AddTender/TenderName");
            this.faceValue = eventXml.XPathSelectElement("./Ev_AddTender/FaceValue") != null ? (double)eventXml.XPathSelectElement("./Ev_AddTender/FaceValue") : 0;
            this.tenderAmount = eventXml.XPathSelectElement("./Ev_AddTender/TenderAmount") != null ? (double)eventXml.XPathSelectElement("./Ev_AddTender/TenderAmount") : 0;
            this.baseAction = (string)eventXml.XPathSelectElement("./Ev_AddTender/BaseAction");
            // Persisted goes through the XElement bool conversion, which accepts true, false, 1
            // and 0; a missing element gives false.
            this.persisted = eventXml.XPathSelectElement("./Ev_AddTender/Persisted") != null ? (bool)eventXml.XPathSelectElement("./Ev_AddTender/Persisted") : false;
            this.cardProviderID = (string)eventXml.XPathSelectElement("./Ev_AddTender/CardProviderID");
            this.cashlessData = (string)eventXml.XPathSelectElement("./Ev_AddTender/CashlessData");
            this.cashlessTransactionID = (string)eventXml.XPathSelectElement("./Ev_AddTender/CashlessTransactionID");
            // PreAuthorization is compared as raw text instead: only the exact text "true" sets
            // the flag, so "1", "True" or an absent element all give false.
            var PreAuthorization = eventXml.XPathSelectElement("./Ev_AddTender/PreAuthorization") != null ? (string)eventXml.XPathSelectElement("./Ev_AddTender/PreAuthorization") : "";
            this.preAuthozation = PreAuthorization == "true"? true: false;


            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public int tenderID { get; set; }
        public string tenderName { get; set; }
        public double faceValue { get; set; }
        public double tenderAmount { get; set; }
        public string baseAction { get; set; }
        public bool persisted { get; set; }
        public string cardProviderID { get; set; }
        public string cashlessData { get; set; }
        public string cashlessTransactionID { get; set; }
        public bool preAuthozation { get; set; }


        public int index { get; set; }
        public string time { get; set; }
    }
}
