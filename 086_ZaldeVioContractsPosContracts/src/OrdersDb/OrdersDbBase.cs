namespace ZaldeVio.Contracts.PosContracts.OrdersDb
{
    using System;
    using System.Collections.Generic;
    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// Base class for OrderDb field agent
    /// </summary>
    public abstract class OrdersDbBase : ServiceBase, IOrdersDb
    {
        /// <summary>
        /// Contract for storing and querying sales and production orders; each implementation
        /// supplies the storage.
        /// </summary>
        public abstract void StoreSale(Sale sale);

        public abstract Sale QuerySaleByOrderKey(string orderKey);

        public abstract IEnumerable<Sale> QuerySales(QuerySalesParameters query);

        public abstract void StoreProductionOrder(ProductionOrder productionOrder);

        public abstract void StoreProductionOrders(IEnumerable<ProductionOrder> productionOrders);

        public abstract void DeleteProductionOrder(ProductionOrder productionOrder);

        public abstract void DeleteProductionOrders(IEnumerable<ProductionOrder> productionOrders);

        /// <summary>
        /// A production order is identified by both its order key and its restaurant area, so the
        /// same key can exist once per area.
        /// </summary>
        public abstract ProductionOrder GetProductionOrder(string orderKey, string restaurantArea);

        /// <summary>
        /// Transaction count for a time period.
        /// </summary>
        /// <param name="begin">The begin date</param>
        /// <param name="end">The end date</param>
        /// <returns>Count</returns>
        public abstract int TransactionCountPerPeriod(DateTime begin, DateTime end);

        /// <summary>
        /// Transaction count for a week.
        /// </summary>
        /// <param name="date">Date of the week</param>
        /// <returns>Count</returns>
        public abstract int TransactionCountPerWeek(DateTime date);

        /// <summary>
        /// Transaction count for a month.
        /// </summary>
        /// <param name="date">Date of the month</param>
        /// <returns>Count</returns>
        public abstract int TransactionCountPerMonth(DateTime date);
    }
}
