/*
 * Sums the service-time XML elements of one time segment into a single CBB sales-by-hour item
 * stamped with that segment's time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Cbb.Reduce
{
	public class SalesByHourReduce : Reducer<Model.Sos.Cbb.SaleByHourItem>
	{
		private HourSegmentItem segment;

		public SalesByHourReduce(IMapper mapper, HourSegmentItem segment)
		{
			// The segment is stored before Reduce(mapper) runs, so the element reduction below can
			// read its time.
			this.segment = segment;
			Reduce(mapper);
		}

		protected override Model.Sos.Cbb.SaleByHourItem Reduce(IEnumerable<XElement> elements)
		{
			// Only the current untilServe is divided by 1000 before it is added: values 1500 and
			// 2500 sum to 4. With no elements the default item is returned, with zero time rather
			// than the segment's time.
			return elements.Aggregate(default(Model.Sos.Cbb.SaleByHourItem),
				(accumulated, current) => new Model.Sos.Cbb.SaleByHourItem(accumulated.TC + current.GetAttribute("tc", 0),
					accumulated.ProductSale + current.GetAttribute("totalAmount", decimal.Zero),
					accumulated.ItemsCount + current.GetAttribute("itemsCount", 0),
					accumulated.UntilServe + current.GetAttribute("untilServe", decimal.Zero) / 1000,
					accumulated.OverTotalTime + current.Element("ProductionTime").GetAttribute("tcOverTotalTimeCBB", 0),
					accumulated.UnderTotalTime + current.Element("ProductionTime").GetAttribute("tcUnderTotalTimeCBB", 0),
					segment.Time));
		}
	}
}
