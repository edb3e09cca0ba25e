/*
 * Folds one hour segment's drive-thru XML elements into a single hourly item, summing counts,
 * sales and stage times and counting how many elements meet the target passed as oepeTarget. The
 * constructor stores the segment and target before running the reduction, because the override
 * reads both for every element.
 */
using System;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruHourly.Reduce
{
    public class SalesByHourReduce : Reducer<SaleByHourItem>
    {
        private HourSegmentItem _segment;
        private int _oepeTarget;

        public SalesByHourReduce(IMapper mapper, HourSegmentItem segment, int oepeTarget)
        {
            _segment = segment;
            _oepeTarget = oepeTarget;

            Reduce(mapper);
        }

        protected override SaleByHourItem Reduce(IEnumerable<XElement> elements)
        {
            // Starting from a zero item, an empty set gives zeros with a TimeSpan.Zero time; each
            // step carries the running totals forward and stamps the segment time.
            return elements.Aggregate(default(SaleByHourItem), (accumulated, current) =>
            {
                // Each element is judged on its own values, not on the running sums; time
                // attributes are divided by 1000 and missing ones count as zero.
                var untilCloseDrawer = current.GetAttribute("untilCloseDrawer", Decimal.Zero) / 1000;
                var untilRecall = current.GetAttribute("untilRecall", Decimal.Zero) / 1000;
                var untilServe = current.GetAttribute("untilServe", Decimal.Zero) / 1000;
                var untilStore = current.GetAttribute("untilStore", Decimal.Zero) / 1000;

                // Each gap is clamped at zero when the later mark is not greater. Example:
                // untilStore 30000, untilRecall 90000, untilCloseDrawer 150000 and untilServe
                // 200000 become 30, 90, 150 and 200, giving gaps of 60, 50 and 60 and a sum of
                // 170.
                var orderTaking = untilCloseDrawer > untilRecall ? untilCloseDrawer - untilRecall : Decimal.Zero;
                var leadTime = untilServe > untilCloseDrawer ? untilServe - untilCloseDrawer : Decimal.Zero;
                var presentTime = untilRecall > untilStore ? untilRecall - untilStore : Decimal.Zero;

                var sum = orderTaking + leadTime + presentTime;
                // Adds one per element whose gap sum is at or under the target, so 170 against 180
                // counts; it counts elements, not their tc values.
                var totalOepeA = sum <= _oepeTarget ? accumulated.TotalOepeA + 1 : accumulated.TotalOepeA;

                return new SaleByHourItem(
                    accumulated.TC + current.GetAttribute("tc", 0),
                    accumulated.ProductSale + current.GetAttribute("totalAmount", Decimal.Zero),
                    accumulated.OverPresentationPreset + current.GetAttribute("tcOverPresentationPreset", 0),
                    accumulated.OverTotalPreset + current.GetAttribute("tcOverTotalPreset", 0),
                    accumulated.HoldQuantity + current.GetAttribute("tcHeld", 0),
                    accumulated.HoldTime + current.GetAttribute("heldTime", 0),
                    accumulated.UntilStore + current.GetAttribute("untilStore", Decimal.Zero) / 1000,
                    accumulated.UntilRecall + current.GetAttribute("untilRecall", Decimal.Zero) / 1000,
                    accumulated.UntilCloseDrawer + current.GetAttribute("untilCloseDrawer", Decimal.Zero) / 1000,
                    accumulated.UntilServe + current.GetAttribute("untilServe", Decimal.Zero) / 1000,
                    accumulated.TotalTime + current.GetAttribute("totalTime", Decimal.Zero) / 1000,
                    accumulated.Cars + current.GetAttribute("cars", 0),
                    totalOepeA,
                    _segment.Time
                );
            });
        }
    }
}
