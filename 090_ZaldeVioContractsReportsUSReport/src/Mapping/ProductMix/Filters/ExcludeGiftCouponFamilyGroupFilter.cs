/*
 * Filter that passes on every family group from the wrapped mapper except those whose groupName
 * equals GIFT_COUPON, compared case-insensitively under the invariant culture.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public sealed class ExcludeGiftCouponFamilyGroupFilter : Filter, IFamilyGroupMap
    {
        public ExcludeGiftCouponFamilyGroupFilter(IFamilyGroupMap mapper)
            : base(mapper)
        {
        }

        public override IEnumerable<XElement> GetElements()
        {
            // The != true form is plain negation. If GetAttribute falls back to string.Empty, that
            // value never equals GIFT_COUPON, so such groups are kept.
            return _mapper.GetElements().Where(c => c.GetAttribute("groupName", string.Empty).Equals(FamilyGroupName.GIFT_COUPON.ToString(), System.StringComparison.InvariantCultureIgnoreCase) != true);
        }
    }
}
