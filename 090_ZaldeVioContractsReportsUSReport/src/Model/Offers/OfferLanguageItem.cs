/*
 * Immutable holder for one language's offer name and short and long descriptions, built by
 * OfferLanguageReduce from a Language element with null passed as the default for each value.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers
{
    public class OfferLanguageItem
    {
        public string OfferName { get; private set; }

        public string OfferShortDescription { get; private set; }

        public string OfferLongDescription { get; private set; }

        public OfferLanguageItem(string offerName, string offerShortDescription, string offerLongDescription)
        {
            OfferName = offerName;
            OfferShortDescription = offerShortDescription;
            OfferLongDescription = offerLongDescription;
        }
    }
}
