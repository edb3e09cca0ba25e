/*
 * Input to the promotion engine: promotion type, promotion tag, sale state, a sold item and the
 * kind of promotion, serializable both as a data contract and through XmlSerializer. The static
 * FromXml overloads read a request from a stream or a text reader. ToXml writes one back out, so a
 * request can round-trip through XML.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
    [DataContract(Name = "PromotionRequest", Namespace = "http://belnodor.com")]
    [XmlRoot(ElementName = "PromotionRequest"), System.Serializable]
    public class PromotionRequest
    {
        [DataMember(Name = "PromotionType")]
        [XmlAttribute("PromotionType")]
        public string PromotionType { get; set; }

        [DataMember(Name = "Promotion")]
        [XmlElement("Promotion")]
        public PromotionTagOnRequest Promotion { get; set; }

        [DataMember(Name = "State")]
        [XmlElement("State")]
        public State State { get; set; }

        /// <summary>
        /// EmitDefaultValue set to false makes data-contract output skip SoldItem when its value is
        /// 0.
        /// </summary>
        [DataMember(Name = "SoldItem", IsRequired = false, EmitDefaultValue = false)]
        [XmlElement("SoldItem")]
        public int SoldItem { get; set; }

        /// <summary>
        /// DefaultValue makes XmlSerializer omit Kind when it equals PromotionKind.Promotion. It
        /// does not set the property, so a new instance holds the enum's zero value.
        /// </summary>
        [DataMember(Name = "Kind")]
        [XmlElement("Kind")]
        [DefaultValue(PromotionKind.Promotion)]
        public PromotionKind Kind { get; set; }

        [DataMember(Name = "ConsiderSubItems")]
        [XmlAttribute("considerSubItems")]
        [DefaultValue(false)]
        public bool ConsiderSubItems { get; set; }

        /// <summary>
        /// A new XmlSerializer is built on each call. If the root element is not PromotionRequest,
        /// Deserialize throws InvalidOperationException.
        /// </summary>
        public static PromotionRequest FromXml(Stream xmlStream)
        {
            var serializer = new XmlSerializer(typeof (PromotionRequest));
            return (PromotionRequest) serializer.Deserialize(xmlStream);
        }

        public static PromotionRequest FromXml(TextReader xmlStream)
        {
            var serializer = new XmlSerializer(typeof (PromotionRequest));
            return (PromotionRequest) serializer.Deserialize(xmlStream);
        }

        public void ToXml(Stream stream, bool omitXmlDeclaration = true, bool indent = true,
                          Encoding encoding = null)
        {
            // Using GetType() serializes a derived instance under its own runtime type.
            var serializer = new XmlSerializer(GetType());
            // The defaults give no XML declaration, indented output, and UTF-8 without a
            // byte-order mark. Passing an encoding replaces only the UTF-8 choice.
            var settings = new XmlWriterSettings {OmitXmlDeclaration = omitXmlDeclaration, Indent = indent, Encoding = encoding ?? new UTF8Encoding(false)};

            // Disposing the writer flushes it, so the stream holds the full XML when the method
            // returns. CloseOutput keeps its default of false, so the caller's stream stays open.
            using (var writer = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(writer, this);
            }
        }
    }
}
