using System.ServiceModel;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.CheckoutCoupon
{
    /// <summary>
    /// Binds the coupon service contract to ServiceBase and leaves every operation abstract, so a
    /// concrete server must supply generation, lookup, validation, redemption and cancellation.
    /// </summary>
    public abstract class CheckoutCouponServerBase : ServiceBase, ICheckoutCouponServer
    {
        public abstract CheckoutCouponData GenerateCheckoutCoupon(GenerateCheckoutCouponRequest request);

        public abstract CheckoutCouponData GetCheckoutCoupon(string couponCode);
        public abstract CheckoutCouponData RedeemCheckoutCoupon(string couponCode, int storeId);
        public abstract CheckoutCouponData ValidateCheckoutCoupon(string couponCode, int storeId);

        public abstract void CancelCheckoutCoupon(string couponCode);

    }
}
