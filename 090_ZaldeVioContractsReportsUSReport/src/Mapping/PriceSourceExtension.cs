/*
 * Fluent step from a price source to a new PriceMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class PriceSourceExtension
    {
        public static IPriceMap Price(this IPriceSource mapper)
        {
            return new PriceMapper(mapper);
        }
    }
}
