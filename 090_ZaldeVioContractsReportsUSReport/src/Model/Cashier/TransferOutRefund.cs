/*
 * Counts and sums refund transfers out. The cash details' transfers out are narrowed to the refund
 * transfer type and reduced by CountAmountReduce into a quantity and an amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TransferOutRefund
	{
		public TransferOutRefund(ICashDetailsSource mapper)
		{
			var reduce =
				mapper
					.CashDetails()
					.TransfersOut()
					.WhereTypeEquals(TransferType.REFUND)
					.Reduce<CountAmountReduce>();

			Quantity = reduce.Value.Quantity;
			Amount = reduce.Value.Amount;
		}

		public int Quantity { get; private set; }
		public decimal Amount { get; private set; }
	}
}
