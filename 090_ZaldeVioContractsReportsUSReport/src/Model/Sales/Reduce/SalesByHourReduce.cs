/*
 * Totals the sales elements of one hour segment into a SaleByHourItem: extTC counts and
 * productNetAmount are summed, tax excluded, and each step stamps the segment's time.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;

    public class SalesByHourReduce : Reducer<SaleByHourItem>
    {
        private HourSegmentItem segment;

        public SalesByHourReduce(IMapper mapper, HourSegmentItem segment)
        {
            this.segment = segment;
            this.Reduce(mapper);
        }

        protected override SaleByHourItem Reduce(IEnumerable<XElement> elements)
        {
            // With no matching elements the seed is returned, whose time is zero rather than the
            // segment's.
            return elements.Where(c => this.segment.Ids.Contains(c.GetAttribute("id", 0))).Aggregate(
                new SaleByHourItem(default(System.TimeSpan), 0, 0M, 0M),
                (accumulated, current) => new SaleByHourItem(this.segment.Time, accumulated.TC + current.GetAttribute("extTC", 0), accumulated.ProductSale + current.GetAttribute("productNetAmount", 0M), 0.00M));
        }
    }
}
