/*
 * Collects the engine's verdicts in three lists of applied, rejected and removed promotions, each
 * serialised as repeated elements directly under the root. The FromXml and ToXml helpers mirror
 * those of PromotionRequest, except that ToXml suppresses the default xsi and xsd namespace
 * declarations.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{
    [Serializable]
    [DataContract(Name = "PromotionResponse")]
    [XmlRoot(ElementName = "PromotionResponse")]
    public class PromotionResponse
    {
        /// <summary>
        /// All three lists start empty, so callers can Add without a null check, and an unused
        /// category writes no elements.
        /// </summary>
        public PromotionResponse()
        {
            AppliedPromotions = new List<AppliedPromotion>();
            RejectedPromotions = new List<RejectedPromotion>();
            RemovePromotions = new List<RemovePromotion>();
        }


        /// <summary>
        /// Because XmlElement is used rather than XmlArray, each entry appears as a sibling
        /// AppliedPromotion element with no wrapping element.
        /// </summary>
        [DataMember(Name = "AppliedPromotion")]
        [XmlElement("AppliedPromotion")]
        public List<AppliedPromotion> AppliedPromotions { get; set; }


        [DataMember(Name = "RejectedPromotion")]
        [XmlElement("RejectedPromotion")]
        public List<RejectedPromotion> RejectedPromotions { get; set; }



        [DataMember(Name = "RemovePromotion")]
        [XmlElement("RemovePromotion")]
        public List<RemovePromotion> RemovePromotions { get; set; }



        public static PromotionResponse FromXml(System.IO.Stream xmlStream)
        {
            // Throws InvalidOperationException on malformed XML or a root other than
            // PromotionResponse.
            var serializer = new XmlSerializer(typeof(PromotionResponse));
            return (PromotionResponse)serializer.Deserialize(xmlStream);
        }

        public static PromotionResponse FromXml(System.IO.TextReader xmlStream)
        {
            var serializer = new XmlSerializer(typeof(PromotionResponse));
            return (PromotionResponse)serializer.Deserialize(xmlStream);
        }

        /// <summary>
        /// The defaults omit the declaration, indent the output and use UTF-8 without a byte-order
        /// mark.
        /// </summary>
        public void ToXml(System.IO.Stream stream, bool omitXmlDeclaration = true, bool indent = true, System.Text.Encoding encoding = null )
        {
            var serializer = new XmlSerializer(GetType());
            var settings = new System.Xml.XmlWriterSettings
            {
                OmitXmlDeclaration = omitXmlDeclaration,
                Indent = indent,
                Encoding = encoding ?? new System.Text.UTF8Encoding(false)
            };
            // Disposing the writer flushes it, and the stream stays open for the caller.
            using (var xmlWrite = System.Xml.XmlWriter.Create(stream, settings))
            {
                var xns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops XmlSerializer from writing
                // the xmlns:xsi and xmlns:xsd declarations on the root.
                xns.Add(string.Empty, string.Empty);
                serializer.Serialize(xmlWrite, this, xns);
            }
        }


    }
}
