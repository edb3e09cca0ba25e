/*
 * Selects Node children the same way TLDMapper does, but starts from an INodeSource through the
 * Nodes extension and returns the result as an INodeMap.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class TLDNodeMapper : ElementMapper, INodeMap
    {
        public TLDNodeMapper(INodeSource context)
            : base(context)
        {
        }

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("Node");
        }
    }
}
