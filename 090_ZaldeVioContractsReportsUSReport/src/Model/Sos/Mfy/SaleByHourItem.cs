/*
 * Holds one make-line time slot: transactions, items, the summed serve time and the counts over 50
 * and under 25. It derives two averages on read. Both divide by TC, fall back to 0 when TC is 0,
 * and round to 2 places.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Mfy
{
	public struct SaleByHourItem
	{
        public SaleByHourItem(TimeSpan time) : this()
        {
            Time = time;
        }

        /// <summary>
        /// Time is optional and set through the chained constructor.
        /// </summary>
        public SaleByHourItem(int tC, int itemsCount, decimal untilServe, int over50Time, int under25Time, TimeSpan time = new TimeSpan()) : this(time)
        {
            TC             = tC;
            UntilServe     = untilServe;
            ItemsCount     = itemsCount;
            Over50Time     = over50Time;
            Under25Time    = under25Time;
        }

        public decimal UntilServe { get; }
        public int ItemsCount { get; }
        public TimeSpan Time { get; }
        public int TC { get; }
        public int Over50Time { get; }
        public int Under25Time { get; }

        /// <summary>
        /// For example, 30 items over 12 TC gives 2.5.
        /// </summary>
        public decimal ItemsAverage => Math.Round(TC > 0 ? (decimal)ItemsCount / TC : 0.00m, 2);

        /// <summary>
        /// The mean summed serve time per transaction.
        /// </summary>
        public decimal TakingTimeAverage => Math.Round(TC > 0 ? UntilServe / TC : 0.00m, 2);
	}
}
