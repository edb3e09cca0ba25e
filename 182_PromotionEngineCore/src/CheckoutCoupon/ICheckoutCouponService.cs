using System;

namespace PromotionEngine.Core.CheckoutCoupon
{
    /// <summary>
    /// Codes must round-trip: ExtractCheckoutCoupon on a code from GenerateCode should give back
    /// the same store, date, sequence and any-store flag. Changing the encoding stops existing
    /// printed codes from decoding.
    /// </summary>
    public interface ICheckoutCouponService
    {
        /// <summary>
        /// Generates a checkout coupon scannable string based on the given parameters that uniquely identifies a checkout coupon in the system.
        /// Each instance of a checkout coupon with unique parameters will have a unique coupon code from which those same parameters can be reverse engineered.
        /// </summary>
        string GenerateCode(int storeId, DateTime creationDate, int seqId, bool anyStore);

        /// <summary>
        /// Extracts the parameters of the checkout coupon from the specified code.
        /// </summary>
        CheckoutCouponInfo ExtractCheckoutCoupon(string couponCode);

        /// <summary>
        /// Determines if a store id should be considered an exception based on the storeId and the couponStoreId
        /// </summary>
        bool IsValidStoreId(int couponStoreId, int storeId);
    }
}
