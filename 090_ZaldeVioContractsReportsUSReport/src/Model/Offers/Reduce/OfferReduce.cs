/*
 * Sums the integer tc attribute of each Offer element found under Report/OffersReport/OfferTypes,
 * keeping only offers whose type attribute equals the Name of one of the discount types given to
 * the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers.Reduce
{
    public class OfferReduce : Reducer<int>
    {
        private IEnumerable<DiscountType> _offerType;

        public OfferReduce(IMapper mapper, IEnumerable<DiscountType> offerType)
        {
            // Assigned before Reduce(mapper) is called, so the type filter is in place before any
            // reduction can read it.
            _offerType = offerType;
            Reduce(mapper);
        }

        protected override int Reduce(IEnumerable<XElement> elements)
        {
            return elements
                .Elements("Report")
                .Elements("OffersReport")
                .Elements("OfferTypes")
                .Elements("Offer")
                .Where(offer => _offerType
                        .Any(o => o.Name.Equals(offer.GetAttribute("type"))))
                .Sum(c => c.GetAttribute("tc", 0));
        }
    }
}
