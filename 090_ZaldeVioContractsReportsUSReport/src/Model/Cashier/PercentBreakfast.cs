/*
 * Gives breakfast net sales as a percentage of total net sales, rounded to two decimals.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class PercentBreakfast {
        private readonly decimal _precent;

        public decimal Amount {
            get {
                return _precent;
            }
        }

        public PercentBreakfast (decimal bFastNetAmount, TotalNetSales totalNetSales) {
            _precent = 0;
            // A zero or negative total leaves 0 and avoids dividing by zero; for example, 250 of
            // 1000 gives 25.00.
            if (totalNetSales.Amount > 0) {
                _precent = Math.Round (bFastNetAmount / totalNetSales.Amount * 100, 2);
            }
        }
    }
}
