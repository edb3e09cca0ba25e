/*
 * Sums the integer tc attribute of every Offer under Report/OffersReport/OfferTypes, with no type
 * filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers.Reduce
{
    public class TotalOffersRedeemedReduce : Reducer<int>
    {
        public TotalOffersRedeemedReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override int Reduce(IEnumerable<XElement> elements)
        {
            // With no matching elements the LINQ sum is 0, and int Sum runs checked, so a total
            // past int.MaxValue throws OverflowException.
            return elements.Elements("Report")
                            .Elements("OffersReport")
                            .Elements("OfferTypes")
                            .Elements("Offer")
                            .Sum(c => c.GetAttribute("tc", 0));
        }
    }
}
