/*
 * OnStart and OnProductsDbUpdated are lifecycle hooks around lookups of one product by code, of
 * all proteins, or of whether any product exists.
 */
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.SmartRouting.Wrappers
{
    public interface IProductsDbWrapper
    {
        void OnStart();
        bool HasAnyProduct();
        void OnProductsDbUpdated();
        Product GetProduct(int productCode);
        System.Collections.Generic.IList<Product> GetAllProteins();
    }
}
