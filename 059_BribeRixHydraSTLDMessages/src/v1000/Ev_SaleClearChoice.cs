/*
 * Builds a clear-choice sale event from the Ev_SaleClearChoice child, keeping the choice code as
 * text and the sequence index supplied by the caller.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SaleClearChoice : IEv_SaleClearChoice, ISaleEvent
    {
        public Ev_SaleClearChoice(int eventIndex, XElement eventXml)
        {
            choiceCode = (string)eventXml.XPathSelectElement("./Ev_SaleClearChoice/ChoiceCode");
            // Quantity falls back to 0 only when the element is absent. Non-numeric text still
            // throws.
            quantity = eventXml.XPathSelectElement("./Ev_SaleClearChoice/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_SaleClearChoice/Quantity") : 0;
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }
        public string choiceCode { get; set; }
        public int quantity { get; set; }
        public int index { get; set; }
        public string time { get; set; }
    }
}
