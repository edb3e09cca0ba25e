/*
 * Copies five attributes of the header element verbatim as strings: log version, store id,
 * business date, software version and production status. None is parsed, so the business date
 * keeps whatever text format the XML uses, and a missing attribute gives null.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TLD : ITLD
    {
        public TLD(XElement tldXml)
        {
            logVersion = (string)tldXml.Attribute("logVersion");
            storeId = (string)tldXml.Attribute("storeId");
            businessDate = (string)tldXml.Attribute("businessDate");
            swVersion = (string)tldXml.Attribute("swVersion");
            productionStatus = (string)tldXml.Attribute("productionStatus");
        }
        public string logVersion { get; set; }
        public string storeId { get; set; }
        public string businessDate { get; set; }
        public string swVersion { get; set; }
        public string productionStatus { get; set; }
    }
}
