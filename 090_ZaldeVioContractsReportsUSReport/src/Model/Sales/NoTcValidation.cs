/*
 * Fails validation unless the store total sales reduce to a TC count above zero, so a zero total
 * marks it invalid.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public class NoTcValidation : ValidationBase
	{
		public override string Message => "No TCs for reporting.";

		public NoTcValidation(IStoreTotalMap mapper)
		{
			var sales = mapper.Sales().Reduce<TotalTcReduce>();

			IsValid = sales.Value > 0;
		}
	}
}
