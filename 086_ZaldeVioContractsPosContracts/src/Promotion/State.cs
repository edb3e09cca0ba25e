/*
 * Bundles the point-of-sale context (pod type, business day, store id, language code and tender
 * type) with the Sale being evaluated. Each context value is written as an attribute and the sale
 * as a nested Sale element.
 */
namespace ZaldeVio.Contracts.PosContracts.Promotion{
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;

	[DataContract(Name = "State")]
    [System.Serializable]
    public class State
    {

        #region Attributes

        [DataMember(Name = "podType", IsRequired = true)] 
        [XmlAttribute("podType")]
        public string PodType { get; set; }

        [DataMember(Name = "businessDay", IsRequired = true)] 
        [XmlAttribute("businessDay")]
        public int BusinessDay { get; set; }

        [DataMember(Name = "storeId", IsRequired = true)] 
        [XmlAttribute("storeId")]
        public long StoreId { get; set; }

        [DataMember(Name = "languageCode", IsRequired = true)] 
        [XmlAttribute("languageCode")]
        public string LanguageCode { get; set; }

        [DataMember(Name = "tenderType", IsRequired = true)] 
        [XmlAttribute("tenderType")]
        public int TenderType { get; set; }

        /// <summary>
        /// No constructor creates the Sale, so it stays null until set, and XmlSerializer then
        /// writes no Sale element.
        /// </summary>
        [DataMember(Name = "Sale")] 
        [XmlElement("Sale")]
        public Sale Sale { get; set; }

        #endregion
	}
}
