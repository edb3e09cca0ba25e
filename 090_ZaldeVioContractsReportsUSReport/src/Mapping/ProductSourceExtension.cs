/*
 * Fluent step from a product source to a new ProductMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class ProductSourceExtension
    {
        public static IProductMap Product(this IProductSource mapper)
        {
            return new ProductMapper(mapper);
        }
    }
}
