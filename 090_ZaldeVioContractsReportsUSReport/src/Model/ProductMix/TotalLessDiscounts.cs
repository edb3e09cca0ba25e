/*
 * Computes net sales as the family-group totals less the meal and other discounts.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix {
    using System.Collections.Generic;
    using System.Linq;

    public class TotalLessDiscounts {
        public decimal Value { get; private set; }

        public TotalLessDiscounts(IEnumerable<FamilyGroup> products, IEnumerable<FamilyGroup> nonProducts, ManagerMealTotalDiscount managerMealDiscount,
            EmployeeMealTotalDiscount employeeMealDiscount, OtherDiscounts otherDiscount) {
            // For example, products 1000 and non-products 200, less a manager discount of 50, an
            // employee discount of 30 and other discounts of 20, give 1100.
            Value = products.Sum(c => c.Total.Amount) + nonProducts.Sum(c => c.Total.Amount) -
                    managerMealDiscount.Amount - employeeMealDiscount.Value - otherDiscount.Value;
        }
    }
}
