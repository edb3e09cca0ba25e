using System;

namespace PromotionEngine.Core.ActionResponses
{
    /// <summary>
    /// SetItemQuantity action response
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [System.Runtime.Serialization.DataContract(Name = "SetItemQuantity")]
    public class SetItemQuantityResponse : PromotionActionResponse
    {
        /// <summary>
        /// Gets or sets the seq of the item to change
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "seq")]
        [System.Xml.Serialization.XmlAttribute("seq")]
        public int Seq { get; set; }

        /// <summary>
        /// Gets or sets the new quantity of item
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "newQty")]
        [System.Xml.Serialization.XmlAttribute("newQty")]
        public int NewQty { get; set; }
    }
}
