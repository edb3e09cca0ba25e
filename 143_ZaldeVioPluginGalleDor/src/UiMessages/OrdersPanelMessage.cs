/*
 * Builds the "OrdersPanel" UI message from GalleDorState. It holds a list of order rows, the count
 * of orders not yet placed, and the keys of orders the UI may select.
 */
using System.Collections.Generic;
using ZaldeVio.Plugin.GalleDor.Model;
using System.Linq;
using ZaldeVio.Plugin.GalleDor.UiMessages.Model;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
    public class OrdersPanelMessage : LanrarelMessageBase
    {
        public List<OrderOrdersPanel> Orders;
        public List<string> SelectableOrdersKeys { get; set; }
        public int NotStartedOrdersCount;

        public OrdersPanelMessage(string nodeName, GalleDorState state)
            : base(nodeName, "OrdersPanel")
        {
            // OrderBy is stable, so orders run from the earliest StartDate, and orders with equal
            // StartDates keep their order from state.Orders.
            Orders = state.Orders
                .OrderBy((order) => order.StartDate)
                .Select((a) => new OrderOrdersPanel(a)).ToList();

            NotStartedOrdersCount = state.GetNotPlacedOrdersCount;
            SelectableOrdersKeys = state.SelectableOrdersKeys;
        }
    }
}
