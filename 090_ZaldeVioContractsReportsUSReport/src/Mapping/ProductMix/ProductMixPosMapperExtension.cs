/*
 * Extension that creates a ProductMixPosMapper from an IProductMixPosSource, passing it to the
 * constructor as an IPosSource.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    public static class ProductMixPosMapperExtension
    {
        public static IProductMixPosMap Pos(this IProductMixPosSource mapper)
        {
            return new ProductMixPosMapper(mapper);
        }
    }
}
