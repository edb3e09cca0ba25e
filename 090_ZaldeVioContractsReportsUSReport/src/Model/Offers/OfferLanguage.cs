/*
 * Pulls an offer's name and its short and long descriptions for one language and country out of
 * custom data through OfferLanguageReduce, then copies them onto read-only properties.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers
{
    public class OfferLanguage
    {
        public string OfferName { get; private set; }

        public string OfferShortDescription { get; private set; }

        public string OfferLongDescription { get; private set; }

        public OfferLanguage(ICustomDataMap customData, string language, string countryId)
        {
            // The language and country id go to the reducer, which picks a matching Language
            // element or else the first one in the list.
            var offerLanguage = customData.Reduce<OfferLanguageReduce>(language, countryId).Value;

            OfferName = offerLanguage.OfferName;
            OfferShortDescription = offerLanguage.OfferShortDescription;
            OfferLongDescription = offerLanguage.OfferLongDescription;
        }
    }
}
