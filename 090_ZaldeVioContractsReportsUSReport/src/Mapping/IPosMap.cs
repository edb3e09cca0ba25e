using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
	public interface IPosMap : IOperatorSessionSource
	{
	}
}
