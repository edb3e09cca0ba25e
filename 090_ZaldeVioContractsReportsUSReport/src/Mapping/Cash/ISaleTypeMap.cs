namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public interface ISaleTypeMap : ICashTotalsSource, IDayPartSource, IOperationKindSource
	{
	}
}
