/*
 * Contract for a view model that exposes its DateTimeFormats and fills itself from a
 * ComposeContext.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
	public interface IViewModel
	{
		DateTimeFormats DateTimeFormats { get; }

		void FillFrom(ComposeContext context);
	}
}
