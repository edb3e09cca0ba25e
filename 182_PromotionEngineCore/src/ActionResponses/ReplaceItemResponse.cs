using System;

namespace PromotionEngine.Core.ActionResponses
{
    /// <summary>
    /// ReplaceItem action response
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [System.Runtime.Serialization.DataContract(Name = "ReplaceItem")]
    public class ReplaceItemResponse : PromotionActionResponse
    {
        /// <summary>
        /// Gets or sets the seq of the item to replace
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "seq")]
        [System.Xml.Serialization.XmlAttribute("seq")]
        public int Seq { get; set; }

        /// <summary>
        /// The new code to use
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "newCode")]
        [System.Xml.Serialization.XmlAttribute("newCode")]
        public int NewCode { get; set; }
    }
}
