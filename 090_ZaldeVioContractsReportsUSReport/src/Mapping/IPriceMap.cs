namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
	public interface IPriceMap : IProductMixSource
	{
	}
}
