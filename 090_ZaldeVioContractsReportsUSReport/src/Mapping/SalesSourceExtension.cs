/*
 * Fluent step from a sales source to a new SalesMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class SalesSourceExtension
    {
        public static ISalesMap Sales(this ISalesSource mapper)
        {
            return new SalesMapper(mapper);
        }
    }
}
