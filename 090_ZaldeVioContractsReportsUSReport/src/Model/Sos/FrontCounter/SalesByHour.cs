/*
 * Builds the front-counter report rows, one per hour segment, in time order. The fold carries the
 * row list, the last TotalServiceA and a running sales SubTotal. GetSale adds the SubTotal to the
 * slot's own ProductSale and stores the result in the row's Accumulated, which then seeds the next
 * step. Each row's time is shifted by its hour's increment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.FrontCounter.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.FrontCounter
{
	public class SalesByHour
	{
		public IEnumerable<SaleByHourItem> Values { get; }

		public SalesByHour(IStoreTotalsMap mapper, PresetTable presetTable, HourSegment hourSegment, HourIncrement hourIncrement)
		{
			var segments = hourSegment.Values.OrderBy(x => x.Time);

			Values = segments.Aggregate(
                new
                {
                    Sales = new List<SaleByHourItem>(),
                    TotalServiceA = 0,
                    SubTotal = 0.00m
                },
                (accumulated, segment) =>
				{
					var sale = GetSale(mapper, presetTable.ServiceTarget, segment, accumulated.TotalServiceA, accumulated.SubTotal, hourIncrement);
					accumulated.Sales.Add(sale);
					return new 
                    {
                        accumulated.Sales, 
                        TotalServiceA = sale.TotalServiceA, 
                        SubTotal = sale.Accumulated
					};
				}, 
                (c) => c.Sales);
		}

		SaleByHourItem GetSale(IStoreTotalsMap mapper, int serviceTarget, HourSegmentItem segment, int totalServiceA, decimal subTotal, HourIncrement hourIncrement)
		{
			// First throws if HourIncrement has no entry for this segment's hour.
			var increment = hourIncrement.Values.Where(c => c.Hour.Hours == segment.Time.Hours).First();
			// A segment with no ids gives a zero row, but the running subtotal still passes
			// through unchanged.
			var value = segment.Ids.Any()
				? mapper.ServiceTime()
					.WhereIdIn(segment.Ids.ToArray())
					.Reduce<SalesByHourReduce>(segment, serviceTarget).Value
				: new SaleByHourItem(segment.Time);
		    // For example, a previous subtotal of 100 and this slot's 250 store 350 in
		    // Accumulated.
		    var accumulated = subTotal + value.ProductSale;
            
            // Minutes past 59 roll into the next hour in the TimeSpan constructor.
            return new SaleByHourItem(value.TC, value.ProductSale, value.OverPresentationPreset, value.OverTotalPreset, value.UntilTotal, 
                value.UntilCloseDrawer, value.UntilServe, value.UntilDeliver, value.TotalTime, 
                value.TotalServiceA, accumulated, new TimeSpan(segment.Time.Hours, segment.Time.Minutes + increment.Increment, segment.Time.Seconds));
		}
	}
}
