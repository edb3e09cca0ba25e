/*
 * Service error categories; Unknown is zero, so an unset code reads as Unknown.
 */
namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models
{
    public enum ErrorCode
    {
        Unknown,
        CouponNotFound,
        OfferNotFound,
        InvalidLoyaltyCard,
        InactiveLoyaltyCard,
        InvalidReward,
        CouponNotRedeemed
    }
}
