/*
 * Base for item kinds that fix production codes and decide how a receipt line shows quantity and
 * amount; subclasses override the virtual defaults.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public abstract class OrderItemType
    {
        public abstract int ProductionAction { get; }
        public abstract int SpecialModifier { get; }

        public virtual bool IsGrill { get { return false; } }

        public virtual string GetQuantityDescription(int quantity)
        {
            // Quantity 3 gives "3 "; zero or a negative quantity gives no prefix.
            return quantity <= 0 ? string.Empty : quantity + " ";
        }

        public virtual bool ShowAmount(OrderItem item)
        {
            return item.Level == 0 || item.TotalPrice > decimal.Zero;
        }

        public virtual decimal GetTotalPrice(OrderItem item)
        {
            return item._totalPrice;
        }
    }
}
