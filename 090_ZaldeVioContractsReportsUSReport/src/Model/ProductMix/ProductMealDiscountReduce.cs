/*
 * Sums, over all mapped elements, the net-before-discount amounts for eat-in, take-out and other
 * minus the net amounts for the same three, so 10 + 5 + 0 before and 8 + 4 + 0 after gives 3.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;

    public class ProductMealDiscountReduce : Reducer<decimal>
    {
        public ProductMealDiscountReduce(IMapper mapper)
            : base(mapper)
        {
        }

        protected override decimal Reduce(IEnumerable<XElement> elements)
        {
            return elements.Sum(
                c =>
                c.GetAttribute("netBeforeDiscountEatIn", default(decimal))
                + c.GetAttribute("netBeforeDiscountTakeOut", default(decimal))
                + c.GetAttribute("netBeforeDiscountOther", default(decimal))
                - c.GetAttribute("netAmtEatIn", default(decimal))
                - c.GetAttribute("netAmtTakeOut", default(decimal))
                - c.GetAttribute("netAmtOther", default(decimal)));
        }
    }
}
