/*
 * Sums every average-ticket row into grand totals of TCs, product sales, drive-thru TCs and
 * drive-thru sales.
 */
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public class TotalSaleAverageTicket
	{
		public int TotalTC { get; }

		public decimal TotalProductSale { get; }

		public int TotalDriveThruTC { get; }

		public decimal TotalDriveThruSale { get; }

		public TotalSaleAverageTicket(Model.Sales.SalesAverageTicket sales)
		{
			// The all-zero item seeds the sum, so an empty list gives zero totals. Time is reset
			// at each step because a total has no segment time.
			var total = sales.Values
				.Aggregate(new SaleAverageTicketItem(),
					(accumulated, current) =>
						new SaleAverageTicketItem(accumulated.TC + current.TC,
							accumulated.ProductSale + current.ProductSale,
							default(System.TimeSpan),
							accumulated.DriveThruTC + current.DriveThruTC,
							accumulated.DriveThruSale + current.DriveThruSale));

			TotalTC = total.TC;
			TotalProductSale = total.ProductSale;
			TotalDriveThruTC = total.DriveThruTC;
			TotalDriveThruSale = total.DriveThruSale;
		}
	}
}
