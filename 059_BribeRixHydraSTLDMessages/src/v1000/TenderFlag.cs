/*
 * Keeps the element's text content, which is an empty string rather than null when the element has
 * no text.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TenderFlag : ITenderFlag
    {
        public TenderFlag(XElement tenderFlagXml)
        {
            tenderFlag = (string)tenderFlagXml.Value;
        }
        public string tenderFlag { get; set; }
    }
}
