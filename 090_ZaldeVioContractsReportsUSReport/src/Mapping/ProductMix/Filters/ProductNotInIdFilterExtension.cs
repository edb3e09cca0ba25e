/*
 * Extension that excludes the listed gift-certificate codes from a product chain through
 * ProductNotInIdFilter.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using Framework;

    public static class ProductNotInIdFilterExtension
    {
        public static IProductMap WhereIdNotIn(this IProductMap mapper, params GiftCertificateProductCodes[] ids)
        {
            return new ProductNotInIdFilter(mapper, ids);
        }
    }
}
