using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{
    /// <summary>
    /// Information about punch card promotion.
    /// </summary>
    [Serializable]
    [DataContract(Name = "PunchCardPromotion")]
    [XmlRoot(ElementName = "PunchCardPromotion")]
    public class PunchCardPromotion
    {

        /// <summary>
        /// Promotion id
        /// </summary>
        [DataMember(Name = "id", IsRequired = true)]
        [XmlAttribute("id")]
        public long Id { set; get; }

        /// <summary>
        /// Total punch
        /// </summary>
        [DataMember(Name = "totalPunch", IsRequired = true)]
        [XmlAttribute("totalPunch")]
        public int TotalPunch { get; set; }

        /// <summary>
        /// Current punch
        /// </summary>
        [DataMember(Name = "currentPunch", IsRequired = true)]
        [XmlAttribute("currentPunch")]
        public int CurrentPunch { set; get; }

        /// <summary>
        /// Renewable card
        /// </summary>
        [DataMember(Name = "renewableCard", IsRequired = false)]
        [XmlAttribute("renewableCard")]
        public bool RenewableCard { set; get; }

        /// <summary>
        /// Promotion
        /// </summary>
        [DataMember(Name = "Promotion", IsRequired = true)]
        [XmlElement("Promotion")]
        public Promotion Promotion { get; set; }
    }

}
