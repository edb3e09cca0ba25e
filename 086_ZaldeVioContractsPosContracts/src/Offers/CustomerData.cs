/*
 * Customer record shared by data-contract serialization, XmlSerializer and the persistence layer.
 * Its attributes fix the wire names, and loyalty and selected-offer details hang off it as nested
 * objects.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Contracts.PosContracts.Offers
{
    [Serializable]
    [DataContract]
    public class CustomerData
    {
        /// <summary>
        /// Local key only: it is left out of data-contract output, while ServerId goes out under
        /// the name id.
        /// </summary>
        [IgnoreDataMember]
        public int Id { get; set; }

        [DataMember(Name = "customerType")]
        [XmlElement(ElementName = "customerType")]
        public int CustomerType { get; set; }

        [Indexed]
        [DataMember(Name = "tagId")]
        [XmlElement(ElementName = "tagId")]
        public string TagId { get; set; }

        [Indexed]
        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "displayNameAnsi")]
        [XmlElement(ElementName = "displayNameAnsi")]
        public string DisplayNameAnsi { get; set; }

        [DataMember(Name = "displayNameByLayout")]
        [XmlElement(ElementName = "displayNameByLayout")]
        public string DisplayNameByLayout { get; set; }

        /// <summary>
        /// Virtual, so derived types such as CustomerDataWithOffers can override it.
        /// </summary>
        [DataMember(Name = "loyaltyInfo")]
        [XmlElement(ElementName = "loyaltyInfo")]
        public virtual LoyaltyData LoyaltyInfo { get; set; }

        [DataMember(Name = "selectedOffer")]
        [XmlElement(ElementName = "selectedOffer")]
        public virtual OfferData SelectedOffer { get; set; }

        /// <summary>
        /// The server-side id travels as id in both formats, so it is the identifier other systems
        /// see.
        /// </summary>
        [Indexed]
        [DataMember(Name = "id")]
        [XmlElement(ElementName = "id")]
        public int ServerId { get; set; }
    }
}
