/*
 * Describes a promotion that the response asks to remove. It has the same id, descriptions, cause
 * list and cause enum as RejectedPromotion, but no name or languages.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{

    [Serializable]
    [DataContract(Name = "RemovePromotion")]
    public class RemovePromotion
    {
        /// <summary>
        /// Causes starts empty so entries can be added straight away.
        /// </summary>
        public RemovePromotion()
        {
            Causes = new List<string>();
        }

        [DataMember(Name = "id", IsRequired = true)]
        [XmlAttribute("id")]
        public long Id { set; get; }


        [DataMember(Name = "ShortDescription", IsRequired = true)]
        [XmlElement("ShortDescription")]
        public string ShortDescription { set; get; }


        [DataMember(Name = "LongDescription", IsRequired = true)]
        [XmlElement("LongDescription")]
        public string LongDescription { set; get; }

        /// <summary>
        /// All cause strings sit inside one Cause element, each as a "string" child element.
        /// </summary>
        [DataMember(Name = "Cause", IsRequired = false)]
        [XmlArray("Cause")]
        public List<string> Causes { get; set; }


        [DataMember(Name = "PromotionRejectionCause")]
        [XmlElement("PromotionRejectionCause")]
        public PromotionRejectionCause PromotionRejectionCause { get; set; }
    }

}
