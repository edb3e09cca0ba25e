/*
 * Service customer record; CustomerId fills both Id and ServerId of CustomerData.
 */
namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models
{
    public class Customer
    {
        public int CustomerId { get; set; }

        public string Email { get; set; }

        public string DisplayName { get; set; }

        public LoyaltyInfo LoyaltyInfo { get; set; }
    }
}
