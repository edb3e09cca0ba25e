using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.SmartRouting.Wrappers
{
  [Export(typeof(IProductsDbWrapper))]
  public class ProductsDbWrapper : IProductsDbWrapper
  {
    [Import]
    public IProductsDb ProductsDb;

    /// <summary>
    /// Replaced on each reload; readers take whichever task is current and block on its Result
    /// until that load finishes.
    /// </summary>
    private volatile Task<IDictionary<int, Product>> _productsLoadTask;

    [Import]
    public ILogger Logger { get; set; }

    public void OnStart()
    {
      CreateTaskLoadProducts();
    }

    public void OnProductsDbUpdated()
    {
      CreateTaskLoadProducts();
    }

    /// <summary>
    /// Blocks the caller until the current load completes; throws if OnStart or OnProductsDbUpdated
    /// has not run yet.
    /// </summary>
    private IDictionary<int, Product> Products
    {
      get { return _productsLoadTask.Result; }
    }

    /// <summary>
    /// Returns the product by it's PLU, or NULL if it does not exist.
    /// </summary>
    /// <param name="productCode">Product PLU</param>
    /// <returns>Product, or NULL if not found</returns>
    public Product GetProduct(int productCode)
    {
      Product product;
      Products.TryGetValue(productCode, out product);

      return product;
    }

    /// <summary>
    /// Returns TRUE if the product db wasn't empty 
    /// </summary>
    public bool HasAnyProduct()
    {
      return Products.Count > 0;
    }

    public IList<Product> GetAllProteins()
    {
      return Products.
        Where(a => a.Value.SmartRoutingList != null && a.Value.SmartRoutingList.IsProtein).
        Select(a => a.Value).
        ToList();
    }

    private void CreateTaskLoadProducts()
    {
      _productsLoadTask = TaskEx.Run(() => LoadProducts());
    }

    /// <summary>
    /// Tries up to six times in all (the first try plus five retries), 10 seconds apart, so that a
    /// ProductsDb that starts after SmartRouting is waited for; after that it logs an error and
    /// returns an empty dictionary, so callers see no products rather than an exception.
    /// </summary>
    internal IDictionary<int, Product> LoadProducts()
    {
      const int maxRetries = 5;
      var retries = 0;

      while (true)
      {
        try
        {
          // ToDictionary throws on a duplicate product code, which counts as a failed attempt and
          // is retried.
          var products = ProductsDb.GetProductList().ToDictionary(product => product.Code);
          OrderProteinAlertsByTime(products);
          // An empty catalogue is treated as a failure so that it is retried, not accepted.
          if (products.Count == 0)
            throw new Exception("No products were found on ProductDb.");

          Logger.Write(Logs.ProductsSuccessfullyLoaded);
          return products;
        }
        catch (Exception ex)
        {
          if (retries >= maxRetries)
          {
            Logger.Write(
              Logs.ProductsDbExceptionFatal,
              maxRetries, ex.Message, ex.InnerException);
            return new Dictionary<int, Product>();
          }

          Logger.Write(
            Logs.ProductsDbExceptionWarning,
            retries,
            maxRetries,
            ex.Message,
            ex.InnerException);
          Thread.Sleep(TimeSpan.FromSeconds(10));
        }
        retries++;
      }
    }

    /// <summary>
    /// Replaces each protein's alert list with a copy sorted by Time; products with no routing list
    /// or no alerts are left unchanged.
    /// </summary>
    private static void OrderProteinAlertsByTime(Dictionary<int, Product> products)
    {
      products.Each(product =>
      {
        var productAlerts = product.Value.SmartRoutingList != null ? product.Value.SmartRoutingList.SmartRoutingAlerts : null;
        if (product.Value.SmartRoutingList != null && productAlerts != null && productAlerts.Count > 0)
        {
          product.Value.SmartRoutingList.SmartRoutingAlerts = productAlerts.OrderBy(a => a.Time).ToList();
        }
      });
    }
  }
}
