/*
 * Holds one front-counter time slot's summed totals: transactions, sales, preset counts and
 * running time totals for each service stage. It also holds two values that SalesByHour fills in:
 * a count of records that met the service target, and a running sales subtotal. The averages are
 * computed on read and divided by TC, with 0 when TC is 0. Stage averages subtract consecutive
 * running totals, for example close drawer minus total for cashiering. Every derived value is
 * rounded by the Round extension.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.FrontCounter
{
	public struct SaleByHourItem
	{
        public SaleByHourItem(TimeSpan time) : this()
        {
            Time = time;
        }

        /// <summary>
        /// The chained call sets Time first, and this body then fills every other field.
        /// </summary>
        public SaleByHourItem(int tC, decimal productSale, int overPresentationPreset, int overTotalPreset, decimal untilTotal, decimal untilCloseDrawer, decimal untilServe, 
            decimal untilDeliver, decimal totalTime, int totalServiceA = 0, decimal accumulated = 0.00m, TimeSpan time = new TimeSpan()) : this(time)
        {
            TC = tC;
            ProductSale = productSale;
            OverPresentationPreset = overPresentationPreset;
            OverTotalPreset = overTotalPreset;
            UntilTotal = untilTotal;
            UntilCloseDrawer = untilCloseDrawer;
            UntilServe = untilServe;
            UntilDeliver = untilDeliver;
            TotalTime = totalTime;
            TotalServiceA = totalServiceA;
            Accumulated = accumulated;
        }

        public TimeSpan Time { get; }
        public int TC { get; }
        public decimal ProductSale { get; } 
        public int OverPresentationPreset { get; }
        public int OverTotalPreset { get; }
        public decimal UntilTotal { get; }
        public decimal UntilCloseDrawer { get; }
        public decimal UntilServe { get; }
        public decimal UntilDeliver { get; }
        public decimal TotalTime { get; }
        /// <summary>
        /// SalesByHour carries this running sales total from slot to slot. It is not the slot's own
        /// sales.
        /// </summary>
        public decimal Accumulated { get; set; }
        public int TotalServiceA { get; set; }

        /// <summary>
        /// Rounded to 2 places; zero when TC is 0 or the deliver total does not exceed the serve
        /// total.
        /// </summary>
        public decimal Orb => ((TC > 0 && UntilDeliver > UntilServe) ? ((UntilDeliver - UntilServe) / TC) : 0.00m).Round(2);
        public decimal AccumulatedSalesAverage => (TC > 0 ? ProductSale / TC : 0.00m).Round(2);
        /// <summary>
        /// UntilTotal is the first running total, so order taking needs no subtraction.
        /// </summary>
        public decimal OrderTakingTimeAverage => (TC > 0 ? UntilTotal / TC : 0.00m).Round(2);
        public decimal CashieringTimeAverage => (TC > 0 ? (UntilCloseDrawer - UntilTotal) / TC : 0.00m).Round(2);
        /// <summary>
        /// Like Orb, this relies on the serve/close-drawer comparison as well as TC; equal or
        /// reversed totals, or TC of 0, yield 0.
        /// </summary>
        public decimal PresentTimeAverage => ((TC > 0 && UntilServe > UntilCloseDrawer) ? (UntilServe - UntilCloseDrawer)/TC : 0.00m).Round(2);
        public decimal TotalTimeAverage => (TC > 0 ? TotalTime / TC : 0.00m).Round(2);

        /// <summary>
        /// 100 * TotalServiceA / TC is integer division done before the decimal cast, so 2 of 3
        /// gives 66, not 66.67.
        /// </summary>
        public decimal ServiceA => (TC != 0 ? (decimal)(100 * TotalServiceA / TC) : 0.00m).Round(0);
    }
}
