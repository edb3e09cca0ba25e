/*
 * Totals the per-hour sales into a TC count and product sale, derives TotalAC as sale per TC, and
 * keeps the Accumulated value of the last hour.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
    using System;
    using System.Linq;

    public class TotalSaleByHour
    {
        public int TotalTC { get; }

        public decimal TotalProductSale { get; }

        /// <summary>
        /// Dividing by at least 1 avoids division by zero: 0 TCs give the sale itself, and 200.00
        /// over 40 gives 5.00.
        /// </summary>
        public decimal TotalAC => this.TotalProductSale / Math.Max(this.TotalTC, 1);

        public decimal LastAccumulated { get; set; }

        public TotalSaleByHour(SalesByHour sales)
        {
            var total = sales.Values.Aggregate(
                new Item(),
                (accumulated, current) => new Item(accumulated.Quantity + current.TC, accumulated.Amount + current.ProductSale));

            this.TotalTC = total.Quantity;
            this.TotalProductSale = total.Amount;
            this.LastAccumulated = sales.Values.LastOrDefault().Accumulated;
        }
    }
}
