/*
 * Sums the integer tc attribute of each Promotion element found under
 * Report/PromotionsReport/PromotionTypes, keeping only promotions whose type attribute equals the
 * Name of one of the discount types passed in.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers.Reduce
{
    public class PromotionReduce : Reducer<int>
    {
        private IEnumerable<DiscountType> _promotionTypes;

        public PromotionReduce(IMapper mapper, IEnumerable<DiscountType> promotionTypes)
        {
            // Set before Reduce(mapper) is called, so the promotion filter exists before any
            // reduction can use it.
            _promotionTypes = promotionTypes;
            Reduce(mapper);
        }

        protected override int Reduce(IEnumerable<XElement> elements)
        {
            return elements
                .Elements("Report")
                .Elements("PromotionsReport")
                .Elements("PromotionTypes")
                .Elements("Promotion")
                .Where(promotion => _promotionTypes
                        .Any(p => p.Name.Equals(promotion.GetAttribute("type"))))
                .Sum(c => c.GetAttribute("tc", 0));
        }
    }
}
