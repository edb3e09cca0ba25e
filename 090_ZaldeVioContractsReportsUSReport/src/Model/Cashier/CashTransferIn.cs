using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class CashTransferIn
	{
		/// <summary>
		/// Counts cash transfers in of the plain transfer type and their total amount.
		/// </summary>
		public CashTransferIn(ICashDetailsSource mapper)
		{
			var reduce =
				mapper
					.CashDetails()
					.TransfersIn()
					.WhereTypeEquals(TransferType.TRANSFER)
					.Reduce<CountAmountReduce>();

			Quantity = reduce.Value.Quantity;
			Amount = reduce.Value.Amount;
		}

		public int Quantity { get; private set; }

		public decimal Amount { get; private set; }
	}
}
