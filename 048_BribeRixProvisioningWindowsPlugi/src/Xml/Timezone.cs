/*
 * Takes the time zone name from the element's text and the daylight saving switch from an
 * attribute.
 */
using System.Xml.Serialization;

namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml
{
    public class Timezone
    {
        #region Properties

        [XmlText]
        public string Name { get; set; }

        [XmlAttribute("disableDaylightSavings")]
        public bool DisableDaylightSavings { get; set; }

        #endregion
    }
}
