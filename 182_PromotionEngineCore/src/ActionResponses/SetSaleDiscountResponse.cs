/*
 * Carries a whole-sale discount as the result of SetSaleDiscountAction, which copies its own
 * Discount text and DiscountLimit into it unchanged.
 */
using System;

namespace PromotionEngine.Core.ActionResponses
{
    /// <summary>
    /// SetSaleDiscount action response
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Runtime.Serialization.DataContract(Name = "SetSaleDiscount")]
    public class SetSaleDiscountResponse : PromotionActionResponse
    {
        /// <summary>
        /// A DataContract deserializer does not run this constructor, but the field default is also
        /// zero, so DiscountLimit starts at 0 either way.
        /// </summary>
        public SetSaleDiscountResponse()
        {
            // Zero means no cap, and because the member has EmitDefaultValue = false, a zero limit
            // is left out of DataContract output.
            this.DiscountLimit = 0.0m;
        }

        /// <summary>
        /// Gets and sets the amount of discount
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "discount")]
        [System.Xml.Serialization.XmlAttribute("discount")]
        public string Discount { get; set; }

        /// <summary>
        /// Gets and sets the discount limitation 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "discountLimit", IsRequired = false, EmitDefaultValue = false)]
        [System.Xml.Serialization.XmlAttribute("discountLimit")]
        public decimal DiscountLimit { get; set; }
    }
}
