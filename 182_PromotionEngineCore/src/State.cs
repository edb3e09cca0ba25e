/*
 * Holds the context of a request: point-of-sale type, business day, store id, language code,
 * tender type and the Sale being evaluated. It appears as the State element of a PromotionRequest.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{
    [Serializable]
    [DataContract(Name = "State")]
    public class State
    {

        /// <summary>
        /// The scalar values are attributes; IsRequired is checked only by data-contract
        /// serialization, and XmlSerializer leaves missing ones at null or 0.
        /// </summary>
        [DataMember(Name = "podType", IsRequired = true)]
        [XmlAttribute("podType")]
        public string PodType { set; get; }

        [DataMember(Name = "businessDay", IsRequired = true)]
        [XmlAttribute("businessDay")]
        public int BusinessDay { set; get; }



        [DataMember(Name = "storeId", IsRequired = true)]
        [XmlAttribute("storeId")]
        public long StoreId { set; get; }


        [DataMember(Name = "languageCode", IsRequired = true)]
        [XmlAttribute("languageCode")]
        public string LanguageCode { set; get; }

        [DataMember(Name = "tenderType", IsRequired = true)]
        [XmlAttribute("tenderType")]
        public int TenderType { set; get; }

        /// <summary>
        /// Sale is a child element and stays null when the XML omits it, so code reaching into
        /// State.Sale must allow for that.
        /// </summary>
        [DataMember(Name = "Sale")]
        [XmlElement("Sale")]
        public Sale Sale { set; get; }
    }

}
