/*
 * Combines the product and non-product summaries into a grand total, after giving each its share
 * of the combined amount.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix {
    public class Summary {
        public Product Products { get; }

        public Product NonProducts { get; }

        public Product Total { get; }

        public Summary(Product productSummary, Product nonProductSummary) {
            Products = productSummary;
            NonProducts = nonProductSummary;

            var totalProductMixAmount = productSummary.Amount + nonProductSummary.Amount;
            // Both calls use the same combined amount, so the two shares are measured against one
            // base.
            Products.CalculateTotalPercent(totalProductMixAmount);
            NonProducts.CalculateTotalPercent(totalProductMixAmount);

            // Total has no ProductInfo. Each of its figures, TotalPercent included, is the sum of
            // the two parts as read after the calls above.
            Total = new Product(
                default(ProductInfo),
                productSummary.Sold + nonProductSummary.Sold,
                productSummary.Amount + nonProductSummary.Amount,
                productSummary.TotalPercent + nonProductSummary.TotalPercent,
                productSummary.Promotion + nonProductSummary.Promotion,
                productSummary.Waste + nonProductSummary.Waste,
                productSummary.Used + nonProductSummary.Used
            );
        }
    }
}
