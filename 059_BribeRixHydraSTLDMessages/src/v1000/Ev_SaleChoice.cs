/*
 * Builds a sale-choice event from the Ev_SaleChoice child of one event element. Choice and product
 * codes stay as strings, or null when missing.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SaleChoice : IEv_SaleChoice, ISaleEvent
    {
        public Ev_SaleChoice(int eventIndex, XElement eventXml)
        {
            choiceCode = (string)eventXml.XPathSelectElement("./Ev_SaleChoice/ChoiceCode");
            productCode = (string)eventXml.XPathSelectElement("./Ev_SaleChoice/ProductCode");
            // A missing Quantity becomes 0 instead of throwing, since casting a missing element to
            // int throws. Text such as "2" parses to 2.
            quantity = eventXml.XPathSelectElement("./Ev_SaleChoice/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_SaleChoice/Quantity") : 0;
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }

        public string choiceCode { get; set; }
        public string productCode { get; set; }
        public int quantity { get; set; }
        public int index { get; set; }
        public string time { get; set; }
    }
}
