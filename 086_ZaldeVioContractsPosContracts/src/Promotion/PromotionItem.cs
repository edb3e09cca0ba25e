/*
 * Identifies an item a promotion action applies to by its Seq and Qty values, with an eligibility
 * flag. XML uses lowercase attribute names; data contracts use capitalized ones.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
    [DataContract(Name = "PromotionItem"), System.Serializable]
    public class PromotionItem
    {
        [DataMember(Name = "Seq")]
        [XmlAttribute("seq")]
        public int Seq { get; set; }

        [DataMember(Name = "Qty")]
        [XmlAttribute("qty")]
        public int Qty { get; set; }

        [DataMember(Name = "Eligible")]
        [XmlAttribute("eligible")]
        public bool Eligible { get; set; }
    }
}
