/*
 * Exposes a read-only sequence of Tax entries.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public interface ITaxes
	{
		IEnumerable<Tax> Taxes { get; }
	}
}
