/*
 * Totals deposits from the cash details. Deposit entries with ids 1 and 2 are reduced by
 * AmountDepositReduce, and the reduced eat-in and take-out amounts are added into one amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TotalDeposit
	{
		public TotalDeposit(ICashDetailsSource mapper)
		{
			var reduce =
				mapper
					.CashDetails()
					.Deposits()
					.Deposit()
					.WhereIdIn(1, 2)
					.Reduce<AmountDepositReduce>();

			Amount = reduce.Value.EatInAmount + reduce.Value.TakeOutAmount;
		}

		public decimal Amount { get; private set; }
	}
}
