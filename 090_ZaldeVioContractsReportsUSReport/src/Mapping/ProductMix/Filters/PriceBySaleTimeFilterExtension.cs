/*
 * Extension that narrows a price chain to one sale hour. The product-level method with the same
 * name is in ProductBySaleTimeFilterExtension.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System;

    public static class PriceBySaleTimeFilterExtension
    {
        public static IPriceMap FilterBySaleTime(this IPriceMap mapper, TimeSpan saleTime)
        {
            return new PriceBySaleTimeFilter(mapper, saleTime);
        }
    }
}
