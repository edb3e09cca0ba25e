/*
 * Extension that restricts a product chain to the listed gift-certificate codes. WhereIdNotIn is
 * its inverse but reads the id differently.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using Framework;

    public static class ProductByIdFilterExtension
    {
        public static IProductMap WhereIdIn(this IProductMap mapper, params GiftCertificateProductCodes[] idRange)
        {
            return new ProductByIdFilter(mapper, idRange);
        }
    }
}
