using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.CompilerServices;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.PosContracts.TaxTable;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.ProductsDb.Extensions;
using ZaldeVio.Plugin.ProductsDb.Extensions.Model;
using ZaldeVio.Plugin.ProductsDb.Model;
using ZaldeVio.Plugin.ProductsDb.Threading;

namespace ZaldeVio.Plugin.ProductsDb
{
    /// <summary>
    /// Provides functionality to access product related information.
    /// </summary>
    public class ProductsDb : ProductsDbBase
    {
        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        [Import]
        public ILogger Logger { get; set; } = EmptyLogger.Instance;

        // 2^12
        public const int EstimatedProductsCount = 4096;

        /// <summary>
        /// Gets or sets the product db loader.
        /// </summary>
        [Import]
        public ILoader Loader { get; set; }

        /// <summary>
        /// Gets or sets the message hub.
        /// </summary>
        [Import]
        public IMessageHub MessageHub { get; set; }

        /// <summary>
        /// Resolved through the loader on every access, so tax lookups always see the store
        /// database from the most recent load.
        /// </summary>
        private StoreDb StoreDb => Loader.StoreDb;

        /// <summary>
        /// Products indexed by code, built on first use and rebuilt after each load so readers
        /// never see a partial catalog.
        /// </summary>
        private ResettableLazy<Dictionary<int, Product>> LazyProductsByCode { get; }

        private IDictionary<int, Product> Products => LazyProductsByCode.Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductsDb"/> class.
        /// </summary>
        public ProductsDb()
        {
            // The index is built only on first access, not here, because the imports are not yet
            // set when the constructor runs.
            LazyProductsByCode = new ResettableLazy<Dictionary<int, Product>>(GetProductsByCode);
        }

        /// <summary>
        /// Is called when the plugin is loaded.
        /// </summary>
        public override void OnLoad()
        {
            // Subscribe before loading so the first load also resets the index and publishes the
            // modified message.
            Loader.Loaded += OnLoaded;
            Loader.Load();
        }

        /// <summary>
        /// Is called when the plugin is unloaded.
        /// </summary>
        public override void OnUnload()
        {
            // Only unsubscribes; the cached index and loader data stay in memory.
            Loader.Loaded -= OnLoaded;
        }

        /// <summary>
        /// Store the product database.
        /// </summary>
        /// <param name="products">List of products</param>
        /// <param name="dbVersion">Product Db version</param>
        /// <returns>Operation result</returns>
        public override ProductDbErrorCode StoreProducts(IEnumerable<Product> products, int dbVersion)
        {
            // Storage is not supported because the catalog is read only from the XML files in the
            // data folder.
            throw GetNotSupportedException();
        }

        /// <summary>
        /// Update the product database.
        /// </summary>
        /// <param name="products">List of products</param>
        /// <param name="dbVersion">Product DB version</param>
        /// <returns>Operation result</returns>
        public override ProductDbErrorCode SetProducts(IEnumerable<Product> products, int dbVersion)
        {
            throw GetNotSupportedException();
        }

        /// <summary>
        /// Update the product database.
        /// </summary>
        /// <param name="products">List of products</param>
        /// <param name="dbVersion">Product DB version</param>
        /// <param name="configurationVersion">Configuration version</param>
        /// <returns>Operation result</returns>
        public override ProductDbErrorCode SetProductsWithConfigurationVersion(IEnumerable<Product> products, int dbVersion, string configurationVersion)
        {
            throw GetNotSupportedException();
        }

        /// <summary>
        /// Get product information by specified product code.
        /// </summary>
        /// <param name="productCode">Product code</param>
        /// <returns>Product</returns>
        public override Product LoadProductByCode(int productCode)
        {
            Product product;

            // Unknown codes yield null rather than throwing.
            return Products.TryGetValue(productCode, out product)
                ? product : null;
        }

        /// <summary>
        /// Gets the product by code and product DB version.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="dbVersion">The Product DB Version.</param>
        /// <returns>Product</returns>
        public override Product LoadProductByCodeAndDbVersion(int productCode, int dbVersion)
        {
            // The version is ignored; only the currently loaded catalog is held.
            return LoadProductByCode(productCode);
        }

        /// <summary>
        /// Gets the list of products by product code.
        /// </summary>
        /// <param name="productCodes">The list of product code.</param>
        /// <returns>Products</returns>
        public override IEnumerable<Product> LoadProductsByCode(IEnumerable<int> productCodes)
        {
            // A null code list is treated as empty. The result is lazy and holds null for each
            // unknown code, in input order.
            return productCodes.NullAsEmpty()
                .Select(LoadProductByCode);
        }

        /// <summary>
        /// Gets the list of products by product code.
        /// </summary>
        /// <param name="productCodes">The list of product code.</param>
        /// <param name="dbVersion">The Product DB Version.</param>
        /// <returns>Products</returns>
        public override IEnumerable<Product> LoadProductsByCodeAndDbVersion(IEnumerable<int> productCodes, int dbVersion)
        {
            // The version is ignored, as in the single-product overload.
            return LoadProductsByCode(productCodes);
        }

        /// <summary>
        /// Gets the smart routing products.
        /// </summary>
        /// <returns>Smart Routing Products</returns>
        public override IEnumerable<Product> GetSmartRoutingProducts()
        {
            // The query is deferred, so it runs against whichever index is current when it is
            // enumerated.
            return Products.Values.Where(product => product.IsSmartRouting());
        }

        /// <summary>
        /// Gets the Product List.
        /// </summary>
        /// <returns>Complete Product List</returns>
        public override IEnumerable<Product> GetProductList()
        {
            return Products.Values;
        }

        /// <summary>
        /// Gets the ccm products.
        /// </summary>
        /// <returns>CCM Products</returns>
        public override IEnumerable<Product> GetCcmProducts()
        {
            return Products.Values.Where(product => product.ContainsCustomerChoice());
        }

        /// <summary>
        /// Get the set of product codes that have a valid tax and price.
        /// </summary>
        public override HashSet<int> GetProductsWithValidTaxAndPrice()
        {
            // Evaluated eagerly against the tax items of the current store database; a default
            // store database has no tax items.
            return Products.Values
                .Where(product => product.HasValidTaxAndPrice(StoreDb.TaxItems))
                .Select(product => product.Code)
                .ToHashSet();
        }

        /// <summary>
        /// Sets the tax table.
        /// </summary>
        public override void SetTaxTable(TaxItemsCollection taxItemsCollection)
        {
            throw GetNotSupportedException();
        }

        /// <summary>
        /// Gets the product codes by trigger display on orb.
        /// </summary>
        /// <param name="triggerDisplayOnOrb">if set to <c>true</c> <see cref="ProductDbDisplayGroups.IsTriggerDisplayOnOrb"/></param>
        public override IEnumerable<int> GetProductCodesByTriggerDisplayOnOrb(bool triggerDisplayOnOrb)
        {
            // Products whose display-on-orb flag equals the argument, so passing false returns the
            // complement.
            return Products.Values.Where(product => product.IsTriggerDisplayOnOrb() == triggerDisplayOnOrb).Select(product => product.Code);
        }

        /// <summary>
        /// The loader raises Loaded, which rebuilds the index and publishes the change.
        /// </summary>
        public override void Reload()
        {
            Logger.WriteDebug("Reloading products catalog.");
            Loader.Load();
        }

        /// <summary>
        /// CallerMemberName fills in the calling override's name, so the message names the
        /// unsupported member.
        /// </summary>
        private static System.NotSupportedException GetNotSupportedException([CallerMemberName] string memberName = "")
        {
            return new System.NotSupportedException(string.Format("'{0}' is not supported in the current version.", memberName));
        }

        private Dictionary<int, Product> GetProductsByCode()
        {
            // The capacity hint avoids rehashing for typical catalog sizes, and on duplicate codes
            // the dictionary does not throw.
            return Loader.Products
                .ToDictionary(product => product.Code, product => product, EstimatedProductsCount, @override: true);
        }

        private void OnLoaded(object sender, LoadedEventArgs loadedEventArgs)
        {
            // Rebuilds the index at once from the freshly loaded products instead of waiting for
            // the next lookup.
            LazyProductsByCode.Reinitialize();

            // The version comes from the store database, and it is null when the store file failed
            // to load or has no StoreDB element.
            MessageHub.PublishAsync(new ProductDbModifiedMessage(1, loadedEventArgs.StoreDb.Version));
        }
    }
}
