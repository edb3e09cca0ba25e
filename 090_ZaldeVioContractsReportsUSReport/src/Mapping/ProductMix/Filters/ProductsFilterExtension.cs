/*
 * Extension that reduces a family-group chain to groups other than NON_PRODUCT and GIFT_COUPON.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    public static class ProductsFilterExtension
    {
        public static IFamilyGroupMap FilterProducts(this IFamilyGroupMap mapper)
        {
            return new ProductsFilter(mapper);
        }
    }
}
