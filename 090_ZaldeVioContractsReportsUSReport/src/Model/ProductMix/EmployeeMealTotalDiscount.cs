/*
 * Adds two meal-discount reducer totals and subtracts the summed crewAmount, which arrives through
 * the parameter named managerCoupon; for example 10.00 + 4.00 - 3 gives 11.00.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    public class EmployeeMealTotalDiscount
    {
        public decimal Value { get; }

        public EmployeeMealTotalDiscount(
            ProductMealDiscountReduce products,
            ProductMealDiscountReduce nonProducts,
            CrewAmount managerCoupon)
        {
            this.Value = products.Value + nonProducts.Value - managerCoupon.Value;
        }
    }
}
