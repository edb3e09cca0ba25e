/*
 * Extension that narrows a family-group chain to one group name. Passing NON_PRODUCT gives the
 * same test as FilterNonProducts.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    public static class FamilyGroupByGroupNameFilterExtension
    {
        public static IFamilyGroupMap WhereGroupNameEquals(this IFamilyGroupMap mapper, FamilyGroupName familyGroupName)
        {
            return new FamilyGroupByGroupNameFilter(mapper, familyGroupName);
        }
    }
}
