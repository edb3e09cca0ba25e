/*
 * Extension that starts product-info mapping from an IProductInfoSource by creating a
 * ProductInfoMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    public static class ProductInfoSourceExtension
    {
        public static IProductInfoMap ProductInfo(this IProductInfoSource mapper)
        {
            return new ProductInfoMapper(mapper);
        }
    }
}
