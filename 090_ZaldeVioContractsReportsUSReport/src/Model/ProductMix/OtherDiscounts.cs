/*
 * Sums five discount totals into one decimal: three meal-discount amounts plus the integer coupon
 * and crew totals, which widen to decimal, so 3.50 + 1.00 + 0.50 + 2 + 4 gives 11.00.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    public class OtherDiscounts
    {
        public decimal Value { get; }

        public OtherDiscounts(
            ProductMealDiscountReduce productsManagerMealDiscount,
            ProductMealDiscountReduce productsSaleManagerDiscount,
            ProductMealDiscountReduce nonProductsManagerDiscount,
            CouponAmount couponAmount,
            CrewAmount crewAmount)
        {
            this.Value = productsManagerMealDiscount.Value + productsSaleManagerDiscount.Value + nonProductsManagerDiscount.Value + couponAmount.Value + crewAmount.Value;
        }
    }
}
