/*
 * Sums every Product produced by ProductReduce into a single summary Product.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix {
    using Mapping;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class SummaryReduce : IReduce {
        public Product Value { get; }

        public SummaryReduce(IProductMap mapper, ReadOnlyCollection<ProductInfo> productsInfo) {
            // ProductReduce receives decimal.Zero as its total sale amount.
            var products = mapper.Reduce<ProductReduce>(productsInfo, decimal.Zero).Value;

            // With this zero seed, a mapper with no products yields an all-zero summary.
            Product empty = new Product(default(ProductInfo), 0, decimal.Zero, decimal.Zero, 0, 0, 0);
            Value = products.Aggregate(empty, (accumulated, current) => {
                Int32 sold = accumulated.Sold + current.Sold;
                decimal amount = accumulated.Amount + current.Amount;
                decimal totalPercent = accumulated.TotalPercent + current.TotalPercent;
                Int32 promotion = accumulated.Promotion + current.Promotion;
                Int32 waste = accumulated.Waste + current.Waste;
                Int32 used = accumulated.Used + current.Used;
                // Only these six figures are carried into the summary, and ProductInfo is left at
                // its default.
                return new Product(default(ProductInfo), sold, amount, totalPercent, promotion, waste, used);
            });
        }
    }
}
