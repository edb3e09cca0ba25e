/*
 * Order status: an integer track, an optional sale status and a description.
 */
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Contracts.ORB.Model
{
    public class OrderStatus
    {
        public int Track { get; set; }
        public Np6SaleStatus? CurrentOrderStatus { get; set; }
        public string Description { get; set; }
    }
}
