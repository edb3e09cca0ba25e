/*
 * Holds the wallpaper path, which is read from a path attribute.
 */
using System.Xml.Serialization;

namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml
{
    [XmlRoot("wallpaper")]
    public class Wallpaper
    {
        [XmlAttribute("path")]
        public string WallpaperPath { get; set; }
    }
}
