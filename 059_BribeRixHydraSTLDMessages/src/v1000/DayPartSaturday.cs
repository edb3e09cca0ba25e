/*
 * Stores the lowercase start and end attributes of one element as text without parsing; a missing
 * attribute gives null.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class DayPartSaturday : IDayPartSaturday
    {
        public DayPartSaturday(XElement dayPartSaturdayXml)
        {
            start = (string)dayPartSaturdayXml.Attribute("start");
            end = (string)dayPartSaturdayXml.Attribute("end");
        }
        public string start { get; set; }
        public string end { get; set; }
    }
}
