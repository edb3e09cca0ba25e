/*
 * Produces one average-ticket row per time segment. Hour and offset segments are merged and sorted
 * by time. Each segment is then reduced twice against the hourly sales root, once for drive-thru
 * pods and once for store totals. Aggregate runs immediately, so all rows are computed in the
 * constructor, and TotalSaleAverageTicket later sums them.
 */
using System.Linq;
using System.Collections.Generic;
using ZaldeVio.Framework;
using Mapping = ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public class SalesAverageTicket
	{
		public IEnumerable<SaleAverageTicketItem> Values { get; }

		public SalesAverageTicket(IHourlySalesRootMap mapper, HourSegment hourSegment, OffsetSegment OffsetSegment)
		{
            // Union drops entries equal to one already seen, and ordering by Time makes the rows
            // chronological.
            var segmentsSorted = hourSegment.Values.Union(OffsetSegment.Values).OrderBy(x => x.Time);

            Values = segmentsSorted.Aggregate(
                new {
                    Sales = new List<SaleAverageTicketItem>(),
                    SubTotal = 0.00m
                },
                (accumulated, segment) =>
                {
                    var driveThruSales = mapper
                        .Pod()
                        .WherePodshortEquals(Mapping.PodShortType.DT)
                        .StoreTotal()
                        .Sales()
                        .Reduce<Model.Sales.Reduce.DriveThruAverageTicketReduce>(segment)
                            .Value;

					// An all-default item means the DT pod reduction gave nothing for this
					// segment, so the WT pod is tried instead; its result is used even if it is
					// also empty.
					if (driveThruSales.Equals(default(Model.Item)))
					{
						driveThruSales = mapper
							.Pod()
							.WherePodshortEquals(Mapping.PodShortType.WT)
							.StoreTotal()
							.Sales()
							.Reduce<Model.Sales.Reduce.DriveThruAverageTicketReduce>(segment)
								.Value;
					}

                    var sales = mapper
                        .StoreTotal()
                        .Sales()
                        .Reduce<Model.Sales.Reduce.SalesAverageTicketReduce>(segment)
                            .Value;

                    // The same list instance is carried from step to step, so rows are appended in
                    // segment order.
                    accumulated
                        .Sales
                        .Add(new SaleAverageTicketItem(sales.TC,
                            sales.ProductSale,
                            sales.Time,
                            driveThruSales.Quantity,
                            driveThruSales.Amount));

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
