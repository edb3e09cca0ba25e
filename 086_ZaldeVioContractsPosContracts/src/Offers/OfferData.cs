/*
 * Describes an offer as exchanged with the offers server: when it is valid, how it is shown, its
 * barcode type, its parameters, the promotion it links to, and whether it was selected or
 * redeemed. Every property has a data-contract name, but only some also carry an XmlElement name,
 * so XmlSerializer writes the others under their property names. ToXml and ToString render the
 * object as XML the same way LoyaltyData does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Offers
{
    [Serializable]
    [DataContract]
    public class OfferData
    {
        /// <summary>
        /// There is no XmlElement name here, so XML output uses Id while data-contract output uses
        /// id.
        /// </summary>
        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name = "type")]
        [XmlElement(ElementName = "type")]
        public string Type { get; set; }

        [DataMember(Name = "localValidFrom")]
        public DateTime LocalValidFrom { get; set; }

        [DataMember(Name = "localValidThru")]
        public DateTime LocalValidThru { get; set; }

        [DataMember(Name = "shortDescription")]
        public string ShortDescription { get; set; }

        [DataMember(Name = "longDescription")]
        public string LongDescription { get; set; }

        [DataMember(Name = "offerType")]
        public string OfferType { get; set; }

        [DataMember(Name = "offerBarcodeType")]
        public OfferBarcodeType OfferBarcodeType { get; set; }

        /// <summary>
        /// No constructor sets this list, so it is null unless the sender or caller supplies one.
        /// </summary>
        [DataMember(Name = "parameters")]
        public List<ParameterData> Parameters { get; set; }

        [DataMember(Name = "promotionId")]
        [XmlElement(ElementName = "promotionId")]
        public long PromotionId { get; set; }

        [DataMember(Name = "promotionXml")]
        [XmlElement(ElementName = "promotionXml")]
        public string PromotionXml { get; set; }

        [DataMember(Name = "promotionTemplate")]
        public string PromotionTemplate { get; set; }

        [DataMember(Name = "selected")]
        public bool Selected { get; set; }

        /// <summary>
        /// An unsigned 16-bit field, so the value must lie between 0 and 65535 minutes.
        /// </summary>
        [DataMember(Name = "thresholdMinutes")]
        public ushort ThresholdMinutes { get; set; }

        /// <summary>
        /// Like Parameters, this array has no default and is null when not supplied.
        /// </summary>
        [DataMember(Name = "participantRestaurants")]
        public int[] ParticipantRestaurants { get; set; }

        [DataMember(Name = "redeemed")]
        public bool Redeemed { get; set; }


        #region Server properties
        //These values are related to the data that came from the server i.e. The data that we need for sending.
        [XmlElement(ElementName = "serverId")]
        [DataMember(Name = "serverId")]
        public long ServerId { get; set; }

        [DataMember(Name = "genericCouponCode")]
        public string GenericCouponCode { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Same scheme as LoyaltyData.ToXml: XmlSerializer over the runtime type, UTF-8 without a
        /// byte order mark by default, and the stream left open after the writer is disposed.
        /// </summary>
        public void ToXml(Stream stream, bool omitXmlDeclaration = true, bool indent = true, Encoding encoding = null)
        {
            var serializer = new XmlSerializer(GetType());
            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = omitXmlDeclaration,
                Indent = indent,
                Encoding = encoding ?? new UTF8Encoding(false)
            };

            using (var writer = XmlWriter.Create(stream, settings))
                serializer.Serialize(writer, this);
        }

        /// <summary>
        /// Includes the XML declaration and decodes as UTF-8, which matches the encoding ToXml uses
        /// when none is given.
        /// </summary>
        public override string ToString()
        {
            using (var stream = new MemoryStream())
            {
                ToXml(stream, false);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
        #endregion
    }
}
