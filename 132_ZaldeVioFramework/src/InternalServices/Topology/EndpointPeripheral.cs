using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    /// <summary>
    /// A peripheral attached to an endpoint. A blank driver takes the driver of the hardware type
    /// peripheral with the same type and logical name when the endpoint is resolved.
    /// </summary>
    [Serializable]
    public class EndpointPeripheral
    {
        public static readonly XName EndpointPeripheralTag = "EndpointPeripheral";
        public static readonly XName TypeAttribute = "type";
        public static readonly XName DriverAttribute = "driver";
        public static readonly XName NodeNameAttribute = "nodeName";
        public static readonly XName LogicalNameAttribute = "logicalName";
        public static readonly XName ParameterTag = "Parameter";
        public static readonly XName NameAttribute = "name";
        public static readonly XName ValueAttribute = "value";

        public EndpointPeripheral()
        {
            Parameters = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        }

        public string Type { get; set; }
        public string Driver { get; set; }
        public string NodeName { get; set; }
        public string LogicalName { get; set; }
        public IDictionary<string, string> Parameters { get; set; }

        public static EndpointPeripheral FromXml(XElement element)
        {
            var peripheral = new EndpointPeripheral
            {
                Type = element.GetRequiredAttribute(TypeAttribute),
                Driver = element.GetAttribute(DriverAttribute),
                NodeName = element.GetAttribute(NodeNameAttribute),
                LogicalName = element.GetAttribute(LogicalNameAttribute),
            };
            foreach (XElement parTag in element.Elements(ParameterTag))
            {
                peripheral.Parameters[parTag.GetRequiredAttribute(NameAttribute)] = parTag.GetAttribute(ValueAttribute, string.Empty);
            }
            return peripheral;
        }

        public XElement ToXml()
        {
            return new XElement(EndpointPeripheralTag,
                                TypeAttribute.ToAttribute(Type),
                                DriverAttribute.ToAttribute(Driver),
                                NodeNameAttribute.ToAttribute(NodeName),
                                LogicalNameAttribute.ToAttribute(LogicalName),
                                (Parameters ?? new Dictionary<string, string>()).Select(p => new XElement(ParameterTag, NameAttribute.ToAttribute(p.Key), ValueAttribute.ToAttribute(p.Value))));
        }
    }
}
