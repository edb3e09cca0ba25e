/*
 * Holds one hour's totals for one channel as an immutable value and derives per-transaction
 * averages from them on every read. Omitting the time leaves it at TimeSpan.Zero, and a default
 * instance reports zero for every count and average.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Cbb
{
    public struct SaleByHourItem
    {
        public SaleByHourItem(TimeSpan time)
            : this()
        {
            Time = time;
        }

        public SaleByHourItem(int tC, decimal productSale, int itemsCount, decimal untilServe, int overTotalTime, int underTotalTime, TimeSpan time = default(TimeSpan))
            : this(time)
        {
            TC = tC;
            ProductSale = productSale;
            ItemsCount = itemsCount;
            UntilServe = untilServe;
            OverTotalTime = overTotalTime;
            UnderTotalTime = underTotalTime;
        }

        public decimal ProductSale { get; }

        public decimal UntilServe { get; }

        public int ItemsCount { get; }

        public decimal ItemsAverage
        {
            // Rounds to two places: 7 items over TC 3 gives 2.33, and TC 0 yields 0 instead of
            // dividing by zero.
            get { return Math.Round(TC > 0 ? (decimal)ItemsCount / TC : 0.00M, 2); }
        }

        public decimal TakingTimeAverage
        {
            // Same rule over UntilServe, e.g. 100 over TC 3 gives 33.33.
            get { return Math.Round(TC > 0 ? UntilServe / TC : 0.00M, 2); }
        }

        public TimeSpan Time { get; }

        public int TC { get; }
        public int OverTotalTime { get; }

        public int UnderTotalTime { get; }
    }
}
