namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System.Collections.Generic;
    using ZaldeVio.Contracts.PosContracts.TaxTable;
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// Abstract base class to make working with IProductsDb implementations a little easier.
    /// </summary>
    public abstract class ProductsDbBase : ServiceBase, IProductsDb
    {
        /// <summary>
        /// Stores a set of products
        /// </summary>
        /// <param name="products">The products to store</param>
        /// <param name="dbVersion">Version of product to store in the database</param>
        /// <returns>
        /// The operation error code
        /// </returns>
        public abstract ProductDbErrorCode StoreProducts(IEnumerable<Product> products, int dbVersion);

        /// <summary>
        /// Set products
        /// This function would replace existing products, i.e. does not keep existing products
        /// </summary>
        /// <param name="products">The products to store</param>
        /// <param name="dbVersion">Version of product</param>
        /// <returns>
        /// The operation error code
        /// </returns>
        public abstract ProductDbErrorCode SetProducts(IEnumerable<Product> products, int dbVersion);

        /// <summary>
        /// Set products
        /// This function would replace existing products, i.e. does not keep existing products
        /// </summary>
        /// <param name="products">The products to store</param>
        /// <param name="dbVersion">Version of product</param>
        /// <param name="configurationVersion">configuration version</param>
        /// <returns>
        /// The operation error code
        /// </returns>
        public abstract ProductDbErrorCode SetProductsWithConfigurationVersion(IEnumerable<Product> products, int dbVersion, string configurationVersion);

        /// <summary>
        /// Gets a product from the database.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <returns>
        /// The requested product.
        /// </returns>
        public abstract Product LoadProductByCode(int productCode);

        /// <summary>
        /// Gets a product from the database base on product code and db version.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="dbVersion">db version</param>
        /// <returns>The requested product.</returns>
        public abstract Product LoadProductByCodeAndDbVersion(int productCode, int dbVersion);

        /// <summary>
        /// Load products by code
        /// </summary>
        /// <param name="productCodes">The product codes</param>
        /// <returns>All products whose code appear in productCodes list</returns>
        public abstract IEnumerable<Product> LoadProductsByCode(IEnumerable<int> productCodes);

        /// <summary>
        /// Load products by code and dbversion
        /// </summary>
        /// <param name="productCodes">The product codes</param>
        /// <param name="dbVersion">db version</param>
        /// <returns>products whose code appear in productCodes list</returns>
        public abstract IEnumerable<Product> LoadProductsByCodeAndDbVersion(IEnumerable<int> productCodes, int dbVersion);

        /// <summary>
        /// Provides list of all products that have smart routing application properties
        /// </summary>
        /// <returns>The list of requested products</returns>
        public abstract IEnumerable<Product> GetSmartRoutingProducts();

        /// <summary>
        /// Returns the list of all products in the database.
        /// </summary>
        /// <returns>List of all products in the database.</returns>
        public abstract IEnumerable<Product> GetProductList();

        /// <summary>
        /// Provides list of all products that have Ccm application properties
        /// </summary>
        /// <returns>The list of requested products</returns>
        public abstract IEnumerable<Product> GetCcmProducts();

        /// <summary>
        /// Returns all products and combos that have valid taxition and price setting in config tool. 
        /// </summary>
        /// <returns>All product codes that have valid taxition and price setting in config tool.</returns>
        public abstract HashSet<int> GetProductsWithValidTaxAndPrice();

        /// <summary>
        /// Store the tax items collection. 
        /// </summary>
        /// <param name="taxItemsCollection">All tax items</param>
        public abstract void SetTaxTable(TaxItemsCollection taxItemsCollection);

        /// <summary>
        /// Get Product codes that TriggerDisplayOnOrb value equals to the value passed in
        /// </summary>
        /// <param name="triggerDisplayOnOrb">TriggerDisplayOnOrb value</param>
        /// <returns>Get the Product codes that TriggerDisplayOnOrb value equals to the value passed in</returns>
        public abstract IEnumerable<int> GetProductCodesByTriggerDisplayOnOrb(bool triggerDisplayOnOrb);

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public virtual void Reload()
        {
        }
    }
}
