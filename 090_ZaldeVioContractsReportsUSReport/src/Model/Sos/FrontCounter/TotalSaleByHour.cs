/*
 * Collapses all front-counter hourly rows into one totals row. The rows' raw running totals and
 * counts are summed into one SaleByHourItem. The averages are then computed once over the grand
 * totals, so each hour weighs by its TC. When the summed TC is 0, the time averages, Orb and
 * ServiceA stay 0.
 */
using System;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.FrontCounter
{
	public class TotalSaleByHour
	{
		public int TC { get; }
		public decimal ProductSale { get; }
		public int OverPresentationPreset { get; }
		public int OverTotalPreset { get; }
		public decimal AccumulatedSalesAverage { get; }
		public decimal OrderTakingTimeAverage { get; }
		public decimal CashieringTimeAverage { get; }
		public decimal PresentTimeAverage { get; }
		/// <summary>
		/// Orb and TotalTimeAverage are not part of this sum.
		/// </summary>
		public decimal TimeAveragesSum => OrderTakingTimeAverage + 
			CashieringTimeAverage + 
			PresentTimeAverage;
		public decimal Orb { get; }
		public decimal ServiceA { get; }
		public decimal TotalTime { get; }
		/// <summary>
		/// Math.Round rounds halves to even here.
		/// </summary>
		public decimal TotalTimeAverage => Math.Round(TC > 0 ? TotalTime / TC : 0.00m, 2);

		public TotalSaleByHour(SalesByHour sales)
		{
		    // The seed and every step leave Accumulated and Time at their defaults, so only the
		    // summed totals are used.
		    var result = sales.Values
                .Aggregate(new SaleByHourItem(), 
                (accumulated, current) => new SaleByHourItem(
                    accumulated.TC + current.TC, 
                    accumulated.ProductSale + current.ProductSale, 
                    accumulated.OverPresentationPreset + current.OverPresentationPreset, 
                    accumulated.OverTotalPreset + current.OverTotalPreset, 
                    accumulated.UntilTotal + current.UntilTotal, 
                    accumulated.UntilCloseDrawer + current.UntilCloseDrawer, 
                    accumulated.UntilServe + current.UntilServe, 
                    accumulated.UntilDeliver + current.UntilDeliver, 
                    accumulated.TotalTime + current.TotalTime, 
                    accumulated.TotalServiceA + current.TotalServiceA));

		    TC = result.TC;
			ProductSale = result.ProductSale;
			// Total sales divided by total TC, not a mean of the hourly averages.
			AccumulatedSalesAverage = result.AccumulatedSalesAverage;
			OverPresentationPreset = result.OverPresentationPreset;
			OverTotalPreset = result.OverTotalPreset;
		    TotalTime = result.TotalTime;
            
			if (result.TC > 0)
			{
				// Unlike the row properties, these three averages are not rounded.
				OrderTakingTimeAverage = result.UntilTotal / result.TC;
				CashieringTimeAverage = (result.UntilCloseDrawer - result.UntilTotal) / result.TC;
				// This has no serve-over-close-drawer check, unlike the row's PresentTimeAverage.
				PresentTimeAverage = (result.UntilServe - result.UntilCloseDrawer) / result.TC;
				
				// result.Orb is already a per-TC average over the summed totals, and it is used
				// as it is here.
				Orb = result.Orb;
				// Integer arithmetic before conversion: 5 of 8 gives 62.
				ServiceA = result.TotalServiceA*100/result.TC;
			}
		}
	}
}
