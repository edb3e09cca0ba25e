/*
 * Holds loyalty card details, serializable both by data contract and by XmlSerializer. ToXml
 * writes the object as XML to a caller's stream, and ToString builds on it to return a string.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Contracts.PosContracts.Offers
{
    [Serializable]
    [DataContract]
    public class LoyaltyData
    {
        [DataMember(Name = "loyaltyCardId")]
        [XmlElement(ElementName = "loyaltyCardId")]
        public string LoyaltyCardId { get; set; }

        [DataMember(Name = "loyaltyCardType")]
        [XmlElement(ElementName = "loyaltyCardType")]
        public long LoyaltyCardType { get; set; }

        [DataMember(Name = "loyaltyPointsBalance")]
        [XmlElement(ElementName = "loyaltyPointsBalance")]
        public long LoyaltyPointsBalance { get; set; }

        /// <summary>
        /// The wire name is registeredCustomer in both formats, whatever the property is called.
        /// </summary>
        [DataMember(Name = "registeredCustomer")]
        [XmlElement(ElementName = "registeredCustomer")]
        public bool RegisterdCustomer { get; set; }

        #region Methods

        /// <summary>
        /// Builds the XmlSerializer from the runtime type, so subclasses emit their own members.
        /// The encoding defaults to UTF-8 without a byte order mark. Disposing the writer flushes
        /// it, and the caller's stream stays open.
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
        /// Includes the XML declaration and decodes the buffered bytes as UTF-8. This matches
        /// ToXml's default encoding, since no encoding is passed.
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
