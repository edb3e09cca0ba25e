/*
 * Wraps a single already-selected element as an IFamilyGroupMap, so family-group filters can run
 * on that one node.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    using System.Xml.Linq;

    public class FamilyGroupNodeMapper : NodeMapper, IFamilyGroupMap
    {
        public FamilyGroupNodeMapper(XElement context)
            : base(context)
        {
        }
    }
}
