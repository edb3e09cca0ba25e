/*
 * Sorts a RequestException into outcome checks by its ErrorCode. Every check returns false for a
 * null exception, so the result of an "as" cast can be passed in directly.
 */
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Exceptions;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class RequestExceptionExtensions
    {
        public static bool IsCouponNotFound(this RequestException requestException)
        {
            // A missing coupon and a missing offer both count as not found.
            return requestException != null && (
                requestException.ErrorCode == ErrorCode.CouponNotFound ||
                requestException.ErrorCode == ErrorCode.OfferNotFound);
        }

        public static bool IsInvalidLoyaltyCard(this RequestException requestException)
        {
            return requestException != null && (requestException.ErrorCode == ErrorCode.InvalidLoyaltyCard);
        }

        public static bool IsInactiveCard(this RequestException requestException)
        {
            return requestException != null && (requestException.ErrorCode == ErrorCode.InactiveLoyaltyCard);
        }

        public static bool IsInvalidCoupon(this RequestException requestException)
        {
            // InvalidReward counts as an invalid coupon; Unknown and CouponNotRedeemed match none
            // of these checks.
            return requestException != null && (requestException.ErrorCode == ErrorCode.InvalidReward);
        }
    }
}
