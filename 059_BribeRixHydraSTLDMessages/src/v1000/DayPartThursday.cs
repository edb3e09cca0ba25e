/*
 * Copies the lowercase start and end attributes as unparsed strings; either one is null when the
 * element lacks it.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class DayPartThursday : IDayPartThursday
    {
        public DayPartThursday(XElement dayPartThursdayXml)
        {
            start = (string)dayPartThursdayXml.Attribute("start");
            end = (string)dayPartThursdayXml.Attribute("end");
        }
        public string start { get; set; }
        public string end { get; set; }
    }
}
