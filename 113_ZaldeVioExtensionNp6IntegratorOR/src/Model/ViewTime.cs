/*
 * Timing attributes of the ViewTimes element; ProductionOrder only reads OrderTime.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Model
{
    public class ViewTime
    {
        [XmlAttribute("orderTime")]
        public string OrderTime { get; set; }

        [XmlAttribute("oatTime")]
        public string OatTime { get; set; }

        [XmlAttribute("totalTime")]
        public string TotalTime { get; set; }
    }
}
