/*
 * Copies service loyalty details into the POS LoyaltyData contract one field at a time.
 */
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class LoyaltyInfoExtensions
    {
        public static LoyaltyData AsLoyaltyData(this LoyaltyInfo loyaltyInfo)
        {
            // A null source gives null, so customers without loyalty info still map.
            if (loyaltyInfo == null)
            {
                return null;
            }

            // RegisteredCustomer maps to the contract property RegisterdCustomer.
            return new LoyaltyData
            {
                LoyaltyCardId = loyaltyInfo.LoyaltyCardId,
                LoyaltyCardType = loyaltyInfo.LoyaltyCardType,
                LoyaltyPointsBalance = loyaltyInfo.LoyaltyPointsBalance,
                RegisterdCustomer = loyaltyInfo.RegisteredCustomer
            };
        }
    }
}
