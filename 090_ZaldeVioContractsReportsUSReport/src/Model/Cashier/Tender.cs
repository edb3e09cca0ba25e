/*
 * Base for tender figures. A subclass passes one or more tender types, and the tender map is
 * filtered to those ids and reduced by DrawerInfoReduce into a quantity and an amount. The setters
 * are protected, so subclasses can change either value after this constructor runs.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	/// <summary>
	/// Base properties to Tender object, which represents CashierReport A1 part 1 
	/// Tender transactions
	/// </summary>
	public abstract class Tender 
	{
		public Tender(ITenderMap mapper, params TenderType[] tenderTypes)
		{
			var reduce =
				mapper.WhereIdIn(tenderTypes)
					.Reduce<DrawerInfoReduce>();

			Quantity = reduce.Value.Quantity;
			Amount = reduce.Value.Amount;
		}

		public int Quantity { get; protected set; }
		public decimal Amount { get; protected set; }
	}
}
