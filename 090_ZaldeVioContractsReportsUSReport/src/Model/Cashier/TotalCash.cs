/*
 * Sums net and tax amounts over every cash total element. An inline aggregate starts both sums at
 * zero and adds each element's netAmount and taxAmount attributes.
 */
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TotalCash
	{
		public TotalCash(ICashTotalsSource mapper)
		{
		  // On an empty element set the aggregate returns its seed, so both totals stay at zero.
		  var reduce = mapper.CashTotals().Cash().Reduce(
					elements => elements.Aggregate(new { NetAmount = decimal.Zero, TaxAmount = decimal.Zero },
			   (accumulated, current) => new
			   {
				   NetAmount = accumulated.NetAmount + current.GetAttribute<decimal>("netAmount"),
				   TaxAmount = accumulated.TaxAmount + current.GetAttribute<decimal>("taxAmount")
			   }));
		  
		NetAmount = reduce.NetAmount;
		TaxAmount = reduce.TaxAmount;
		}

		public decimal NetAmount { get; private set; }
		public decimal TaxAmount { get; private set; }
	}
}
