/*
 * Adds two meal-discount reducer totals and subtracts the summed couponAmount, passed as
 * managerCoupon; for example 12.50 + 2.50 - 5 gives 10.00.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    public class ManagerMealTotalDiscount
    {
        public decimal Amount { get; }

        public ManagerMealTotalDiscount(
            ProductMealDiscountReduce products,
            ProductMealDiscountReduce nonProducts,
            CouponAmount managerCoupon)
        {
            this.Amount = products.Value + nonProducts.Value - managerCoupon.Value;
        }
    }
}
