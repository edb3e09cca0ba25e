/*
 * Serializable data contract for a promotion step's optional price settings, written as the
 * attributes price, priceFromCode and discountLimit.
 */
namespace ZaldeVio.Contracts.PosContracts.Promotion.PromotionSteps
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable]
    [DataContract(Name = "SetItemPrice")]
    public class SetItemPriceInfo
    {
        /// <summary>
        /// With EmitDefaultValue false, each of these strings is left out of the serialized
        /// contract when it is null.
        /// </summary>
        [DataMember(Name = "price", IsRequired = false, EmitDefaultValue = false)]
        [XmlAttribute("price")]
        public string Price { get; set; }

        [DataMember(Name = "priceFromCode", IsRequired = false, EmitDefaultValue = false)]
        [XmlAttribute("priceFromCode")]
        public string PriceFromCode { get; set; }

        /// <summary>
        /// DiscountLimit is kept as a string, and PromotionStep equality compares all three values
        /// with plain string equality.
        /// </summary>
        [DataMember(Name = "discountLimit", IsRequired = false, EmitDefaultValue = false)]
        [XmlAttribute("discountLimit")]
        public string DiscountLimit { get; set; }
    }
}
