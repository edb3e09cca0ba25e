/*
 * Converts a service offer into the POS OfferData contract, decoding the promotion and filling in
 * defaults for missing optional values.
 */
using System;
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class OfferInfoExtensions
    {
        public static OfferData AsOfferData(this OfferInfo offerInfo)
        {
            if (offerInfo == null)
            {
                return null;
            }

            // PromotionXml is Base64-decoded and then read as UTF-8: blank gives "", and invalid
            // Base64 throws FormatException. Missing dates become MinValue to MaxValue, missing
            // Redeemed becomes false, ThresholdMinutes is clamped to 0–65535 with null giving 0,
            // and every mapped offer is Selected.
            var offerData = new OfferData
            {
                Id = offerInfo.OfferId,
                Type = offerInfo.Type,
                ServerId = offerInfo.OfferId,
                PromotionId = offerInfo.PromotionId,
                PromotionXml = offerInfo.PromotionXmlBase64.DecodeAsBase64().ToUtf8(),
                LocalValidFrom = offerInfo.LocalValidFrom ?? DateTime.MinValue,
                LocalValidThru = offerInfo.LocalValidThru ?? DateTime.MaxValue,
                ThresholdMinutes = offerInfo.ThresholdMinutes.ToUShort() ?? 0,
                Selected = true,
                Redeemed = offerInfo.Redeemed ?? false,
                GenericCouponCode = offerInfo.GenericCouponCode
            };

            return offerData;
        }
    }
}
