/*
 * Totals a drive-thru hourly sales sequence into one summary and exposes per-transaction averages
 * for the whole period. The constructor folds every hourly item into a single sum and copies its
 * fields. The averages are computed on each read from those totals, so they are weighted by TC
 * rather than averaged hour by hour, and setting a settable total later changes them.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using System;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruHourly
{
    public class TotalSaleByHour
    {
        public int TC { get; }

        public decimal ProductSale { get; }

        public decimal AccumulatedSalesAverage { get; }
        public int OverPresentationPreset { get; }
        public int OverTotalPreset { get; }
        public int HoldQuantity { get; set; }
        public int Cars { get; set; }

        /// <summary>
        /// Example: UntilStore 300 over TC 4 gives 75.00; TC 0 yields 0 for this and the other
        /// TC-based averages.
        /// </summary>
        public decimal OrderTakingTimeAverage
        {
            get { return Math.Round(TC > 0 ? UntilStore / TC : 0.00M, 2); }
        }

        public decimal LeadTimeAverage
        {
            // Uses the gap between cumulative marks, e.g. UntilRecall 500 minus UntilStore 300
            // over TC 4 gives 50.00.
            get { return Math.Round(TC > 0 ? (UntilRecall - UntilStore) / TC : 0.00M, 2); }
        }

        public decimal CashieringTimeAverage
        {
            get { return Math.Round(TC > 0 ? (UntilCloseDrawer - UntilRecall) / TC : 0.00M, 2); }
        }

        public decimal TotalTime { get; set; }

        public decimal TotalTimeAverage
        {
            get { return Math.Round(TC > 0 ? TotalTime / TC : 0.00M, 2); }
        }

        public int HoldTime { get; }

        public decimal HoldAvarage
        {
            // Divides by held transactions, not by TC: HoldTime 50 over HoldQuantity 4 gives
            // 12.50, and zero holds give 0.
            get { return Math.Round(HoldQuantity > 0 ? Convert.ToDecimal(HoldTime) / Convert.ToDecimal(HoldQuantity) : 0.00M, 2); }
        }

        public decimal UntilCloseDrawer { get; set; }
        public decimal UntilRecall { get; set; }
        public decimal UntilStore { get; set; }

        public decimal PresentTimeAverage
        {
            // Averages what remains of TotalTime after the cashiering mark, e.g. 600 minus 520
            // over TC 4 gives 20.00.
            get { return Math.Round(TC > 0 ? (TotalTime - UntilCloseDrawer) / TC : 0.00M, 2); }
        }

        public int TotalOepeA { get; }

        public decimal PFWD
        {
            // Share of transactions held, e.g. 3 held of TC 12 gives 0.25.
            get { return (TC > 0 ? ((decimal)HoldQuantity / TC) : 0.00M).Round(2); }
        }

        public decimal UntilServe { get; }

        public decimal OEPE
        {
            // Leaves out order-taking time, unlike TotalLeadTime, and is rounded to zero decimal
            // places.
            get { return (LeadTimeAverage + CashieringTimeAverage + PresentTimeAverage).Round(0); }
        }

        public decimal TotalLeadTime
        {
            get { return (OrderTakingTimeAverage + LeadTimeAverage + CashieringTimeAverage + PresentTimeAverage).Round(2); }
        }

        public decimal OepeA
        {
            // Rounded as a fraction and then scaled to a percentage, e.g. TotalOepeA 3 over TC 4
            // gives 0.75 and then 75. TotalOepeA counts reduced elements while TC sums tc
            // attributes.
            get { return (TC > 0 ? ((decimal)TotalOepeA / TC) : 0.00M).Round(2) * 100; }
        }
        public TotalSaleByHour(SalesByHour sales)
        {
            // Enumerates sales.Values once; starting from a zero item, an empty sequence leaves
            // every total and average at zero.
            var total = sales.Values.Aggregate(default(SaleByHourItem), (accumulated, current) =>
                new SaleByHourItem(
                    accumulated.TC + current.TC,
                    accumulated.ProductSale + current.ProductSale,
                    accumulated.OverPresentationPreset + current.OverPresentationPreset,
                    accumulated.OverTotalPreset + current.OverTotalPreset,
                    accumulated.HoldQuantity + current.HoldQuantity,
                    accumulated.HoldTime + current.HoldTime,
                    accumulated.UntilStore + current.UntilStore,
                    accumulated.UntilRecall + current.UntilRecall,
                    accumulated.UntilCloseDrawer + current.UntilCloseDrawer,
                    accumulated.UntilServe + current.UntilServe,
                    accumulated.TotalTime + current.TotalTime,
                    accumulated.Cars + current.Cars,
                    accumulated.TotalOepeA + current.TotalOepeA));

            HoldTime = total.HoldTime;
            TC = total.TC;
            ProductSale = total.ProductSale;
            AccumulatedSalesAverage = total.AccumulatedSalesAverage;
            OverPresentationPreset = total.OverPresentationPreset;
            OverTotalPreset = total.OverTotalPreset;
            HoldQuantity = total.HoldQuantity;
            UntilStore = total.UntilStore;
            UntilRecall = total.UntilRecall;
            UntilCloseDrawer = total.UntilCloseDrawer;
            UntilServe = total.UntilServe;
            TotalTime = total.TotalTime;
            Cars = total.Cars;
            TotalOepeA = total.TotalOepeA;
        }
    }
}
