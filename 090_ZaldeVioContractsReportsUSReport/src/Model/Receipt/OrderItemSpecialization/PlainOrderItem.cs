/*
 * A visible order item labelled "Plain" that never carries a price: its total is zero, no amount
 * is shown, its grill reason is Plain and it starts with an empty Details list.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.OrderItemSpecialization
{
    public class PlainOrderItem : OrderItem
    {
        public PlainOrderItem() { Details = new List<OrderItem>(); }
        public override string GetQuantityDescription() { return "Plain"; }
        public override bool Hide => false;
        public override decimal TotalPrice => 0M;
        public override bool ShowAmount() => false;
        public override GrillReason GrillReason => GrillReason.Plain;
    }
}
