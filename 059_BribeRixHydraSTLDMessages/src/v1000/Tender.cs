/*
 * Builds one tender from child elements of the tender element, unlike Item, which reads
 * attributes. Integers, doubles and the Persisted flag default to 0 or false when their element is
 * missing, while text fields become null. Nested SourceTenders entries are converted into
 * SourceTender objects in document order.
 */
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Tender : ITender
    {
        public Tender(XElement tenderXml)
        {
            tenderId = tenderXml.Element("TenderId") != null ? (int)tenderXml.Element("TenderId") : 0;
            // Casting a missing element to string yields null, so text fields need no presence
            // test.
            tenderKind = (string)tenderXml.Element("TenderKind");
            tenderName = (string)tenderXml.Element("TenderName");
            tenderQuantity = tenderXml.Element("TenderQuantity") != null ? (int)tenderXml.Element("TenderQuantity") : 0;
            faceValue = tenderXml.Element("FaceValue") != null ? (double)tenderXml.Element("FaceValue") : 0;
            tenderAmount = tenderXml.Element("TenderAmount") != null ? (double)tenderXml.Element("TenderAmount") : 0;
            baseAction = (string)tenderXml.Element("BaseAction");
            // Persisted accepts XML boolean text such as "true" or "1". A missing element gives
            // false.
            persisted = tenderXml.Element("Persisted") != null ? (bool)tenderXml.Element("Persisted") : false;
            cardProviderID = (string)tenderXml.Element("CardProviderID");
            cashlessData = (string)(tenderXml.Element("CashlessData"));
            taxOption = (string)tenderXml.Element("TaxOption");
            // The SubtotalOption element, spelled with a lowercase t, feeds the subTotalOption
            // property.
            subTotalOption = (string)tenderXml.Element("SubtotalOption");
            // sourceTenders is null when no SourceTenders element exists, but an empty list when
            // the element exists without SourceTender children, so callers must handle both cases.
            // Only SourceTender elements directly under SourceTenders are read.
            sourceTenders = tenderXml.Element("SourceTenders") != null ? tenderXml.XPathSelectElements("./SourceTenders/SourceTender").Select(element => (ISourceTender)new SourceTender(element)).ToList() : null;
            discountDescription = (string)tenderXml.Element("DiscountDescription");
            cashlessTransactionID = (string)tenderXml.Element("CashlessTransactionID");
        }
        public int tenderId { get; set; }
        public string tenderKind { get; set; }
        public string tenderName { get; set; }
        public int tenderQuantity { get; set; }
        public double faceValue { get; set; }
        public double tenderAmount { get; set; }
        public string baseAction { get; set; }
        public bool persisted { get; set; }
        public string cardProviderID { get; set; }
        public string cashlessData { get; set; }
        public string taxOption { get; set; }
        public string subTotalOption { get; set; }
        public List<ISourceTender> sourceTenders { get; set; }
        public string discountDescription { get; set; }
        public string cashlessTransactionID { get; set; }
    }
}
