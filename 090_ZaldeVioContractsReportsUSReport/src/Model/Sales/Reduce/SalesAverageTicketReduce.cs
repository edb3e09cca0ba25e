/*
 * Totals the sales elements that belong to one hour segment into a SaleAverageTicketItem, summing
 * extTC counts and product net plus tax amounts and stamping the segment's time.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;

    public class SalesAverageTicketReduce : Reducer<SaleAverageTicketItem>
    {
        private HourSegmentItem segment;

        public SalesAverageTicketReduce(IMapper mapper, HourSegmentItem segment)
        {
            this.segment = segment;
            this.Reduce(mapper);
        }

        protected override SaleAverageTicketItem Reduce(IEnumerable<XElement> elements)
        {
            // The seed carries a zero TimeSpan, so a segment with no matching elements reports
            // 00:00 instead of its own time; the last two arguments are always 0 here.
            return elements.Where(c => this.segment.Ids.Contains(c.GetAttribute("id", 0))).Aggregate(
                new SaleAverageTicketItem(0, 0M, default(System.TimeSpan), 0, 0M),
                (accumulated, current) =>
                new SaleAverageTicketItem(
                    accumulated.TC + current.GetAttribute("extTC", 0),
                    accumulated.ProductSale + (current.GetAttribute("productNetAmount", 0M) + current.GetAttribute("productTaxAmount", 0M)),
                    this.segment.Time,
                    0,
                    0.00M));
        }
    }
}
