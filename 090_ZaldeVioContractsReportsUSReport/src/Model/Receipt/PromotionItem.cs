/*
 * Represents a promotion as an order item that groups its detail items under a trimmed name, with
 * zero prices and fixed constant arguments for every other field.
 */
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public sealed class PromotionItem : OrderItem
    {
        public PromotionItem(string name, IEnumerable<OrderItem> details) :
            base(FamilyGroupEnum.BreakfastEntree, 0, 0, name.Trim(), decimal.Zero, decimal.Zero, 0, ProductAction.NORMAL, ProductType.NORMAL, 0, OrderItemTypes.Promotion, 0, 0, -1, false, 0, 0, false, false, GrillReason.Off, details, decimal.Zero, "", null, false)
        { }
    }
}
