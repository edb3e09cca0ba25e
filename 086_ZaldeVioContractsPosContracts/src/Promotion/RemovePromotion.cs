/*
 * Describes a promotion to be taken off a sale, with its id, short and long descriptions,
 * free-text causes and a structured rejection cause; unlike RejectedPromotion it has no name or
 * language list.
 */
namespace ZaldeVio.Contracts.PosContracts.Promotion{
	using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;

	[DataContract(Name = "RemovePromotion")]
    [System.Serializable]
    public class RemovePromotion
    {
        public RemovePromotion()
        {
            // Causes starts empty and serializes as one Cause wrapper holding a string child per
            // cause.
            this.Causes = new List<string>();
        }
        #region Attributes

        [DataMember(Name = "id", IsRequired = true)]
        [XmlAttribute("id")]
        public long Id { get; set; }

        [DataMember(Name = "ShortDescription", IsRequired = true)]
        [XmlElement("ShortDescription")]
        public string ShortDescription { get; set; }

        [DataMember(Name = "LongDescription", IsRequired = true)]
        [XmlElement("LongDescription")]
        public string LongDescription { get; set; }

        [DataMember(Name = "Cause")]
        [XmlArray("Cause")]
        public List<string> Causes { get; set; }

        [DataMember(Name = "PromotionRejectionCause")]
        [XmlElement("PromotionRejectionCause")]
        public PromotionRejectionCause PromotionRejectionCause { get; set; }

        #endregion
	}
}
