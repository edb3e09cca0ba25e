/*
 * Carries the store, country and coupon code sent as the query of a coupon lookup.
 */
namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models
{
    public class CouponRequest
    {
        public int    StoreId           { get; set; }
        public string CountryCode       { get; set; }
        public string GenericCouponCode { get; set; }
        public bool   IsManual          { get; set; }
    }
}
