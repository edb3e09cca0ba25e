/*
 * Service loyalty card details, copied one-to-one into LoyaltyData by AsLoyaltyData.
 */
namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models
{
    public class LoyaltyInfo
    {
        public string LoyaltyCardId { get; set; }
        public int LoyaltyCardType { get; set; }
        public int LoyaltyPointsBalance { get; set; }
        public bool RegisteredCustomer { get; set; }
    }
}
