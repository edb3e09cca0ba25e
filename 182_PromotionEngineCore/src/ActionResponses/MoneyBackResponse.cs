using System;

namespace PromotionEngine.Core.ActionResponses
{
    /// <summary>
    /// MoneyBack action response
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Runtime.Serialization.DataContract(Name = "MoneyBack")]
    public class MoneyBackResponse : PromotionActionResponse
    {
        /// <summary>
        /// Gets or sets the money back amount
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "amount")]
        [System.Xml.Serialization.XmlAttribute("amount")]
        public decimal Amount { get; set; }
    }
}
