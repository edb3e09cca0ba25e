/*
 * Reads the start and end attributes of the given element as plain strings, each null when the
 * attribute is missing.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class DayPartSunday : IDayPartSunday
    {
        public DayPartSunday(XElement dayPartSundayXml)
        {
            start = (string)dayPartSundayXml.Attribute("start");
            end = (string)dayPartSundayXml.Attribute("end");
        }
        public string start { get; set; }
        public string end { get; set; }
    }
}
