/*
 * Totals the open orders by counting the rows of an Orders and summing their gross amounts.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenOrders {
    using System;
    using System.Linq;

    public class TotalOrders {

        public Int32 Quantity { get; }
        public decimal Amount { get; }

        public TotalOrders(Orders orders) {
            // The seed is default(Item), so no orders give zero quantity and zero amount.
            Item totals = orders.Values.Aggregate(default(Item), (accumulated, current) =>
                new Item(accumulated.Quantity + 1, accumulated.Amount + current.GrossAmount));
            Quantity = totals.Quantity;
            Amount = totals.Amount;
        }
    }
}
