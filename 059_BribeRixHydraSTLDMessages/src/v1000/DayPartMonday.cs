/*
 * Copies the start and end attributes of the given element as raw strings, leaving either null
 * when its attribute is not present.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class DayPartMonday : IDayPartMonday
    {
        public DayPartMonday(XElement dayPartMondayXml)
        {
            start = (string)dayPartMondayXml.Attribute("start");
            end = (string)dayPartMondayXml.Attribute("end");
        }
        public string start { get; set; }
        public string end { get; set; }
    }
}
