/*
 * Holds the count of redeemed promotions that TotalPromotionsRedeemedReduce reduces from custom
 * data, in the same shape as TotalOffersRedeemed.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers
{
    public class TotalPromotionsRedeemed
    {
        public int Total { get; }
 
        public TotalPromotionsRedeemed(ICustomDataMap customData)
        {
            // Null custom data skips the reducer and leaves Total at 0.
            if (customData != null)
            {
                Total = customData.Reduce<TotalPromotionsRedeemedReduce>().Value;
            }
        }
    }
}
