/*
 * Wraps the item discount figure reduced from custom data, passing the given discount types to
 * PromotionReduce, in the same shape as Offer but with a different reducer.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers
{
    public class Promotion
    {
        public int ItemDiscount { get; }

        public Promotion(ICustomDataMap customData, IEnumerable<DiscountType> promotionTypes)
        {
            // Null custom data skips the reducer and leaves ItemDiscount at 0.
            if (customData != null)
            {
                ItemDiscount = customData.Reduce<PromotionReduce>(promotionTypes).Value;
            }
        }
    }
}
