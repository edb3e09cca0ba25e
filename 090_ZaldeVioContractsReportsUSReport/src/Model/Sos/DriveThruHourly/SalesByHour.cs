/*
 * Builds the drive-thru report rows, one per hour segment, in time order. The segments are folded
 * into one list by a seed that carries the list and the last row's TotalOepeA. Each step calls
 * GetSale, which reduces the segment's service-time records, or uses an empty row when the segment
 * has no ids. The step then stores the row with its time shifted by that hour's increment. Because
 * Aggregate runs eagerly, the whole list is built inside the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruHourly.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruHourly
{
	public class SalesByHour
	{
		public IEnumerable<SaleByHourItem> Values { get; }

		public SalesByHour(IStoreTotalsMap mapper, PresetTable presetTable, HourSegment hourSegment, HourIncrement hourIncrement)
		{
		    var segments = hourSegment.Values.OrderBy(x => x.Time).ToArray();

            Values = segments.Aggregate(
			new
            {
                Sales = new List<SaleByHourItem>(),
                TotalOepeA = 0
            }, 
            (accumulated, segment) =>
                {
                    // Each accumulator step adds the row to the same list object and passes on
                    // only the new row's TotalOepeA.
                    var sale = GetSale(mapper, presetTable.OEPETarget, segment, accumulated.TotalOepeA, hourIncrement);
                    accumulated.Sales.Add(sale);
                    return new
                    {
                        accumulated.Sales,
                        TotalOepeA = sale.TotalOepeA
                    };
                }, 
                (c) => c.Sales);
		}

		SaleByHourItem GetSale(IStoreTotalsMap mapper, int oepeTarget, HourSegmentItem segment, int totalOepeA, HourIncrement hourIncrement)
		{
		    // First throws InvalidOperationException if no increment entry matches the segment's
		    // hour.
		    var increment = hourIncrement.Values.Where(c => c.Hour.Hours == segment.Time.Hours).First();
			// A segment with no ids skips the mapper query and yields a zero row that holds only
			// its time.
			var value = segment.Ids.Any()
				? mapper.ServiceTime()
					.WhereIdIn(segment.Ids.ToArray())
					.Reduce<SalesByHourReduce>(segment, oepeTarget).Value
				: new SaleByHourItem(segment.Time);
            
            // The reduced row's Time is replaced. The TimeSpan constructor accepts minutes of 60
            // or more and rolls them over, so 14:50 plus 15 minutes becomes 15:05.
            return new SaleByHourItem(value.TC, value.ProductSale, value.OverPresentationPreset, value.OverTotalPreset, value.HoldQuantity, 
                value.HoldTime, value.UntilStore, value.UntilRecall, value.UntilCloseDrawer, value.UntilServe, value.TotalTime, 
                value.Cars, value.TotalOepeA, new TimeSpan(segment.Time.Hours, segment.Time.Minutes + increment.Increment, segment.Time.Seconds));
		}
	}
}
