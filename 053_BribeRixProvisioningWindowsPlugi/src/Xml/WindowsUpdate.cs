/*
 * Holds the plugin's XML-serializable profile, extending ActivePlugin with a windowsUpdate root
 * element and one element per setting. The view model edits an instance in place, and the scripter
 * reads it to build the PowerShell commands.
 */
using System;
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.Xml
{
    [XmlRoot("windowsUpdate")]
    public class WindowsUpdate : ActivePlugin
    {
        [XmlElement("enableAutoUpdate")]
        public Boolean EnableAutoUpdate { get; set; }
        [XmlElement("windowsHTTPProxy")]
        public String WindowsHttpProxy { get; set; }
        [XmlElement("installAllUpdates")]
        public Boolean InstallAllUpdates { get; set; }
        [XmlElement("installRecommendedUpdates")]
        public Boolean InstallRecommendedUpdates { get; set; }
        [XmlElement("installSoftwareUpdates")]
        public Boolean InstallSoftwareUpdates { get; set; }
        [XmlElement("installDriverUpdates")]
        public Boolean InstallDriverUpdates { get; set; }
        public WindowsUpdate()
            : base()
        {
            // The proxy starts as an empty string rather than null. This lets the scripter skip
            // the proxy command and lets the view model's space check run on new profiles.
            WindowsHttpProxy = String.Empty;
        }
    }
}
