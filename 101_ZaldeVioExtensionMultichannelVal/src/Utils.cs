namespace ZaldeVio.Extension.Multichannel.Vallero
{
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Contracts.PosContracts.Offers;
    using OffersService.Data;

    /// <summary>
    /// Maps the offers server's customer and offers to the POS contracts (086 Offers).
    /// </summary>
    public static class Utils
    {
        public static CustomerData MapCustomerOffersData(GetCustomerResponse response, string customerInfoLayout)
        {
            return response == null || response.Customer == null ? null : Map(response.Customer, new CustomerData(), customerInfoLayout);
        }

        public static CustomerDataWithOffers MapCustomerOffersData(GetCustomerWithOffersResponse response)
        {
            if (response == null || response.Customer == null) return null;
            var customer = Map(response.Customer, new CustomerDataWithOffers(), null);
            if (response.Customer.Offers != null) customer.Offers.AddRange(response.Customer.Offers.Select(MapOffer));
            return customer;
        }

        private static T Map<T>(CustomerInfo info, T customer, string customerInfoLayout) where T : CustomerData
        {
            customer.ServerId = info.Id;
            customer.TagId = info.TagId;
            customer.Email = info.Email;
            customer.DisplayName = info.DisplayName;
            customer.DisplayNameAnsi = ToAnsi(info.DisplayName);
            // The layout names the customer's fields in braces, e.g. "{FirstName} {LastName}"; with none set the
            // display name is used.
            customer.DisplayNameByLayout = string.IsNullOrEmpty(customerInfoLayout) ? customer.DisplayNameAnsi
                : ToAnsi(customerInfoLayout.Replace("{FirstName}", info.FirstName).Replace("{LastName}", info.LastName)
                    .Replace("{DisplayName}", info.DisplayName).Replace("{Email}", info.Email).Replace("{TagId}", info.TagId));
            customer.LoyaltyInfo = info.LoyaltyInfo == null ? null : new LoyaltyData
            {
                LoyaltyCardId = info.LoyaltyInfo.loyaltyCardId,
                LoyaltyCardType = info.LoyaltyInfo.loyaltyCardType,
                LoyaltyPointsBalance = info.LoyaltyInfo.loyaltyPointsBalance,
                RegisterdCustomer = info.LoyaltyInfo.registeredCustomer
            };
            customer.SelectedOffer = info.SelectedOffer == null ? null : MapOffer(info.SelectedOffer);
            return customer;
        }

        private static OfferData MapOffer(OfferInfo offer)
        {
            return new OfferData
            {
                Id = offer.Id,
                ServerId = offer.Id,
                Type = offer.type,
                LocalValidFrom = offer.LocalValidFrom,
                LocalValidThru = offer.LocalValidThru,
                ShortDescription = offer.ShortDescription,
                LongDescription = offer.LongDescription,
                OfferType = offer.OfferType,
                OfferBarcodeType = offer.OfferBarcodeType,
                Parameters = offer.Parameters == null ? null : offer.Parameters.Select(p => new ParameterData { Name = p.Name, Value = p.Value }).ToList(),
                PromotionId = offer.PromotionId,
                PromotionXml = offer.PromotionXml,
                Selected = offer.Selected,
                ThresholdMinutes = offer.ThresholdMinutes,
                ParticipantRestaurants = offer.ParticipantRestaurants
            };
        }

        private static string ToAnsi(string text)
        {
            if (text == null) return null;
            var letters = text.Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(letters.ToArray()).Normalize(NormalizationForm.FormC);
        }
    }
}
