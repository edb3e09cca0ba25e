/*
 * Plain data carrying a store id, offer id, customer id, country code, generic coupon code and an
 * Overridden flag.
 */
namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models
{
    public class RedeemRequest
    {
        public int StoreId { get; set; }
        public long OfferId { get; set; }
        public int CustomerId { get; set; }
        public string CountryCode { get; set; }
        public string GenericCouponCode { get; set; }
        public bool Overridden { get; set; }
    }
}
