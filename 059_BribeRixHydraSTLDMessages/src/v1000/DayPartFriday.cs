/*
 * Copies the lowercase start and end attributes of one day-part element as unparsed strings;
 * either is null when its attribute is missing.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class DayPartFriday : IDayPartFriday
    {
        public DayPartFriday(XElement dayPartFridayXml)
        {
            start = (string)dayPartFridayXml.Attribute("start");
            end = (string)dayPartFridayXml.Attribute("end");
        }
        public string start { get; set; }
        public string end { get; set; }
    }
}
