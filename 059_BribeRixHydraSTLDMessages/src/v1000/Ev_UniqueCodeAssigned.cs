/*
 * Turns each UniqueCode child of the Ev_UniqueCodeAssigned element into a UniqueCodeObj that holds
 * its text, in document order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class UniqueCodeObj : IUniqueCode
    {
        public UniqueCodeObj(XElement UniqueCodeXml)
        {
            // Value joins all descendant text, and an empty element gives an empty string.
            this.UniqueCode = UniqueCodeXml.Value;
        }

        public string UniqueCode { get; set; }
    }
    public class Ev_UniqueCodeAssigned: IEv_UniqueCodeAssigned, ISaleEvent
    {
        public Ev_UniqueCodeAssigned(int eventIndex, XElement eventXml)
        {
            // The Ev_UniqueCodeAssigned child must be present, because Elements is called directly
            // on the lookup result and a null there throws NullReferenceException.
            this.uniqueCodes = eventXml.XPathSelectElement("./Ev_UniqueCodeAssigned").Elements("UniqueCode").Select((element) => new UniqueCodeObj(element)).ToList<IUniqueCode>();
            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public List<IUniqueCode> uniqueCodes { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
