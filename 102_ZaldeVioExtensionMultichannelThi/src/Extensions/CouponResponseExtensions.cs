/*
 * Maps a service coupon response into the POS CustomerData contract and passes the loyalty and
 * offer parts to their own converters.
 */
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class CouponResponseExtensions
    {
        public static CustomerData AsCustomerData(this CouponResponse couponResponse)
        {
            // A missing response or missing customer gives null instead of a partly filled object.
            if (couponResponse == null || couponResponse.CustomerInfo == null)
            {
                return null;
            }

            // Id and ServerId both take the numeric customer id, and both derived display names
            // are the accent-stripped name, e.g. "José" becomes "Jose"; a null name, loyalty or
            // offer maps to null.
            var customerData = new CustomerData
            {
                TagId = null,
                Id = couponResponse.CustomerInfo.CustomerId,
                ServerId = couponResponse.CustomerInfo.CustomerId,
                Email = couponResponse.CustomerInfo.Email,
                DisplayName = couponResponse.CustomerInfo.DisplayName,
                DisplayNameAnsi = couponResponse.CustomerInfo.DisplayName.RemoveDiacritics(),
                DisplayNameByLayout = couponResponse.CustomerInfo.DisplayName.RemoveDiacritics(),
                LoyaltyInfo = couponResponse.CustomerInfo.LoyaltyInfo.AsLoyaltyData(),
                SelectedOffer = couponResponse.OfferInfo.AsOfferData()
            };

            return customerData;
        }
    }
}
