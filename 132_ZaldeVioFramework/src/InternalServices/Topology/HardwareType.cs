/*
 * Describes a named hardware type and the peripherals it carries. It is built from a HardwareType
 * element whose Peripheral children are parsed through Peripheral.FromXml, and ToXml writes it
 * back the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class HardwareType
    {
        public static readonly XName HardwareTypeTag = "HardwareType";
        public static readonly XName NameAttribute = "name";
        private readonly string _name;
        private readonly List<Peripheral> _peripherals = new List<Peripheral>();

        public HardwareType([NotNull] string name)
        {
            // Rejects null, empty or whitespace-only names. FromXml goes through this same check,
            // so every parsed hardware type has a usable name.
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Invalid HardwareType name: " + name);
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Exposes the live list, so callers can add or remove peripherals after construction.
        /// </summary>
        public ICollection<Peripheral> Peripherals
        {
            get { return _peripherals; }
        }

        public static HardwareType FromXml(XElement element)
        {
            var hardwareType = new HardwareType(element.GetRequiredAttribute(NameAttribute));
            hardwareType._peripherals.AddRange(element.Elements(Peripheral.PeripheralTag).Select(Peripheral.FromXml));

            return hardwareType;
        }

        public XElement ToXml()
        {
            return new XElement(HardwareTypeTag, NameAttribute.ToAttribute(_name), _peripherals.Select(p => p.ToXml()));
        }
    }
}
