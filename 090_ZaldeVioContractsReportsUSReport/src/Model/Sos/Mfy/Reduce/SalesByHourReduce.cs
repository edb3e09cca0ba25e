/*
 * Sums a make-line segment's XML records. It adds up tc and itemsCount, untilServe divided by
 * 1000, and the over-50 and under-25 counts from each record's ProductionTime child element.
 * Missing attributes count as 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Mfy.Reduce
{
	public class SalesByHourReduce : Reducer<SaleByHourItem>
	{
		private readonly HourSegmentItem segment;

		public SalesByHourReduce(IMapper mapper, HourSegmentItem segment)
		{
			this.segment = segment;
			// The reduction runs during construction, so the segment must be stored first.
			Reduce(mapper);
		}

		protected override SaleByHourItem Reduce(IEnumerable<XElement> elements)
		{
			// Every step stamps the row with the segment's time.
			return elements.Aggregate(new SaleByHourItem(), (accumulated, current) =>
				new SaleByHourItem(
					accumulated.TC + current.GetAttribute<int>("tc", 0),
					accumulated.ItemsCount + current.GetAttribute<int>("itemsCount", 0),
					accumulated.UntilServe + (current.GetAttribute<decimal>("untilServe", 0) / 1000),
					accumulated.Over50Time + current.Element("ProductionTime").GetAttribute<int>("tcOver50", 0),
					accumulated.Under25Time + current.Element("ProductionTime").GetAttribute<int>("tcUnder25", 0),
					segment.Time));
		}
	}
}
