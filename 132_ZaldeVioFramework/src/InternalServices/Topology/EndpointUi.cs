/*
 * Holds a set of named string parameters that are read from and written back to a UI element, each
 * stored as a Parameter child with name and value attributes. FromXml fills the private dictionary
 * directly, and ToXml rebuilds the same element shape from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class EndpointUi
    {
        public static readonly XName EndpointUiTag = "UI";
        public static readonly XName NameAttribute = "name";
        public static readonly XName ParameterTag = "Parameter";
        public static readonly XName ValueAttribute = "value";
        /// <summary>
        /// Keys compare case-insensitively, so "Width" and "width" are one entry.
        /// </summary>
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        public IDictionary<string, string> Parameters
        {
            get { return _parameters; }
        }

        public static EndpointUi FromXml(XElement element)
        {
            var result = new EndpointUi();

            var pars = result._parameters;
            foreach (XElement parTag in element.Elements(ParameterTag))
            {
                string name = parTag.GetRequiredAttribute(NameAttribute);
                string value = parTag.GetAttribute(ValueAttribute, string.Empty);
                // A repeated name overwrites the earlier value, and a missing value attribute
                // gives the empty string.
                pars[name] = value;
            }

            return result;
        }

        public XElement ToXml()
        {
            return new XElement(EndpointUiTag, _parameters.Select(p => new XElement(ParameterTag, NameAttribute.ToAttribute(p.Key), ValueAttribute.ToAttribute(p.Value))));
        }
    }
}
