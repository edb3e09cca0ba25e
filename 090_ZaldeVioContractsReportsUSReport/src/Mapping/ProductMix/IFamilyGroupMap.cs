namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
	public interface IFamilyGroupMap : IProductSource
	{
	}
}
