using System.Collections.Generic;

namespace ZaldeVio.Plugin.ORB.Services.Order
{
    /// <summary>
    /// The orders the board shows; written from OrderService, its only implementation.
    /// </summary>
    public interface IOrderService
    {
        IList<Contracts.ORB.Model.Order> Orders { get; }
        void StartFilters();
        bool InsertOrUpdateOrder(Contracts.ORB.Model.Order order);
        void BumpOrders(int timeToBeBumped, string orderStatus);
        void ClearOrders();
    }
}
