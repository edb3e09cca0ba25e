/*
 * Holds the workgroup name, serialized as the "name" attribute. DeepClone returns a new instance
 * that has the same name.
 */
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Xml
{
    public class Workgroup : IDeepCloneable<Workgroup>
    {
        #region Properties

        [XmlAttribute("name")]
        public string Name { get; set; }

        #endregion

        #region IDeepCloneable Implementation

        /// <summary>
        /// Provides a deep clone of itself.
        /// </summary>
        /// <returns>A clone of itself.</returns>
        public Workgroup DeepClone()
        {
            var clone = new Workgroup();

            clone.Name = Name;

            return clone;
        }

        #endregion
    }
}
