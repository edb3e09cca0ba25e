/*
 * Holds the count of redeemed offers that TotalOffersRedeemedReduce reduces from custom data.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers
{
    public class TotalOffersRedeemed
    {
        public int Total { get; }

        public TotalOffersRedeemed(ICustomDataMap customData)
        {
            // Null custom data skips the reducer and leaves Total at the int default of 0.
            if (customData != null)
            {
                Total = customData.Reduce<TotalOffersRedeemedReduce>().Value;
            }
        }
    }
}
