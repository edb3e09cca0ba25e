/*
 * Filter that keeps family groups other than NON_PRODUCT and GIFT_COUPON. It drops both the groups
 * NonProductsFilter keeps and those ExcludeGiftCouponFamilyGroupFilter drops.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Framework;

    public sealed class ProductsFilter : Filter, IFamilyGroupMap
    {
        /// <summary>
        /// Holds the enum member names, which are upper case, so the attribute is upper-cased
        /// before the comparison.
        /// </summary>
        private readonly string[] _groupName = { FamilyGroupName.NON_PRODUCT.ToString(), FamilyGroupName.GIFT_COUPON.ToString() };

        public ProductsFilter(IFamilyGroupMap mapper)
            : base(mapper)
        {
        }

        public override IEnumerable<XElement> GetElements()
        {
            // ToUpper uses the current culture, whereas the other group-name filters compare under
            // the invariant culture.
            return _mapper.GetElements()
                        .Where(c => !_groupName.Contains(c.GetAttribute("groupName", string.Empty).ToUpper()));
        }
    }
}
