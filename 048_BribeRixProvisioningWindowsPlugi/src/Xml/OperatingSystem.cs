/*
 * Maps an <operatingSystem> XML element onto one object holding screen saver, power, registry,
 * screen, time zone, activation and wallpaper settings plus an enableVNC attribute.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml
{
    [XmlRoot("operatingSystem")]
    public class OperatingSystem : ActivePlugin
    {
        #region Displays

        [XmlElement("screenSaver")]
        public ScreenSaver ScreenSaver { get; set; }

        [XmlElement("powerScheme")]
        public PowerScheme PowerScheme { get; set; }

        [XmlElement("registry")]
        public Registry Registry { get; set; }

        /// <summary>
        /// Each &lt;screen&gt; element sits directly under the root element, with no wrapper around
        /// them, and adds one entry to this list.
        /// </summary>
        [XmlElement("screen")]
        public List<Screen> Screens { get; set; }

        [XmlElement("timeZone")]
        public Timezone TimeZone { get; set; }

        [XmlElement("activation")]
        public Activation Activation { get; set; }

        [XmlElement("wallpaper")]
        public Wallpaper Wallpaper { get; set; }

        [XmlAttribute("enableVNC")]
        public bool EnableVNC { get; set; }

        /// <summary>
        /// Creating every child here means a document that leaves out an element still gives an
        /// empty object or empty list instead of null.
        /// </summary>
        public OperatingSystem()
        {
            PowerScheme = new PowerScheme();
            ScreenSaver = new ScreenSaver();
            Registry = new Registry();
            Screens = new List<Screen>();
            TimeZone = new Timezone();
            Activation = new Activation();
            Wallpaper = new Wallpaper();
        }

        #endregion
    }
}
