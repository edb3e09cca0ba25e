/*
 * Sums the service-time XML elements of one hour segment into a single drive-thru diagnostic item.
 * The constructor stores the segment and then starts the reduction over the mapper's elements; the
 * override folds them one at a time, carrying running sums forward.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruDiagnostic.Reduce
{
    public class SalesByHourReduce : Reducer<SaleByHourItem>
    {
        private HourSegmentItem segment;

        public SalesByHourReduce(IMapper mapper, HourSegmentItem segment)
        {
            // Assigned before Reduce(mapper) because the override reads the segment's time for
            // every item it builds.
            this.segment = segment;
            this.Reduce(mapper);
        }

        protected override SaleByHourItem Reduce(IEnumerable<XElement> elements)
        {
            // Starting from a zero item, an empty element set returns all zeros with a
            // TimeSpan.Zero time. Each time attribute is divided by 1000 before being added and
            // missing attributes count as zero; every step reruns the full constructor, so the
            // averages reflect the last running sums.
            return elements.Aggregate(default(SaleByHourItem), (accumulated, current) =>
            {
                return new SaleByHourItem(
                    accumulated.TC + current.GetAttribute("tc", 0),
                    accumulated.OverTotalPreset + current.GetAttribute("tcOverTotalPreset", 0),
                    accumulated.UntilStore + current.GetAttribute("untilStore", Decimal.Zero) / 1000,
                    accumulated.UntilRecall + current.GetAttribute("untilRecall", Decimal.Zero) / 1000,
                    accumulated.UntilCloseDrawer + current.GetAttribute("untilCloseDrawer", Decimal.Zero) / 1000,
                    accumulated.TotalTime + current.GetAttribute("totalTime", Decimal.Zero) / 1000,
                    accumulated.Cars + current.GetAttribute("cars", 0),
                    this.segment.Time);
            });
        }
    }
}
