namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using ZaldeVio.Contracts.PosContracts.TaxTable;
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// A interface that represents the contract exposed by the ProductsDb service
    /// </summary>
    [ServiceContract]
    public interface IProductsDb : IService
    {
        /// <summary>
        /// Load all Products received into the base.
        /// </summary>
        /// <param name="products">
        /// The products.
        /// </param>
        /// <param name="dbVersion">
        /// The version number.
        /// </param>
        /// <returns>
        /// The <see cref="ProductDbErrorCode"/>.
        /// </returns>
        [OperationContract]
        ProductDbErrorCode StoreProducts(IEnumerable<Product> products, int dbVersion);

        /// <summary>
        /// Load all Products received into the base.
        /// </summary>
        /// <param name="products">
        /// The products.
        /// </param>
        /// <param name="dbVersion">
        /// The version number.
        /// </param>
        /// <returns>
        /// The <see cref="ProductDbErrorCode"/>.
        /// </returns>
        [OperationContract]
        [Obsolete("Use SetProductsWithConfigurationVersion instead.")]
        ProductDbErrorCode SetProducts(IEnumerable<Product> products, int dbVersion);

        /// <summary>
        /// Load all Products received into the base.
        /// </summary>
        /// <param name="products">The products.</param>
        /// <param name="dbVersion">The version number.</param>
        /// <param name="configurationVersion">The configuration version.</param>
        /// <returns>The <see cref="ProductDbErrorCode"/>.</returns>
        [OperationContract]
        ProductDbErrorCode SetProductsWithConfigurationVersion(
            IEnumerable<Product> products,
            int dbVersion,
            string configurationVersion);

        /// <summary>
        /// Query the ProductID table to find the latest version of the product's record.
        /// </summary>
        /// <param name="productCode">
        /// The product's code.
        /// </param>
        /// <returns>
        /// The <see cref="Product"/>.
        /// </returns>
        [OperationContract]
        [WebGet]
        Product LoadProductByCode(int productCode);

        /// <summary>
        /// Load a Product using a combination of a product's code and its db version.
        /// </summary>
        /// <param name="productCode">
        /// The product's code.
        /// </param>
        /// <param name="dbVersion">
        /// The version number.
        /// </param>
        /// <returns>
        /// The <see cref="Product"/>.
        /// </returns>
        [OperationContract]
        [WebGet]
        Product LoadProductByCodeAndDbVersion(int productCode, int dbVersion);

        /// <summary>
        /// Load products related to a given product's code.
        /// </summary>
        /// <param name="productCodes">
        /// The product's codes.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<Product> LoadProductsByCode(IEnumerable<int> productCodes);

        /// <summary>
        /// Load products related to a given product's code and its corresponding versions.
        /// </summary>
        /// <param name="productCodes">
        /// The product's codes.
        /// </param>
        /// <param name="dbVersion">
        /// The version number.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<Product> LoadProductsByCodeAndDbVersion(IEnumerable<int> productCodes, int dbVersion);

        /// <summary>
        /// Gets SmartRouting products. (JSON - DT)
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<Product> GetSmartRoutingProducts();

        /// <summary>
        /// Query's the active version of each product and return then as IEnumerable of ProductInfo.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<Product> GetProductList();

        /// <summary>
        /// Query's the active version of each ccm product and return then as IEnumerable of ProductInfo.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<Product> GetCcmProducts();

        /// <summary>
        /// Gets the codes of the products with valid tax and price.
        /// </summary>
        /// <returns>The set of product codes.</returns>
        [OperationContract]
        HashSet<int> GetProductsWithValidTaxAndPrice();

        /// <summary>
        /// Updates the objects tax information (rate or table).
        /// </summary>
        /// <param name="taxTable">
        /// The Tax Table to be sent to the ProductDb service.
        /// </param>
        [OperationContract]
        void SetTaxTable(TaxItemsCollection taxTable);

        /// <summary>
        /// Query's the product codes that have trigger display on ORB.
        /// </summary>
        /// <param name="triggerDisplayOnOrb">Trigger display on ORB value. TRUE or FALSE.</param>
        /// <returns>Product codes where trigger display on ORB.</returns>
        [OperationContract]
        IEnumerable<int> GetProductCodesByTriggerDisplayOnOrb(bool triggerDisplayOnOrb);

        /// <summary>
        /// The reload.
        /// </summary>
        [OperationContract]
        void Reload();
    }
}
