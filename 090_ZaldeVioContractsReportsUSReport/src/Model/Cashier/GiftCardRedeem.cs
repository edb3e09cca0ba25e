/*
 * Totals gift card tender entries in one pass into a redeemed quantity, a drawer amount and a
 * separate cash-out item. Every attribute read defaults to 0 when absent.
 */
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class GiftCardRedeem
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public Item CashOut { get; }

        public GiftCardRedeem(ITenderMap mapper)
        {
            var redeemed = mapper.WhereIdIn(TenderType.GIFT_CARD).Reduce(
                e => e.Aggregate(new {Quantity = 0, Amount = decimal.Zero, CashOut = new Item()}, (c, n) => new
                {
                    Quantity = c.Quantity + n.GetAttribute("qty", 0) +
                               n.GetAttribute("CashOutCount", 0),
                    Amount = c.Amount + n.GetAttribute("drawerAmount", 0m),
                    CashOut = new Item(c.CashOut.Quantity + n.GetAttribute("CashOutCount", 0),
                        c.CashOut.Amount + n.GetAttribute("CashOutAmount", 0m))
                }));
            Quantity = redeemed.Quantity;
            Amount = redeemed.Amount;
            CashOut = redeemed.CashOut;
        }
    }
}
