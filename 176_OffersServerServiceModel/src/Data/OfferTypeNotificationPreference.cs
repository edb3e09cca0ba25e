/*
 * Offer-type notification choices, numbered 0–2 in order; Only_EOffers is the default.
 */
namespace OffersServer.ServiceModel.Data
{
    public enum OfferTypeNotificationPreference
    {
      Only_EOffers,
      EOffers_And_Key_Offers,
      All
    }
}
