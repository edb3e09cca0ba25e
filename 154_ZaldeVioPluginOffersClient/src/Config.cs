/*
 * Declares the OffersClient configuration section with two settings: how long to wait before
 * retrying offer redemption, and whether offer validation may run locally.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.OffersClient
{
    public class Config : ConfigurationSectionHolder
    {
        public readonly IntParameter RetryRedeemPeriod;
        public readonly BooleanParameter EnableOfflineOffers;

        public Config()
            : base("OffersClient", "Offers client configurations")
        {
            // The default of 600000 milliseconds is ten minutes.
            RetryRedeemPeriod = new IntParameter(
                    "RetryRedeemPeriod",
                    "Period (in milliseconds) to wait before retry redeem offers.")
                    { DefaultValueString = "600000" };
            EnableOfflineOffers = new BooleanParameter("EnableOfflineOffers", "Can the offers validation run locally") { DefaultValueString = bool.TrueString };
        }
    }
}
