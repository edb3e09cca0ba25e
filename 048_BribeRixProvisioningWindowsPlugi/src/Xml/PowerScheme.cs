/*
 * Holds the power scheme name from a scheme attribute, and builds a fixed plan file path under the
 * current working directory.
 */
using System.Xml.Serialization;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml
{
    public class PowerScheme
    {
        [XmlAttribute("scheme")]
        public string Scheme { get; set; }

        [XmlIgnore]
        public static string PowerPlanPath => CurrentWorkingDirectoryUtility.GetWorkingDirectory() + @"\Scripts\Windows\briberix.pow";
    }
}
