/*
 * Immutable pair of discount amounts whose Total is summed once in the constructor, e.g. 1.50
 * value-meal plus 0.75 other gives 2.25; a default instance has all three at zero.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public struct Savings
    {
        public decimal ValueMealsDiscounts { get; }

        public decimal OtherDiscounts { get; }

        public decimal Total { get; }

        public Savings(decimal valueMealsDiscounts, decimal otherDiscounts)
        {
            ValueMealsDiscounts = valueMealsDiscounts;
            OtherDiscounts = otherDiscounts;
            Total = valueMealsDiscounts + otherDiscounts;
        }
    }
}
