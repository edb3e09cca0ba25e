/*
 * Carries the result of a promotion evaluation as three lists (applied, rejected and removed
 * promotions) and converts it to and from XML. The constructor starts each list empty, so callers
 * can add items without null checks. The FromXml overloads read a stream or a text reader through
 * XmlSerializer. ToXml writes the instance back with a configurable declaration, indentation and
 * encoding.
 */
namespace ZaldeVio.Contracts.PosContracts.Promotion{
	using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Text;

	[DataContract(Name = "PromotionResponse")]
    [XmlRoot(ElementName = "PromotionResponse")]
    [System.Serializable]
    public class PromotionResponse
    {
        public PromotionResponse()
        {            
            this.AppliedPromotions = new List<AppliedPromotion>();
            this.RejectedPromotions = new List<RejectedPromotion>();
            this.RemovePromotions = new List<RemovePromotion>();
        }

        /// <summary>
        /// XmlElement on a list writes each item as its own sibling element directly under the
        /// root, with no wrapping element around them.
        /// </summary>
        [DataMember(Name="AppliedPromotion")]
        [XmlElement("AppliedPromotion")]
        public List<AppliedPromotion> AppliedPromotions { get; set; }
         
        [DataMember(Name="RejectedPromotion")]
        [XmlElement("RejectedPromotion")]
        public List<RejectedPromotion> RejectedPromotions { get; set; }

        [DataMember(Name = "RemovePromotion")]
        [XmlElement("RemovePromotion")]
        public List<RemovePromotion> RemovePromotions { get; set; }       

        public static PromotionResponse FromXml(Stream xmlStream)
        {
            // A new serializer is built on each call, and malformed input surfaces as an
            // InvalidOperationException from Deserialize.
            var xmlSerializer = new XmlSerializer(typeof(PromotionResponse));
            return (PromotionResponse)xmlSerializer.Deserialize(xmlStream);
        }

        public static PromotionResponse FromXml(TextReader xmlStream)
        {
            var xmlSerializer = new XmlSerializer(typeof(PromotionResponse));
            return (PromotionResponse)xmlSerializer.Deserialize(xmlStream);
        }

        public void ToXml(Stream stream, bool omitXmlDeclaration = true, bool indent = true, Encoding encoding = null)
        {
            var serializer = new XmlSerializer(this.GetType());

            XmlWriterSettings settings = new XmlWriterSettings {
                OmitXmlDeclaration = omitXmlDeclaration, Indent = indent, Encoding = encoding ?? new UTF8Encoding(false) };
            using (XmlWriter xmlWriter = XmlWriter.Create(stream, settings))
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops the serializer from adding
                // xmlns:xsi and xmlns:xsd declarations to the root element.
                ns.Add(string.Empty, string.Empty);
                serializer.Serialize(xmlWriter, this, ns);
            }
        }
	}
}
