/*
 * Reads the lowercase start and end attributes of the given element as plain strings, and either
 * is null when missing.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class DayPartWednesday : IDayPartWednesday
    {
        public DayPartWednesday(XElement dayPartWednesdayXml)
        {
            start = (string)dayPartWednesdayXml.Attribute("start");
            end = (string)dayPartWednesdayXml.Attribute("end");
        }
        public string start { get; set; }
        public string end { get; set; }
    }
}
