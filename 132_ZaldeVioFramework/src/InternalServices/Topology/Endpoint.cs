/*
 * Maps one station element to an Endpoint and back. FromXml reads the id, hardware type and
 * description attributes, then the Parameter children into a case-insensitive dictionary, then UI
 * and peripheral children through those types' own FromXml. ToXml writes the same parts in the
 * same order. ReadParameters and WriteParameters are internal static helpers that work on any
 * dictionary, not just this class's field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    /// <summary>
    /// One station of the Endpoints element: its id, hardware type, parameters, UIs and
    /// peripherals.
    /// </summary>
    [Serializable]
    public class Endpoint
    {
        public static readonly XName EndpointTag = "Endpoint";
        public static readonly XName IdAttribute = "id";
        public static readonly XName HardwareTypeAttribute = "hardwareType";
        public static readonly XName DescriptionAttribute = "description";
        public static readonly XName ParameterTag = "Parameter";
        public static readonly XName NameAttribute = "name";
        public static readonly XName ValueAttribute = "value";

        /// <summary>
        /// Keys compare case-insensitively, so "Port" and "port" are one parameter; when reading,
        /// the later of the two replaces the earlier value.
        /// </summary>
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        private readonly List<EndpointUi> _uis = new List<EndpointUi>();
        private readonly List<EndpointPeripheral> _peripherals = new List<EndpointPeripheral>();

        public string Id { get; set; }
        public string HardwareType { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Returns the backing dictionary itself, so callers edit this endpoint's parameters in
        /// place.
        /// </summary>
        public IDictionary<string, string> Parameters
        {
            get { return _parameters; }
        }

        public IList<EndpointUi> UIs
        {
            get { return _uis; }
        }

        public IList<EndpointPeripheral> Peripherals
        {
            get { return _peripherals; }
        }

        public static Endpoint FromXml(XElement element)
        {
            var endpoint = new Endpoint
            {
                Id = element.GetRequiredAttribute(IdAttribute),
                HardwareType = element.GetAttribute(HardwareTypeAttribute),
                Description = element.GetAttribute(DescriptionAttribute),
            };
            // Parameters are read before UIs and peripherals, and only from direct children of
            // this element, not nested ones.
            ReadParameters(element, endpoint._parameters);
            // UIs keep their document order because AddRange consumes the Select sequence in
            // order.
            endpoint._uis.AddRange(element.Elements(EndpointUi.EndpointUiTag).Select(EndpointUi.FromXml));
            endpoint._peripherals.AddRange(element.Elements(EndpointPeripheral.EndpointPeripheralTag).Select(EndpointPeripheral.FromXml));
            return endpoint;
        }

        public XElement ToXml()
        {
            // Child content is written parameters first, then UIs, then peripherals, matching the
            // order FromXml reads them.
            return new XElement(EndpointTag,
                                IdAttribute.ToAttribute(Id),
                                HardwareTypeAttribute.ToAttribute(HardwareType),
                                DescriptionAttribute.ToAttribute(Description),
                                WriteParameters(_parameters),
                                _uis.Select(u => u.ToXml()),
                                _peripherals.Select(p => p.ToXml()));
        }

        /// <summary>
        /// A repeated name keeps the last value; a missing value attribute gives an empty string.
        /// </summary>
        internal static void ReadParameters(XElement element, IDictionary<string, string> parameters)
        {
            foreach (XElement parTag in element.Elements(ParameterTag))
            {
                parameters[parTag.GetRequiredAttribute(NameAttribute)] = parTag.GetAttribute(ValueAttribute, string.Empty);
            }
        }

        internal static IEnumerable<XElement> WriteParameters(IDictionary<string, string> parameters)
        {
            // The Select is deferred, so the dictionary's contents are read only when the XElement
            // constructor enumerates the sequence.
            return parameters.Select(p => new XElement(ParameterTag, NameAttribute.ToAttribute(p.Key), ValueAttribute.ToAttribute(p.Value)));
        }
    }
}
