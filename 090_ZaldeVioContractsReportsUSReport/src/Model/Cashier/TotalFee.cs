/*
 * Totals fees from the cash details. Fee entries with ids 1 and 2 are reduced by AmountReduce, and
 * the reduced value is used directly as the amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TotalFee
	{
		public TotalFee(ICashDetailsSource mapper)
		{
			var reduce =
				mapper
					.CashDetails()
					.Fees()
					.Fee()
					.WhereIdIn(1, 2)
					.Reduce<AmountReduce>();

			Amount = reduce.Value;
		}

		public decimal Amount { get; private set; }
	}
}
