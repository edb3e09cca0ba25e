/*
 * Computes, for each product, the units sold per 1000 of totalTc. UnitsPerThousandReduce gets
 * products from ProductUptReduce when a sale time is given, or from ProductReduce otherwise, and
 * maps each one to a UnitsPerThousand. UnitsPerThousandTotal then sums sales, quantity and value
 * across those items.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix {
    using Mapping;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public struct UnitsPerThousand {
        public UnitsPerThousand(ProductInfo productInfo, decimal sales, Int32 quantity, decimal value) {
            ProductInfo = productInfo;
            Sales = sales;
            Quantity = quantity;
            Value = value;
        }

        /// <summary>
        /// Chaining to this() leaves Value at zero when totalTc is not positive, which also avoids
        /// dividing by zero.
        /// </summary>
        public UnitsPerThousand(Product product, Int32 totalTc) : this() {
            ProductInfo = product.ProductInfo;
            Sales = product.Amount;
            Quantity = product.Sold;


            // For example, totalTc 250 and Quantity 5 give 1000/250 × 5 = 20.
            if (totalTc > 0)
                Value = (1000M / totalTc) * Quantity;
        }

        public ProductInfo ProductInfo { get; }
        public decimal Sales { get; }
        public Int32 Quantity { get; }
        public decimal Value { get; }
    }

    public class UnitsPerThousandReduce : IReduce {
        public IEnumerable<UnitsPerThousand> Value { get; set; }

        public UnitsPerThousandReduce(IProductMap mapper, ReadOnlyCollection<ProductInfo> productsInfo, Int32 totalTc, TimeSpan saleTime) {
            var products = mapper.Reduce<ProductUptReduce>(productsInfo, saleTime).Value;

            // Select is deferred, so each enumeration of Value rebuilds the items.
            Value = products.Select(product => new UnitsPerThousand(product, totalTc));
        }

        public UnitsPerThousandReduce(IProductMap mapper, ReadOnlyCollection<ProductInfo> productsInfo, Int32 totalTc) {
            // Without a sale time, the plain ProductReduce is used with a zero total sale amount.
            var products = mapper.Reduce<ProductReduce>(productsInfo, 0.00M).Value;

            Value = products.Select(product => new UnitsPerThousand(product, totalTc));
        }
    }

    public class UnitsPerThousandTotal {
        public UnitsPerThousandTotal(IEnumerable<UnitsPerThousand> details) {
			var empty = new UnitsPerThousand();
            // The seed is an all-zero struct, so no details give zero totals. Value is summed per
            // product and is not recomputed from the summed quantity.
            ValueTotal = details.Aggregate(empty, (accumulated, current) => {
                decimal sales= accumulated.Sales + current.Sales;
                Int32 quantity = accumulated.Quantity + current.Quantity;
                decimal value = accumulated.Value + current.Value;
                return new UnitsPerThousand(default(ProductInfo), sales, quantity, value);
            });
        }

        public UnitsPerThousand ValueTotal { get; }
    }
}
