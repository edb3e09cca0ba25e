/*
 * Fluent step from a store-total source to a new StoreTotalMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class StoreTotalSourceExtension
    {
        public static IStoreTotalMap StoreTotal(this IStoreTotalSource mapper)
        {
            return new StoreTotalMapper(mapper);
        }
    }
}
