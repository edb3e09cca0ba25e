using System;

namespace PromotionEngine.Core.ActionResponses
{
    /// <summary>
    /// AddItem action response
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    [System.Runtime.Serialization.DataContract(Name = "AddItem")]
    public class AddItemResponse : PromotionActionResponse
    {
        /// <summary>
        /// These defaults match AddItemAction, so a deserialised response without qty adds one item
        /// with no discount cap.
        /// </summary>
        public AddItemResponse()
        {
            this.Qty = 1;
            this.DiscountLimit = 0.0m;
        }

        /// <summary>
        /// Applies the same defaults when a serializer skips the constructor.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [System.Runtime.Serialization.OnDeserializing]
        private void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            this.Qty = 1;
            this.DiscountLimit = 0.0m;
        }

        /// <summary>
        /// Gets or sets the code(s) of the item to add
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "code")]
        [System.Xml.Serialization.XmlAttribute("code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the new seq, so that this new item can be matched later
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "newSeq")]
        [System.Xml.Serialization.XmlAttribute("newSeq")]
        public int NewSeq { get; set; }

        /// <summary>
        /// Gets or sets the quantity of items to add, defaults to 1
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "qty", IsRequired = false)]
        [System.Xml.Serialization.XmlAttribute("qty")]
        public int Qty { get; set; }
        
        /// <summary>
        /// Gets or sets the price of the new item.  If this is not specified the newly added item will
        /// have the price of the item added.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "price")]
        [System.Xml.Serialization.XmlAttribute("price")]
        public string Price { get; set; }

        /// <summary>
        /// Gets and sets the discount limitation 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "discountLimit", IsRequired = false, EmitDefaultValue = false)]
        [System.Xml.Serialization.XmlAttribute("discountLimit")]
        public decimal DiscountLimit { get; set; }
    }
}
