/*
 * Fluent step from a reduction source to a new ReductionMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class ReductionMapperExtension
    {
        public static IReductionMap Reduction(this IReductionSource mapper)
        {
            return new ReductionMapper(mapper);
        }
    }
}
