/*
 * Keeps the start and end attributes of one element as raw text, with null for whichever attribute
 * is absent.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class DayPartTuesday : IDayPartTuesday
    {
        public DayPartTuesday(XElement dayPartTuesdayXml)
        {
            start = (string)dayPartTuesdayXml.Attribute("start");
            end = (string)dayPartTuesdayXml.Attribute("end");
        }
        public string start { get; set; }
        public string end { get; set; }
    }
}
