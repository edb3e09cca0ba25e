/*
 * Builds a size-change sale event from one event element, reading its values from the
 * Ev_ChangeSizeSelection child and the Time attribute on the element itself. A missing product
 * code or time becomes null, and a missing quantity or size becomes 0.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_ChangeSizeSelection : IEv_ChangeSizeSelection, ISaleEvent
    {
        public Ev_ChangeSizeSelection(int eventIndex, XElement eventXml)
        {
            productCode = (string)eventXml.XPathSelectElement("./Ev_ChangeSizeSelection/ProductCode");
            // The presence test is required because casting a missing element to int throws. A
            // present but non-numeric value still throws FormatException.
            quantity = eventXml.XPathSelectElement("./Ev_ChangeSizeSelection/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_ChangeSizeSelection/Quantity") : 0;
            sizeSelected = eventXml.XPathSelectElement("./Ev_ChangeSizeSelection/SizeSelected") != null ? (int)eventXml.XPathSelectElement("./Ev_ChangeSizeSelection/SizeSelected") : 0;
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }
        public string productCode { get; set; }
        public int quantity { get; set; }
        public int sizeSelected { get; set; }
        public int index { get; set; }
        public string time { get; set; }

    }
}
