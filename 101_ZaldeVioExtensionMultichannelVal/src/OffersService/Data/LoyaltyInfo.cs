/*
 * Holds a customer's loyalty card and points data, sent as the loyaltyInfo member of CustomerInfo.
 */
namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    /// <summary>
    /// Has no DataContract attributes, so serializers use these lower-case property names exactly
    /// as written.
    /// </summary>
    public class LoyaltyInfo
    {
        public string loyaltyCardId { get; set; }

        public int loyaltyCardType { get; set; }

        public int loyaltyPointsBalance { get; set; }

        public bool registeredCustomer { get; set; }
    }
}
