/*
 * Defines the root profile "activeDirectoryWorkgroup", which combines the AD and workgroup
 * sections with the Path, Position and Critical values inherited from the plugin base type. The
 * constructor creates both sections, so a new profile starts with them present. DeepClone copies
 * the base values and deep-clones each section.
 */
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Xml
{
    [XmlRoot("activeDirectoryWorkgroup")]
    public class ActiveDirectoryWorkgroup : ActivePlugin, IDeepCloneable<ActiveDirectoryWorkgroup>
    {
        #region Properties

        [XmlElement("ad")]
        public ActiveDirectory ActiveDirectory { get; set; }

        [XmlElement("workgroup")]
        public Workgroup Workgroup { get; set; }

        #endregion

        #region IDeepCloneable Implementation

        /// <summary>
        /// Provides a deep clone of itself.
        /// </summary>
        /// <returns>A clone of itself.</returns>
        public ActiveDirectoryWorkgroup DeepClone()
        {
            var clone = new ActiveDirectoryWorkgroup();

            clone.Path = Path;
            clone.Position = Position;
            // Both section clones depend on the sections being non-null, which the constructor
            // provides.
            clone.ActiveDirectory = ActiveDirectory.DeepClone();
            clone.Workgroup = Workgroup.DeepClone();
            clone.Critical = Critical;

            return clone;
        }

        #endregion

        #region Constructors

        public ActiveDirectoryWorkgroup()
        {
            ActiveDirectory = new ActiveDirectory();
            Workgroup = new Workgroup();
        }

        #endregion
    }
}
