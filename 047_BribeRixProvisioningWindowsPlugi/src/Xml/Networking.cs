/*
 * XML-serializable plugin settings: a "network" root holding repeated "nic" elements, with a deep
 * copy that also carries the inherited Path, Critical and Position values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Plugins.Networking.Xml
{
    [XmlRoot("network")]
    public class Networking : ActivePlugin, IDeepCloneable<Networking>
    {
        private List<Nic> _nics;

        [XmlElement("nic")]
        public List<Nic> Nics
        {
            get { return _nics; }
            set { _nics = value; }
        }

        public Networking()
        {
            // A new instance starts with an empty list, not null.
            Nics = new List<Nic>();
        }

        public Networking DeepClone()
        {
            // Each Nic is copied by its own DeepClone into a new list; a null Nics throws here.
            var clone = new Networking()
            {
                Nics = Nics.Select(nic => nic.DeepClone()).ToList(),
                Path = this.Path,
                Critical = this.Critical,
                Position = this.Position
            };

            return clone;
        }
    }
}
