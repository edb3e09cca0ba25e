using System;

namespace PromotionEngine.Core.ActionResponses
{
    /// <summary>
    /// SplitItem action response
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [System.Runtime.Serialization.DataContract(Name = "SplitItem")]
    public class SplitItemResponse : PromotionActionResponse
    {
        /// <summary>
        /// Gets or sets the seq of the item to split
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "seq")]
        [System.Xml.Serialization.XmlAttribute("seq")]
        public int Seq { get; set; }

        /// <summary>
        /// Gets or sets the quantity to keep in the original SaleItem
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "keepQty")]
        [System.Xml.Serialization.XmlAttribute("keepQty")]
        public int KeepQty { get; set; }

        /// <summary>
        /// Gets or sets the new seq
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "newSeq")]
        [System.Xml.Serialization.XmlAttribute("newSeq")]
        public int NewSeq { get; set; }
    }
}
