/*
 * Sums the integer tc attribute of every Promotion under Report/PromotionsReport/PromotionTypes,
 * with no type filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers.Reduce
{
    public class TotalPromotionsRedeemedReduce : Reducer<int>
    {
        public TotalPromotionsRedeemedReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override int Reduce(IEnumerable<XElement> elements)
        {
            // An empty path gives 0, and the checked int Sum throws OverflowException if the
            // promotion total passes int.MaxValue.
            return elements.Elements("Report")
                            .Elements("PromotionsReport")
                            .Elements("PromotionTypes")
                            .Elements("Promotion")
                            .Sum(c => c.GetAttribute("tc", 0));
        }
    }
}
