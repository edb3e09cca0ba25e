/*
 * Filter that keeps only family groups whose groupName equals NON_PRODUCT, compared
 * case-insensitively under the invariant culture. It is the fixed-name form of
 * FamilyGroupByGroupNameFilter.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public sealed class NonProductsFilter : Filter, IFamilyGroupMap
    {
        public NonProductsFilter(IFamilyGroupMap mapper)
            : base(mapper)
        {
        }

        public override IEnumerable<XElement> GetElements()
        {
            // ProductsFilter drops exactly the groups this filter keeps for NON_PRODUCT, but it
            // upper-cases with the current culture instead.
            return _mapper.GetElements().Where(c => c.GetAttribute("groupName", string.Empty).Equals(FamilyGroupName.NON_PRODUCT.ToString(), System.StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
