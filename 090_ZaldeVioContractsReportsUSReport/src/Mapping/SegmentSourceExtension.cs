/*
 * Fluent step from a segment source to a new SegmentMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class SegmentSourceExtension
    {
        public static ISegmentMap Segment(this ISegmentSource mapper)
        {
            return new SegmentMapper(mapper);
        }
    }
}
