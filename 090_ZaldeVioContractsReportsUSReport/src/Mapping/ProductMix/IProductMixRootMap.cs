namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
	public interface IProductMixRootMap : IFamilyGroupSource, IProductInfoSource, IProductMixPosSource
	{
	}
}
