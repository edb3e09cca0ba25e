/*
 * Has the same shape as ITaxes, a read-only Tax sequence, but is kept as a separate contract.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public interface ITaxesRefunds
	{
		IEnumerable<Tax> Taxes { get; }
	}
}
