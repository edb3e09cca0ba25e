/*
 * Reads the fee tax from the fee entries of the cash totals, reducing them with FeeTax into a
 * single decimal amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TotalFeeTax
	{
		public TotalFeeTax(ICashTotalsSource mapper)
		{
			var reduce =
				mapper
					.CashTotals()
					.Fee()
					.Reduce<FeeTax>();

			Amount = reduce.Value;
		}

		public decimal Amount { get; private set; }
	}
}
