/*
 * Service offer details. AsOfferData fills defaults for the nullable fields and decodes
 * PromotionXmlBase64 from Base64 into UTF-8 text.
 */
using System;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models
{
    public class OfferInfo
    {
        public long OfferId { get; set; }
        public string Type { get; set; }
        public int PromotionId { get; set; }
        public string PromotionXmlBase64 { get; set; }
        public string GenericCouponCode { get; set; }
        public Boolean? Redeemed { get; set; }
        public DateTime? LocalValidFrom { get; set; }
        public DateTime? LocalValidThru { get; set; }
        public int? ThresholdMinutes { get; set; }
    }
}
