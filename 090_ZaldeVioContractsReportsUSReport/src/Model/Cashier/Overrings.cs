/*
 * Reduces the void entries of cash details with OverringsReduce into an OverringItem and spreads
 * that struct across read-only properties.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class Overrings {
        public int Quantity {
            get;
        }

        public decimal Amount {
            get;
        }

        public Item Takeout {
            get;
        }

        public int TotalCount {
            get;
        }

        public int EatinTotalCount {
            get;
        }

        public Overrings (ICashDetailsSource mapper) {
            var overring = mapper.CashDetails ().Void ().Reduce<OverringsReduce> ().Value;
            // Quantity and Amount come from the Overring item's fields, while Takeout is kept as a
            // whole Item, so callers read the takeout quantity and amount through it.
            Quantity = overring.Overring.Quantity;
            Amount = overring.Overring.Amount;
            Takeout = overring.Takeout;
            // Both counts are copied unchanged from the reduced struct.
            TotalCount = overring.TotalCount;
            EatinTotalCount = overring.EatinTotalCount;
        }
    }
}
