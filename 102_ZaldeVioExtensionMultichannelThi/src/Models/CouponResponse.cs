/*
 * Service reply holding a customer and an offer; either may be null.
 */
namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models
{
    public class CouponResponse
    {
        public Customer CustomerInfo { get; set; }
        public OfferInfo OfferInfo { get; set; }
    }
}
