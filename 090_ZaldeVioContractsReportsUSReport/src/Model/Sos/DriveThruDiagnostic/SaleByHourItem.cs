/*
 * Represents one hour of drive-thru diagnostic timing: a transaction count, a car count and
 * cumulative stage marks, from which the constructor derives whole-number per-transaction averages
 * for each stage and their sum. Because the marks are cumulative, each stage average divides the
 * gap between consecutive marks by TC.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruDiagnostic
{
    public struct SaleByHourItem
    {
        public SaleByHourItem(TimeSpan time)
            : this()
        {
            Time = time;
        }

        public SaleByHourItem(int tC, int overTotalPreset, decimal untilStore,decimal untilRecall,decimal untilCloseDrawer, decimal totalTime, int cars, TimeSpan time = default(TimeSpan))
            : this(time)
        {
            TC = tC;
            Cars = cars;
            TotalTime = totalTime;
            OverTotalPreset = overTotalPreset;
            UntilStore = untilStore;
            UntilRecall = untilRecall;
            UntilCloseDrawer = untilCloseDrawer;

            // With TC 0 the averages and PosTime stay zero. Example with TC 3, untilStore 120,
            // untilRecall 300, untilCloseDrawer 360, totalTime 420: order taking 40, lead 60,
            // cashiering 20, present 20, PosTime 140.
            if (tC > 0)
            {
                OrderTakingTimeAverage = Math.Round(untilStore / tC);
                LeadTimeAverage = Math.Round((untilRecall - untilStore)/tC);
                CashieringTimeAverage = Math.Round((untilCloseDrawer - untilRecall)/tC);
                // Present time is zero when totalTime does not exceed untilCloseDrawer; Math.Round
                // on decimal rounds halves to even.
                PresentTimeAverage = Math.Round(totalTime > untilCloseDrawer ? (totalTime - untilCloseDrawer) / tC : 0.00M);
                PosTime = OrderTakingTimeAverage + LeadTimeAverage + CashieringTimeAverage + PresentTimeAverage;
            }
        }

        public int OverTotalPreset { get; }

        public decimal UntilStore { get; }

        public decimal UntilRecall { get; }

        public decimal UntilCloseDrawer { get; }
        public decimal OrderTakingTimeAverage { get;}
        public decimal LeadTimeAverage { get; }
        public decimal CashieringTimeAverage { get;  }
        public decimal PresentTimeAverage { get; }
        public decimal PosTime { get; }
        public TimeSpan Time { get; }
        public int TC { get; }
        public int Cars { get; }
        public decimal TotalTime { get; }
    }
}
