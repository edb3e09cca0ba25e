/*
 * Data-contract description of a promotion, listing conditional and eligible item codes,
 * redemption settings and a rejection cause.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SYROTO.NewPOS.Entities.OfferPromotionActiveMode
{
    [DataContract()]
    public class GlobalPromoProduct
    {
        [DataMember()]
        public Int32 PromotionId { get; set; }
        [DataMember()]
        public string Type { get; set; }
        [DataMember()]
        public string Name { get; set; }
        [DataMember()]
        public string LongDescription { get; set; }
        [DataMember()]
        public string ShortDescription { get; set; }
        [DataMember()]
        public List<int> PromotionItemConditional { get; set; }
        [DataMember()]
        public List<int> PromotionItemEligible { get; set; }
        [DataMember()]
        public string Image { get; set; }
        [DataMember()]
        public string RedemptionMode { get; set; }
        [DataMember()]
        public int AllowedQty { get; set; }
        [DataMember()]
        public bool AnyProduct { get; set; }
        [DataMember()]
        public bool Exclusive { get; set; }
        [DataMember()]
        public string RejectionCause { get; set; }
        /// <summary>
        /// A plain field without DataMember, so it is not serialized and is false on every
        /// deserialized instance unless code sets it.
        /// </summary>
        public bool IsBarcodePromotion = false;
        /// <summary>
        /// Serialized under the lower-camel name countTowardsPromotionLimit, unlike the other
        /// members, which use their property names.
        /// </summary>
        [DataMember(Name="countTowardsPromotionLimit")]
        public bool CountTowardsPromotionLimit { get; set; }
        /// <summary>
        /// Not marked DataMember, so it is not serialized.
        /// </summary>
        public string OfferId { get; set; }
    }
}
