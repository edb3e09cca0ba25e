/*
 * Extension entry point that wraps an ITLDRootMapperSource in a TLDMapper, which selects the Node
 * children of the elements that source produces.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount
{
    public static class NodeSourceExtension
    {
        public static ITLDRootMapperSource NodeMapper(this ITLDRootMapperSource mapper)
        {
            return new TLDMapper(mapper);
        }
    }
}
