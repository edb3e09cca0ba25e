using System;

namespace PromotionEngine.Core.ActionResponses
{
    /// <summary>
    /// Generate checkout coupon
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Runtime.Serialization.DataContract(Name = "GenerateCheckoutCoupon")]
    public class GenerateCheckoutCouponResponse : PromotionActionResponse
    {
        /// <summary>
        /// Gets or sets the small id of the qualifier to use
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "promotionId", IsRequired = true)]
        [System.Xml.Serialization.XmlAttribute("promotionId")]
        public int PromotionId { get; set; }

        /// <summary>
        /// Gets or sets the start days
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "startDays")]
        [System.Xml.Serialization.XmlAttribute("startDays")]
        public int StartDays { get; set; }

        /// <summary>
        /// Gets or sets the expiration days
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "expirationDays")]
        [System.Xml.Serialization.XmlAttribute("expirationDays")]
        public int ExpirationDays { get; set; }

        /// <summary>
        /// Gets or sets the redemption limit
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "redemptionLimit")]
        [System.Xml.Serialization.XmlAttribute("redemptionLimit")]
        public int RedemptionLimit { get; set; }

        /// <summary>
        /// Gets or sets whether the coupon is for anystore
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "anyStore")]
        [System.Xml.Serialization.XmlAttribute("anyStore")]
        public bool AnyStore { get; set; }
    }
}
