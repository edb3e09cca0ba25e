/*
 * Holds the display texts of a promotion (name, short description and long description) as a base
 * class, so derived summary types serialize these three elements alongside their own.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
    [DataContract]
    public class PromotionSummaryLanguage
    {
        [XmlElement("Name")]
        [DataMember(Name="Name")]
        public string Name { get; set; }
        [XmlElement("ShortDescription")]
        [DataMember(Name="ShortDescription")]
        public string ShortDescription { get; set; }
        [XmlElement("LongDescription")]
        [DataMember(Name="LongDescription")]
        public string LongDescription { get; set; }
        
    }
}
