/*
 * Wraps the item discount figure reduced from custom data, passing the given discount types to
 * OfferReduce and keeping the reducer's Value.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers
{
    public class Offer
    {
        public int ItemDiscount { get; }

        public Offer(ICustomDataMap customData, IEnumerable<DiscountType> offerTypes)
        {
            // With null custom data nothing is reduced, and ItemDiscount keeps the int default of
            // 0.
            if (customData != null)
            {
                ItemDiscount = customData.Reduce<OfferReduce>(offerTypes).Value;
            }
        }
    }
}
