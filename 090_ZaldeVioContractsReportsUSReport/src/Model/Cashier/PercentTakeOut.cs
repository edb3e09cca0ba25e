/*
 * Gives take-out net sales as a percentage of total net sales, rounded to two decimals; when the
 * total is 0 or below, the result stays 0.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class PercentTakeOut {
        private readonly decimal _precent;

        public decimal Amount {
            get {
                return _precent;
            }
        }

        public PercentTakeOut (TotalNetSales totalNetSales, TakeOutNetSalesTotals takeOutNetSales) {
            _precent = 0;
            if (totalNetSales.Amount > 0) {
                // For example, 333 of 1000 gives 33.30; decimal Math.Round uses banker's rounding
                // at midpoints.
                _precent = Math.Round (takeOutNetSales.Amount / totalNetSales.Amount * 100, 2);
            }
        }
    }
}
