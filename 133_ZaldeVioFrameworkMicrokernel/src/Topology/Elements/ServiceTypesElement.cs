using System.ComponentModel.Composition;

namespace ZaldeVio.Framework.Microkernel.Topology.Elements
{
    /// <summary>
    /// Wraps and provides a services API to the service types topology element. 
    /// So it is possible to access the service types topology element using a 
    /// a services API instead of directly dealing with the underlying XML.
    /// This type is intend to be the foundation to the services API. 
    /// It supports services topology data querying as well as changing the topology element.
    /// It can also provides data changed notification using events.
    /// </summary>
    [Export(typeof(ITopologyElement))]
    public class ServiceTypesElement : TopologyElementBase
    {
        /// <summary>
        /// Create a new service types element.
        /// </summary>
        public ServiceTypesElement() : base("ServiceTypes") {}
    }
}
