/*
 * Reads the screen saver settings from three attributes, with the on/off flag as the element text,
 * so <screenSaver time="600">true</screenSaver> gives a timeout of 600 and Enabled true.
 */
using System.Xml.Serialization;

namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml
{
    public class ScreenSaver
    {
        [XmlAttribute("path")]
        public string ScreenSaverPath { get; set; }

        [XmlAttribute("passwordOnResume")]
        public bool PasswordOnResume { get; set; }

        [XmlAttribute("time")]
        public int ScreenSaverTimeout { get; set; }

        [XmlText]
        public bool Enabled { get; set; }
    }
}
