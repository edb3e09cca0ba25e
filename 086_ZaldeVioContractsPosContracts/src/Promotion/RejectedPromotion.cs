/*
 * Describes one promotion that was not applied: its id, display texts, free-text causes, localized
 * texts and a structured rejection cause. The constructor starts both lists empty, so they are not
 * null unless replaced.
 */
namespace ZaldeVio.Contracts.PosContracts.Promotion{
	using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;

	[DataContract(Name = "RejectedPromotion")]
    [System.Serializable]
    public class RejectedPromotion
    {
        public RejectedPromotion()
        {
            this.Causes = new List<string>();
            this.Languages = new List<Language>();
        }
        #region Attributes

        [DataMember(Name = "id", IsRequired = true)] 
        [XmlAttribute("id")]
        public long Id { get; set; }

        [DataMember(Name="Name",IsRequired=true)]
        [XmlElement("Name")]
        public string Name { get; set; }

        [DataMember(Name="ShortDescription",IsRequired=true)]
        [XmlElement("ShortDescription")]
        public string ShortDescription { get; set; }

        [DataMember(Name="LongDescription",IsRequired=true)]
        [XmlElement("LongDescription")]
        public string LongDescription { get; set; }

        /// <summary>
        /// XmlArray puts all causes inside one Cause element, each as a child named string, as in
        /// &lt;Cause&gt;&lt;string&gt;a&lt;/string&gt;&lt;/Cause&gt;; this differs from the
        /// unwrapped lists in PromotionResponse.
        /// </summary>
        [DataMember(Name="Cause")]
        [XmlArray("Cause")]
        public List<string> Causes { get; set; }

        [DataMember(Name="Languages")]
        [XmlArray("Languages")]
        public List<Language> Languages { get; set; }

        [DataMember(Name="PromotionRejectionCause")]
        [XmlElement("PromotionRejectionCause")]
        public PromotionRejectionCause PromotionRejectionCause {get;set;}

        #endregion
	}
}
