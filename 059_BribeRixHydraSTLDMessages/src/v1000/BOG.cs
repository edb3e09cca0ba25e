/*
 * Holds the LegacyId and OperatorDefined attributes of one XML element as strings; each is null
 * when its attribute is absent.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class BOG : IBOG
    {
        public BOG(XElement bOGXml)
        {
            legacyId = (string)bOGXml.Attribute("LegacyId");
            operatorDefined = (string)bOGXml.Attribute("OperatorDefined");
        }
        public string legacyId { get; set; }
        public string operatorDefined { get; set; }
    }
}
