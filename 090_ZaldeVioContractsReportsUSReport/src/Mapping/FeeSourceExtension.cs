/*
 * Fluent step from a fee source to a new FeeMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class FeeSourceExtension
    {
        public static IFeeMap Fee(this IFeeSource mapper)
        {
            return new FeeMapper(mapper);
        }
    }
}
