/*
 * Extension that wraps a sales chain in SalesWithoutCrewOrSaleFilter, which drops sales containing
 * MANAGER or CREW product operations.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    public static class OperationTypeWithoutCrewOrSaleExtension
    {
        public static ISalesMap FilterWithoutCrewOrSale(this ISalesMap mapper)
        {
            return new SalesWithoutCrewOrSaleFilter(mapper);
        }
    }
}
