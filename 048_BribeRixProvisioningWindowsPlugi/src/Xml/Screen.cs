/*
 * Describes one screen, with its name as an attribute and its resolution, offset, primary and
 * extend flags, orientation, color depth and frequency as child elements.
 */
using System.Xml.Serialization;

namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml
{
    public class Screen
    {
        #region Properties

        [XmlAttribute("screenName")]
        public string ScreenName { get; set; }

        /// <summary>
        /// Any number or flag element that the XML leaves out keeps its default of 0 or false; for
        /// example, &lt;screen
        /// screenName="A"&gt;&lt;horizontalResolution&gt;1920&lt;/horizontalResolution&gt;&lt;/screen&gt;
        /// sets only the name and 1920.
        /// </summary>
        [XmlElement("horizontalResolution")]
        public int HorizontalResolution { get; set; }

        [XmlElement("verticalResolution")]
        public int VerticalResolution { get; set; }

        [XmlElement("offsetX")]
        public int OffsetX { get; set; }

        [XmlElement("offsetY")]
        public int OffsetY { get; set; }

        [XmlElement("isPrimary")]
        public bool IsPrimary { get; set; }

        [XmlElement("makePrimary")]
        public bool MakePrimary { get; set; }

        [XmlElement("extendDisplay")]
        public bool ExtendDisplay { get; set; }

        [XmlElement("orientation")]
        public int Orientation { get; set; }

        [XmlElement("colorDepth")]
        public int ColorDepth { get; set; }

        [XmlElement("frequency")]
        public int Frequency { get; set; }

        #endregion
    }
}
