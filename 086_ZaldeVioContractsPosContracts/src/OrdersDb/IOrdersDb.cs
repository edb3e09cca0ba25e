namespace ZaldeVio.Contracts.PosContracts.OrdersDb
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// Provides the ability to query and modify the underlying ordersDb.
    /// </summary>
    [ServiceContract]
    public interface IOrdersDb : IService
    {
        /// <summary>
        /// Add a sale to the OrdersDb. Checks if the order key is found in the database and proceeds with update instead of add.
        /// </summary>
        /// <param name="sale">
        /// The sales.
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "StoreSale")]
        void StoreSale(Sale sale);

        /// <summary>
        /// Retrieve sale under the requested OrderKey.
        /// </summary>
        /// <param name="orderKey">
        /// Unique order key
        /// </param>
        /// <returns>
        /// Returns a valid OXStore.Sales instance if OrderKey was valid, otherwise null.
        /// </returns>
        [OperationContract]
        [WebGet]
        Sale QuerySaleByOrderKey(string orderKey);

        /// <summary>
        /// Queries the sales db using the parameters supplied.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>The <see cref="IEnumerable{Sale}"/>.</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, UriTemplate = "QuerySales")]
        IEnumerable<Sale> QuerySales(QuerySalesParameters query);

        /// <summary>
        /// Add a production order to the OrdersDb.
        /// </summary>
        /// <param name="productionOrder">
        /// The production orders.
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "StoreProductionOrder")]
        void StoreProductionOrder(ProductionOrder productionOrder);

        /// <summary>
        /// The store production order bulk.
        /// </summary>
        /// <param name="productionOrders">
        /// The production orders.
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "StoreProductionOrders")]
        void StoreProductionOrders(IEnumerable<ProductionOrder> productionOrders);

        /// <summary>
        /// Remove a production order from the database.
        /// </summary>
        /// <param name="productionOrder">
        /// The production order.
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "DeleteProductionOrder")]
        void DeleteProductionOrder(ProductionOrder productionOrder);

        /// <summary>
        /// Remove a production order from the database based in the key to the production order and the restaurant area
        /// of the object.
        /// </summary>
        /// <param name="productionOrders">
        /// The production Orders.
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "DeleteProductionOrders")]
        void DeleteProductionOrders(IEnumerable<ProductionOrder> productionOrders);

        /// <summary>
        /// The get production order.
        /// </summary>
        /// <param name="orderKey">
        /// The order key.
        /// </param>
        /// <param name="restaurantArea">
        /// The restaurant area.
        /// </param>
        /// <returns>
        /// The <see cref="ProductionOrder"/>.
        /// </returns>
        [OperationContract]
        [WebGet]
        ProductionOrder GetProductionOrder(string orderKey, string restaurantArea);

        /// <summary>
        /// Queries the number of transactions per period of time.
        /// </summary>
        /// <param name="begin">The begin.</param>
        /// <param name="end">The end.</param>
        /// <returns>The <see cref="int"/>.</returns>
        [OperationContract]
        [WebGet]
        int TransactionCountPerPeriod(System.DateTime begin, System.DateTime end);

        /// <summary>
        /// The transaction count per week.
        /// </summary>
        /// <param name="date">
        /// The date.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [OperationContract]
        [WebGet]
        int TransactionCountPerWeek(System.DateTime date);

        /// <summary>
        /// The transaction count per month.
        /// </summary>
        /// <param name="date">
        /// The date.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [OperationContract]
        [WebGet]
        int TransactionCountPerMonth(System.DateTime date);
    }
}
