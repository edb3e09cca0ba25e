/*
 * Extension that adds the gift-coupon exclusion to a family-group chain. It returns an
 * IFamilyGroupMap, so it can be combined with the other family-group filters.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    public static class ExcludeGiftCouponFamilyGroupFilterExtension
    {
        public static IFamilyGroupMap ExcludeGiftCoupon(this IFamilyGroupMap mapper)
        {
            return new ExcludeGiftCouponFamilyGroupFilter(mapper);
        }
    }
}
