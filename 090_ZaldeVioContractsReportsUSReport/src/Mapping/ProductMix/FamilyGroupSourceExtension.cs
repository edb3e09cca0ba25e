/*
 * Extension that starts family-group mapping from an IFamilyGroupSource by creating a
 * FamilyGroupMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    public static class FamilyGroupSourceExtension
    {
        public static IFamilyGroupMap FamilyGroup(this IFamilyGroupSource mapper)
        {
            return new FamilyGroupMapper(mapper);
        }
    }
}
