/*
 * Filter that keeps only the family groups whose groupName attribute matches a chosen
 * FamilyGroupName. The enum member name is compared case-insensitively under the invariant
 * culture.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public class FamilyGroupByGroupNameFilter : Filter, IFamilyGroupMap
    {
        private readonly FamilyGroupName _familyGroupName;

        public FamilyGroupByGroupNameFilter(IFamilyGroupMap mapper, FamilyGroupName familyGroupName)
            : base(mapper)
        {
            _familyGroupName = familyGroupName;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // For example, with NON_PRODUCT chosen, groupName values non_product and NON_PRODUCT
            // both pass, while an empty value does not.
            return _mapper.GetElements()
                .Where(c => c.GetAttribute("groupName", string.Empty).Equals(_familyGroupName.ToString(), System.StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
