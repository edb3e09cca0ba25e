/*
 * Totals the CBB sales-by-hour rows field by field and exposes the averages of the summed item.
 */
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Cbb
{
	public class TotalSaleByHour
	{
		public int Tc { get; }

		public decimal ProductSale { get; }

		public int ItemsCount { get; }

		public int OverTotalTime { get; }

		public int UnderTotalTime { get; }

		public decimal ItemsAverage { get; }

		public decimal TakingTimeAverage { get; }

		public TotalSaleByHour(Model.Sos.Cbb.SalesByHour sales)
		{
			// Enumerating Values reruns the per-segment reductions, and an empty list leaves the
			// default item. The averages are read from this summed item, not combined from
			// per-hour averages.
			var total = sales.Values
				.Aggregate(default(SaleByHourItem),
					(accumulated, current) =>
						new SaleByHourItem(accumulated.TC + current.TC,
							accumulated.ProductSale + current.ProductSale,
							accumulated.ItemsCount + current.ItemsCount,
							accumulated.UntilServe + current.UntilServe,
							accumulated.OverTotalTime + current.OverTotalTime,
							accumulated.UnderTotalTime + current.UnderTotalTime,
							default(System.TimeSpan)));

			Tc = total.TC;
			ProductSale = total.ProductSale;
			ItemsCount = total.ItemsCount;
			OverTotalTime = total.OverTotalTime;
			UnderTotalTime = total.UnderTotalTime;
			ItemsAverage = total.ItemsAverage;
			TakingTimeAverage = total.TakingTimeAverage;
		}
	}
}
