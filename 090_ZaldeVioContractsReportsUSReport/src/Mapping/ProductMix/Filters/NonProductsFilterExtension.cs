/*
 * Extension that narrows a family-group chain to the NON_PRODUCT group through NonProductsFilter.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    public static class NonProductsFilterExtension
    {
        public static IFamilyGroupMap FilterNonProducts(this IFamilyGroupMap mapper)
        {
            return new NonProductsFilter(mapper);
        }
    }
}
