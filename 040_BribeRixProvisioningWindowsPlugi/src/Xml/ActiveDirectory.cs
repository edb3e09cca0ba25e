/*
 * Holds the Active Directory part of the profile: domain name, OU path and the mode flag,
 * serialized as the XML elements "domain", "ou" and "useActiveDirectory". DeepClone copies the
 * three values into a new instance, so the result shares no mutable state with the source.
 */
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Xml
{
    public class ActiveDirectory : IDeepCloneable<ActiveDirectory>
    {
        #region Properties

        [XmlElement("domain")]
        public string DomainName { get; set; }

        [XmlElement("ou")]
        public string OuPath { get; set; }

        [XmlElement("useActiveDirectory")]
        public bool UseActiveDirectory { get; set; }

        #endregion

        #region IDeepCloneable Implementation

        /// <summary>
        /// Provides a deep clone of itself.
        /// </summary>
        /// <returns>A clone of itself.</returns>
        public ActiveDirectory DeepClone()
        {
            var clone = new ActiveDirectory();

            clone.DomainName = DomainName;
            clone.OuPath = OuPath;
            clone.UseActiveDirectory = UseActiveDirectory;

            return clone;
        }

        #endregion
    }
}
