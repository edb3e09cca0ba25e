/*
 * Holds one product's mix figures: units sold, net amount, percent of a sale total, promotions,
 * waste and units used. Two constructors derive these from per-operation Item totals, with Used as
 * sold plus waste plus promotions; CalculateTotalPercent can later reset the percent, rounded to
 * one decimal.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    public sealed class Product
    {
        /// <summary>
        /// Stores the figures as given, without deriving Used from the others.
        /// </summary>
        public Product(ProductInfo productInfo = default(ProductInfo),
            int sold = 0,
            decimal amount = 0,
            decimal totalPercent = 0,
            int promotions = 0,
            int waste = 0,
            int used = 0)
        {
            ProductInfo = productInfo;
            Sold = sold;
            Amount = amount;
            TotalPercent = totalPercent;
            Promotion = promotions;
            Waste = waste;
            Used = used;
        }

        public Product(
            ProductInfo productInfo,
            Item sales,
            Item refunds,
            Item discounts,
            Item managerMeals,
            Item crewMeals,
            Item promotions,
            Item waste,
            decimal totalAmountSale)
        {
            this.ProductInfo = productInfo;
            // Meals, sales and discounts add to the count while refunds subtract, e.g. 2 + 1 + 10
            // + 1 - 3 gives 11.
            this.Sold = managerMeals.Quantity + crewMeals.Quantity + sales.Quantity + discounts.Quantity - refunds.Quantity;
            this.Amount = managerMeals.Amount + crewMeals.Amount + sales.Amount + discounts.Amount - refunds.Amount;
            this.Promotion = promotions.Quantity;
            this.Waste = waste.Quantity;
            this.Used = this.Sold + this.Waste + this.Promotion;

            // A zero or negative sale total leaves TotalPercent at 0; this percent is not rounded.
            if (totalAmountSale > 0)
            {
                this.TotalPercent = (this.Amount / totalAmountSale) * 100;
            }
        }

        /// <summary>
        /// Only meal and sales quantities are multiplied by totalSaleTypes, and totalRefunds
        /// replaces refunds in the count but not the amount: (1 + 1 + 10) times 2, plus 2, minus 3
        /// gives 23. Eight Items alone, or an int ninth argument, bind here rather than to the
        /// decimal overload.
        /// </summary>
        public Product(
            ProductInfo productInfo,
            Item sales,
            Item refunds,
            Item discounts,
            Item managerMeals,
            Item crewMeals,
            Item promotions,
            Item waste,
            int totalSaleTypes = 1,
            Item? totalRefunds = null)
        {
            totalRefunds = totalRefunds ?? refunds;

            this.ProductInfo = productInfo;
            this.Sold = ((managerMeals.Quantity + crewMeals.Quantity + sales.Quantity) * totalSaleTypes) + discounts.Quantity - totalRefunds.Value.Quantity;
            this.Amount = managerMeals.Amount + crewMeals.Amount + sales.Amount + discounts.Amount - refunds.Amount;
            this.Promotion = promotions.Quantity;
            this.Waste = waste.Quantity;
            this.Used = this.Sold + this.Waste + this.Promotion;
        }

        public ProductInfo ProductInfo { get; }

        public int Sold { get; }

        public decimal Amount { get; }

        public decimal TotalPercent { get; private set; }

        public int Promotion { get; }

        public int Waste { get; }

        public int Used { get; }

        /// <summary>
        /// Ignores a non-positive total; otherwise rounds half to even at one decimal, so 12.25
        /// becomes 12.2 and 12.35 becomes 12.4.
        /// </summary>
        public void CalculateTotalPercent(decimal totalAmount)
        {
            if (totalAmount > 0)
            {
                this.TotalPercent = System.Math.Round((this.Amount / totalAmount) * 100, 1, System.MidpointRounding.ToEven);
            }
        }
    }
}
