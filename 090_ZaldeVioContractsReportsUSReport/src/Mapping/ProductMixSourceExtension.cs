/*
 * Fluent step from a product-mix source to a new ProductMixMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class ProductMixSourceExtension
    {
        public static IProductMixMap ProductMix(this IProductMixSource mapper)
        {
            return new ProductMixMapper(mapper);
        }
    }
}
