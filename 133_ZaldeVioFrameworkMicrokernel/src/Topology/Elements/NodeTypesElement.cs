using System.ComponentModel.Composition;

namespace ZaldeVio.Framework.Microkernel.Topology.Elements
{
    /// <summary>
    /// Wraps and provides a services API to the node types topology element. 
    /// So it is possible to access the node types topology element using a 
    /// a services API instead of directly dealing with the underlying XML.
    /// This type is intend to be the foundation to the services API. 
    /// It supports services topology data querying as well as changing the topology element.
    /// It can also provides data changed notification using events.
    /// </summary>
    [Export(typeof(ITopologyElement))]
    public class NodeTypesElement : TopologyElementBase
    {
        /// <summary>
        /// Creates a new node types element.
        /// </summary>
        public NodeTypesElement() : base("NodeTypes") {}
    }
}
