/*
 * Registers, as an MEF export of ITopologyElement, a topology element whose base is given the name
 * "Areas".
 */
using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices.Topology;

namespace ZaldeVio.Framework.Microkernel.Topology.Elements
{
    [Export(typeof (ITopologyElement))]
    public class AreasElement : TopologyElementBase
    {
        public AreasElement() : base("Areas")
        {
        }
    }
}
