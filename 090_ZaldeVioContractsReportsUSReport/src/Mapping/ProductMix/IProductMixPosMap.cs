using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
	public interface IProductMixPosMap : IFamilyGroupSource, IOperatorSessionSource, IPosMap
	{
	}
}
