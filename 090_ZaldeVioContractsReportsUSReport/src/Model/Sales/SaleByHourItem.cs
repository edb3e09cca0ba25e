/*
 * Per-segment TC count and sales, with a settable running total.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public struct SaleByHourItem
	{
		public TimeSpan Time { get; }

		public int TC { get; }

		public decimal ProductSale { get; }

		/// <summary>
		/// Dividing by at least 1 avoids a zero divide: 100.00 over 3 TCs gives 33.33, and 50.00
		/// with 0 TCs gives 50.00.
		/// </summary>
		public decimal AC => Math.Round(ProductSale / Math.Max(TC, 1), 2);

		public decimal Accumulated { get; set; }

		public SaleByHourItem(TimeSpan time, int tc, decimal productSale, decimal accumulated = 0.00m)
		{
			Time = time;
			TC = tc;
			ProductSale = productSale;
			Accumulated = accumulated;
		}
	}
}
