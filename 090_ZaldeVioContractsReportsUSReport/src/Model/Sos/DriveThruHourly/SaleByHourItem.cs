/*
 * Holds one drive-thru time slot's summed service-time totals and derives per-transaction averages
 * from them on read. The running-total fields grow stage by stage: order taking, recall, close
 * drawer, then total. Each stage's duration is one total minus the one before it, divided by TC.
 * For example, TC 4, UntilStore 40 and UntilRecall 100 give an OrderTakingTimeAverage of 10 and a
 * LeadTimeAverage of 15. Each average falls back to 0 when its divisor is 0, and the Round(2)
 * extension applies to all of them. The time-only constructor gives an all-zero slot that still
 * carries its clock time.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruHourly
{
	public struct SaleByHourItem
	{
        public SaleByHourItem(TimeSpan time) : this()
        {
            Time = time;
        }

        /// <summary>
        /// TotalOepeA and Time are optional, so callers that omit them get 0 and a zero TimeSpan.
        /// </summary>
        public SaleByHourItem(int tC, decimal productSale, int overPresentationPreset, int overTotalPreset, int holdQuantity, 
            int holdTime, decimal untilStore, decimal untilRecall, decimal untilCloseDrawer, decimal untilServe, decimal totalTime, int cars,
            int totalOepeA = 0, TimeSpan time = new TimeSpan())
        {
            TC = tC;
            ProductSale = productSale;
            OverPresentationPreset = overPresentationPreset;
            OverTotalPreset = overTotalPreset;
            
            HoldQuantity = holdQuantity;
            UntilStore = untilStore;
            UntilRecall = untilRecall;
            
            UntilCloseDrawer = untilCloseDrawer;
            Cars = cars;
            HoldTime = holdTime;
            UntilServe = untilServe;
            TotalTime = totalTime;

            TotalOepeA = totalOepeA;
            Time = time;
        }

        public TimeSpan Time { get; }
        public int TC { get; }
        public decimal ProductSale { get; }
        public decimal AccumulatedSalesAverage => (TC > 0 ? ProductSale / TC : 0.00m).Round(2);
        public int OverPresentationPreset { get; }
        public int OverTotalPreset { get; }
       
        /// <summary>
        /// HoldQuantity is the one property here with a setter, so it can change after
        /// construction.
        /// </summary>
        public int HoldQuantity { get; set; }
        public decimal UntilStore { get; }
        public decimal UntilRecall { get; }
       
        public decimal UntilCloseDrawer { get; }
        public int Cars { get; }
        public int HoldTime { get; }
        public decimal TotalTime { get; }

        public decimal OrderTakingTimeAverage => (TC > 0 ? UntilStore / TC : 0.00m).Round(2);
        public decimal LeadTimeAverage => (TC > 0 ? (UntilRecall - UntilStore) / TC : 0.00m).Round(2);
        public decimal CashieringTimeAverage => (TC > 0 ? (UntilCloseDrawer - UntilRecall) / TC : 0.00m).Round(2);
        public decimal PresentTimeAverage => (TC > 0 ? (TotalTime - UntilCloseDrawer) / TC : 0.00m).Round(2);
        public decimal TotalTimeAverage => (TC > 0 ? TotalTime / TC : 0.00m).Round(2);
        /// <summary>
        /// This divides by HoldQuantity rather than TC, so it is the mean hold time per held order.
        /// </summary>
        public decimal HoldAverage => (HoldQuantity > 0 ? (decimal)HoldTime / HoldQuantity : 0.00m).Round(2);

        /// <summary>
        /// Held orders per transaction. For example, 3 holds over 12 TC gives 0.25.
        /// </summary>
        public decimal PFWD => (TC > 0 ? (decimal)HoldQuantity / TC : 0.00m).Round(2);
        
        public decimal UntilServe { get; }
        /// <summary>
        /// Order taking is left out. The lead average is first rounded to a whole number by
        /// Math.Round, which rounds halves to even, so 15.5 becomes 16. Cashiering and present
        /// averages are added unrounded, and the sum is then rounded to 0 places.
        /// </summary>
        public decimal OEPE => (Math.Round(LeadTimeAverage, 0) + CashieringTimeAverage + PresentTimeAverage).Round(0);
        
        /// <summary>
        /// Unlike OEPE, this includes order taking and rounds no part before summing.
        /// </summary>
        public decimal TotalLeadTime => (OrderTakingTimeAverage + LeadTimeAverage + CashieringTimeAverage + PresentTimeAverage).Round(2);
      
        public int TotalOepeA { get; }

        /// <summary>
        /// The ratio is rounded to 2 places before scaling, so the result moves in whole-percent
        /// steps. For example, 7 of 9 gives 0.777…, which rounds to 0.78 and becomes 78.
        /// </summary>
        public decimal OepeA => ((TC > 0 ? (decimal)TotalOepeA / TC : 0.00m).Round(2) * 100);
    }
}
