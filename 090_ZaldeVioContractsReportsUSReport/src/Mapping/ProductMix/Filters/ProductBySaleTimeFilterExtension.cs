/*
 * Extension that narrows a product chain to products that have a price in the given sale hour.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System;

    public static class ProductBySaleTimeFilterExtension
    {
        public static IProductMap FilterBySaleTime(this IProductMap mapper, TimeSpan saleTime)
        {
            return new ProductBySaleTimeFilter(mapper, saleTime);
        }
    }
}
