using System;

namespace PromotionEngine.Core.ActionResponses
{
    /// <summary>
    /// SetItemPrice action response
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [System.Runtime.Serialization.DataContract(Name = "SetItemPrice")]
    public class SetItemPriceResponse : PromotionActionResponse
    {
        /// <summary>
        /// A DiscountLimit of 0 means no cap, and with EmitDefaultValue false it is left out of the
        /// serialised form.
        /// </summary>
        public SetItemPriceResponse()
        {
            this.DiscountLimit = 0.0m;
        }

        /// <summary>
        /// Gets or sets the seq of the item to change
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "seq")]
        [System.Xml.Serialization.XmlAttribute("seq")]
        public int Seq { get; set; }

        /// <summary>
        /// Gets or sets the new price, with or without percentage
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "price")]
        [System.Xml.Serialization.XmlAttribute("price")]
        public string Price { get; set; }

        /// <summary>
        /// Gets or sets the from code.  Example: for a drink with different sizes, get the same size
        /// so the product code used in PriceFromCode different from the one of actual item.  In that
        /// case, the new price will use the price from this item
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "priceFromCode")]
        [System.Xml.Serialization.XmlAttribute("priceFromCode")]
        public string PriceFromCode { get; set; }

        /// <summary>
        /// Gets and sets the discount limitation 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "discountLimit", IsRequired = false, EmitDefaultValue = false)]
        [System.Xml.Serialization.XmlAttribute("discountLimit")]
        public decimal DiscountLimit { get; set; }
    }
}
