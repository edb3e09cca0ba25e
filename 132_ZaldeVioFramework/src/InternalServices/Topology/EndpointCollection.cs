using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    /// <summary>
    /// The Endpoints element: parameters shared by every endpoint (an endpoint's own parameter of
    /// the same name wins when it is resolved) and the endpoints themselves.
    /// </summary>
    [Serializable]
    public class EndpointCollection
    {
        public static readonly XName EndpointCollectionTag = "Endpoints";

        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        private readonly List<Endpoint> _endpoints = new List<Endpoint>();

        public IDictionary<string, string> Parameters
        {
            get { return _parameters; }
        }

        public IList<Endpoint> Endpoints
        {
            get { return _endpoints; }
        }

        public static EndpointCollection FromXml(XElement element)
        {
            var collection = new EndpointCollection();
            Endpoint.ReadParameters(element, collection._parameters);
            collection._endpoints.AddRange(element.Elements(Endpoint.EndpointTag).Select(Endpoint.FromXml));
            return collection;
        }

        public XElement ToXml()
        {
            return new XElement(EndpointCollectionTag, Endpoint.WriteParameters(_parameters), _endpoints.Select(e => e.ToXml()));
        }
    }
}
