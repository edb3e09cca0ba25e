/*
 * Totals the drive-thru elements belonging to one hour segment, summing tc counts and product net
 * plus tax amounts into an Item.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;

    public class DriveThruAverageTicketReduce : Reducer<Item>
    {
        private HourSegmentItem segment;

        public DriveThruAverageTicketReduce(IMapper mapper, HourSegmentItem segment)
        {
            this.segment = segment;
            // The segment is stored first because the Reduce override filters on its Ids.
            this.Reduce(mapper);
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            // Elements whose id is not in the segment are skipped; if none match, the result is
            // Item(0, 0.00M).
            return elements.Where(c => this.segment.Ids.Contains(c.GetAttribute("id", 0)))
                .Aggregate(
                    new Item(0, 0.00M),
                    (accumulated, current) =>
                    new Item(
                        accumulated.Quantity + current.GetAttribute("tc", 0),
                        accumulated.Amount + (current.GetAttribute("productNetAmount", 0.00M)
                        + current.GetAttribute("productTaxAmount", 0.00M))));
        }
    }
}
