/*
 * Sums every make-line hourly row into one set of totals. It then takes the averages from the
 * summed row, so each hour counts by its TC, not equally.
 */
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Mfy
{
	public class TotalSaleByHour
	{
		public int ItemsCount { get; }
		public int Over50Time { get; }
		public int Under25Time { get; }
		public decimal ItemsAverage { get; }
		public decimal TakingTimeAverage { get; }

		public TotalSaleByHour(SalesByHour sales)
		{
            // Enumerating Values here runs the per-segment queries again. TC is summed only to
            // feed the averages and is not exposed.
            var result = sales.Values
                                .Aggregate(new SaleByHourItem(), (accumulated, current) 
                                    => new SaleByHourItem(
                                        accumulated.TC + current.TC,
                                        accumulated.ItemsCount + current.ItemsCount,
                                        accumulated.UntilServe + current.UntilServe,
                                        accumulated.Over50Time + current.Over50Time,
                                        accumulated.Under25Time + current.Under25Time));
            ItemsCount = result.ItemsCount;
            Over50Time = result.Over50Time;
            Under25Time = result.Under25Time;
            // These come out as 0 when the summed TC is 0.
            ItemsAverage = result.ItemsAverage;
            TakingTimeAverage = result.TakingTimeAverage;
		}
	}
}
