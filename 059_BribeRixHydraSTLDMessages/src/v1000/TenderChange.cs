/*
 * Reads the id as an int and maxAllowed as a double, each 0 when its attribute is missing, while
 * type and roundToMinAmount stay strings. roundToMinAmount is not converted to a bool, so callers
 * receive whatever text the attribute carries.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TenderChange : ITenderChange
    {
        public TenderChange(XElement tenderChangeXml)
        {
            id = tenderChangeXml.Attribute("id") != null ? (int)tenderChangeXml.Attribute("id") : 0;
            type = (string)tenderChangeXml.Attribute("type");
            roundToMinAmount = (string)tenderChangeXml.Attribute("roundToMinAmount");
            maxAllowed = tenderChangeXml.Attribute("maxAllowed") != null ? (double)tenderChangeXml.Attribute("maxAllowed") : 0;
        }
        public int id { get; set; }
        public string type { get; set; }
        public string roundToMinAmount { get; set; }
        public double maxAllowed { get; set; }
    }
}
