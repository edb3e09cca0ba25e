/*
 * Produces one sales row per time segment with a running total. Hour and offset segments are
 * merged, sorted by time, and each is reduced against the store totals, all eagerly in the
 * constructor.
 */
using System.Linq;
using System.Collections.Generic;
using ZaldeVio.Framework;
using Mapping = ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public class SalesByHour
	{
		public IEnumerable<SaleByHourItem> Values { get; }

		public SalesByHour(IStoreTotalMap mapper, HourSegment hourSegment, OffsetSegment OffsetSegment)
		{
            var segmentsSorted = hourSegment.Values.Union(OffsetSegment.Values).OrderBy(x => x.Time);

            Values = segmentsSorted.Aggregate(
                new {
                    Sales = new List<SaleByHourItem>(),
                    SubTotal = 0.00m
                },
                (accumulated, segment) =>
                {
                    var sales = mapper
                        .Sales()
                        .Reduce<Model.Sales.Reduce.SalesByHourReduce>(segment)
                            .Value;

                    // Accumulated includes the current segment: sales of 100, 50 and 25 give 100,
                    // 150 and 175.
                    accumulated
                        .Sales
                            .Add(new SaleByHourItem(sales.Time,
                                sales.TC,
                                sales.ProductSale,
                                accumulated.SubTotal + sales.ProductSale));

                    // A new seed object carries the same list and the grown subtotal, because the
                    // anonymous type's properties are read-only.
                    return new {
                        Sales = accumulated.Sales,
                        SubTotal = accumulated.SubTotal + sales.ProductSale
                    };
                },
                c =>  c.Sales
            );
        }
	}
}
