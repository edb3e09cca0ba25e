/*
 * Immutable per-segment record of total and drive-thru TCs and sales. Time and the drive-thru
 * values default to zero, and a parameterless instance has every field zero, which
 * TotalSaleAverageTicket uses as its sum seed.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public struct SaleAverageTicketItem
	{
        public TimeSpan Time { get; }
		
		public int TC { get; }

		public decimal ProductSale { get; }
		
		public int DriveThruTC { get; }

		public decimal DriveThruSale { get; }

        public SaleAverageTicketItem(int tc, decimal productSale, TimeSpan time = default(TimeSpan), int driveThruTC = 0, decimal driveThruSale = 0.00m)
        {
            Time = time;
			TC = tc;
			ProductSale = productSale;
			DriveThruTC = driveThruTC;
			DriveThruSale = driveThruSale;
		}
	}
}
