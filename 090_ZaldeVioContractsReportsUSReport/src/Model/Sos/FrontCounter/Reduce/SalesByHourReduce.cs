/*
 * Sums a front-counter segment's XML service-time records into one SaleByHourItem. Time attributes
 * are divided by 1000 as they are added. Missing attributes count as 0. Each record is also
 * checked against the service target to count how many met it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.FrontCounter.Reduce
{
	public class SalesByHourReduce : Reducer<SaleByHourItem>
	{
		private readonly HourSegmentItem _segment;
		private readonly decimal _serviceTarget;

		public SalesByHourReduce(IMapper mapper, HourSegmentItem segment, int serviceTarget)
		{
			_serviceTarget = serviceTarget;
			_segment = segment;
			// The reduction runs inside the constructor, so both fields must be assigned before
			// this call.
			Reduce(mapper);
		}

		protected override SaleByHourItem Reduce(IEnumerable<XElement> elements)
		{
			return elements.Aggregate(new SaleByHourItem(), (accumulated, current) =>
			{
                var untilCloseDrawer = current.GetAttribute<decimal>("untilCloseDrawer", 0.00m) / 1000;
                var untilServe = current.GetAttribute<decimal>("untilServe", 0.00m) / 1000;
                // Present time per record is the serve total minus the close-drawer total, floored
                // at 0 when serve does not exceed close drawer.
                var presentTime = untilServe > untilCloseDrawer ? (untilServe - untilCloseDrawer) : 0.00m;
                // This counts records, not their tc values. For example, with a target of 60,
                // close-drawer 30000 and serve 80000 scale to 30 and 80. That gives a present time
                // of 50, so 1 is added.
                var totalServiceA = accumulated.TotalServiceA + (presentTime <= _serviceTarget ? 1 : 0);
                
				// Accumulated is reset to 0 here, and every step stamps the row with the segment's
				// time.
				return new SaleByHourItem(
					accumulated.TC + current.GetAttribute<int>("tc", 0),
					accumulated.ProductSale + current.GetAttribute<decimal>("totalAmount", 0.00m),
					accumulated.OverPresentationPreset + current.GetAttribute<int>("tcOverPresentationPreset", 0),
					accumulated.OverTotalPreset + current.GetAttribute<int>("tcOverTotalPreset", 0),
					accumulated.UntilTotal + current.GetAttribute<decimal>("untilTotal", 0.00m) / 1000,
					accumulated.UntilCloseDrawer + current.GetAttribute<decimal>("untilCloseDrawer", 0.00m) / 1000,
					accumulated.UntilServe + current.GetAttribute<decimal>("untilServe", 0.00m) / 1000,
					accumulated.UntilDeliver + current.GetAttribute<decimal>("untilDeliver", 0.00m) / 1000,
					accumulated.TotalTime + current.GetAttribute<decimal>("totalTime", 0.00m) / 1000,
					totalServiceA, 0.00m, _segment.Time);
			});
		}
	}
}
