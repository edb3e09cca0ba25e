/*
 * Describes one promotion in a summary: its id and type, the item codes it depends on and applies
 * to, its redemption mode, allowed quantity and flags, plus the name and description texts
 * inherited from PromotionSummaryLanguage. Both item-code lists start empty in the constructor.
 * Barcode is held only in memory and is skipped by both XML and data-contract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Promotion{
	[DataContract]
    public class PromotionSummaryItem : PromotionSummaryLanguage
    {
        public PromotionSummaryItem()
        {
            this.PromotionItemEligible = new List<int>();
            this.PromotionItemConditional = new List<int>();
        }

        [XmlElement("PromotionId")]
        [DataMember(Name="PromotionId",IsRequired=true )]
        public long PromotionId { get; set; }

        [XmlElement("Type")]
        [DataMember(Name="Type",IsRequired=true )]
        public string Type { get; set; }

        /// <summary>
        /// Each code is written as a repeated PromotionItemConditional element with no wrapper, so
        /// codes 4 and 7 give two sibling elements.
        /// </summary>
        [XmlElement("PromotionItemConditional")]
        [DataMember(Name="PromotionItemConditional",IsRequired=true )]
        public List<int> PromotionItemConditional { get; set; }

        [XmlElement("PromotionItemEligible")]
        [DataMember(Name="PromotionItemEligible",IsRequired=true )]
        public List<int> PromotionItemEligible { get; set; }

        [XmlElement("RejectionCause")]
        [DataMember(Name="RejectionCause",IsRequired=true )]
        public string RejectionCause { get; set; }        

        [XmlElement("Image")]
        [DataMember(Name = "Image", IsRequired = false)]
        public string Image { get; set; }

        [XmlElement("RedemptionMode")]
        [DataMember(Name = "RedemptionMode", IsRequired = true)]
        public string RedemptionMode { get; set; }

        [XmlElement("AllowedQty")]
        [DataMember(Name = "AllowedQty", IsRequired = true)]
        public int AllowedQty { get; set; }

        /// <summary>
        /// These optional flags read as false when they are absent.
        /// </summary>
        [XmlElement("Exclusive")]
        [DataMember(Name = "Exclusive", IsRequired = false)]
        public bool Exclusive { get; set; }

        [XmlElement("AnyProduct")]
        [DataMember(Name = "AnyProduct", IsRequired = false)]
        public bool AnyProduct { get; set; }

        [XmlElement("CountTowardsPromotionLimit")]
        [DataMember(Name = "CountTowardsPromotionLimit", IsRequired = false)]
        public bool CountTowardsPromotionLimit { get; set; }

        [IgnoreDataMember]
        [XmlIgnore]
        public string Barcode { get; set; }
        
    }
}
