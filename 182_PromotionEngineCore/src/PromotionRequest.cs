/*
 * Models the request handed to the promotion engine: the promotion ids to evaluate, a type string,
 * the store and sale state, a sold item, the promotion kind and a sub-item flag. It is read from
 * and written to XML with XmlSerializer, which uses the Xml* attributes, while the DataContract
 * attributes describe the same shape for data-contract serializers. Each FromXml overload builds a
 * new serializer per call and casts the result. ToXml writes the current instance to a stream the
 * caller supplies.
 */
using System;
using System.Text;

using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;

namespace PromotionEngine.Core
{
    [Serializable]
    [DataContract(Name = "PromotionRequest", Namespace = "http://belnodor.com")]
    [XmlRoot(ElementName = "PromotionRequest")]
    public class PromotionRequest
    {

        [DataMember(Name = "Promotion")]
        [XmlElement("Promotion")]
        public PromotionTagOnRequest Promotion { set; get; }



        [DataMember(Name = "PromotionType")]
        [XmlElement("PromotionType")]
        public string PromotionType { set; get; }


        [DataMember(Name = "State")]
        [XmlElement("State")]
        public State State { set; get; }


        /// <summary>
        /// EmitDefaultValue=false makes data-contract serialization leave out SoldItem when it is
        /// 0; XmlSerializer ignores that setting and always writes the element.
        /// </summary>
        [DataMember(Name = "SoldItem", IsRequired = false, EmitDefaultValue = false)]
        [XmlElement("SoldItem")]
        public int SoldItem { set; get; }


        /// <summary>
        /// XmlSerializer skips writing Kind when it equals PromotionKind.Promotion; reading a
        /// document without the element leaves the enum's zero value, so the two agree only if
        /// Promotion is that zero value.
        /// </summary>
        [DataMember(Name = "Kind")]
        [DefaultValue(PromotionKind.Promotion)]
        [XmlElement("Kind")]
        public PromotionKind Kind { set; get; }


        /// <summary>
        /// Written as an attribute on the root element, and left out when false because of
        /// DefaultValue.
        /// </summary>
        [DataMember(Name = "ConsiderSubItems")]
        [DefaultValue(false)]
        [XmlAttribute("considerSubItems")]
        public bool ConsiderSubItems { set; get; }


        public static PromotionRequest FromXml(System.IO.Stream xmlStream)
        {
            // Deserialize throws InvalidOperationException when the XML is malformed or the root
            // element is not PromotionRequest.
            var serializer = new XmlSerializer(typeof(PromotionRequest));
            return (PromotionRequest)serializer.Deserialize(xmlStream);
        }

        public static PromotionRequest FromXml(TextReader xmlStream)
        {
            var serializer = new XmlSerializer(typeof(PromotionRequest));
            return (PromotionRequest)serializer.Deserialize(xmlStream);
        }


        /// <summary>
        /// With the defaults, output has no XML declaration, is indented, and is UTF-8 without a
        /// byte-order mark.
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
            // Disposing the writer flushes buffered output, and the caller's stream stays open
            // because CloseOutput is left false.
            using (var xmlWrite = XmlWriter.Create(stream, settings))
            {
                // No namespace set is passed, so XmlSerializer adds its usual xsi and xsd
                // declarations to the root element.
                serializer.Serialize(xmlWrite, this);
            }
        }

    }

}
