/*
 * Extension that turns an INodeSource into a TLDNodeMapper, which yields the Node children.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount
{
    public static class TldSourceExtension
    {
        public static INodeMap Nodes(this INodeSource mapper)
        {
            return new TLDNodeMapper(mapper);
        }
    }
}
