namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
	public interface IOperationTypeMap : IPriceSource, IProductMixSource
	{
	}
}
