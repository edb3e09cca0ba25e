/*
 * Turns the prioritization result, a list of prioritized orders, into an XML string. Serialize
 * builds an XmlSerializer for this type and writes through an XmlWriter into a UTF-8 string
 * writer, then returns the text.
 */
namespace ZaldeVio.Contracts.ProductionPrioritization
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;
    using ZaldeVio.Contracts.ProductionPrioritization.Helpers;

    /// <summary>
    /// Contains information about prioritization result
    /// </summary>
    [Serializable]
    [DataContract(Name = "PrioritizeOrdersResponse")]
    public class PrioritizeOrdersResponse
    {
        /// <summary>
        /// Contains the orders ready to be sent to production and the best area to be routed
        /// </summary>
        [DataMember(Name = "PrioritizedOrders", IsRequired = true)]
        [XmlElement("PrioritizedOrders", typeof(List<PrioritizedOrder>))]
        public List<PrioritizedOrder> PrioritizedOrders { get; set; }

        public string Serialize()
        {
            var serializer = new XmlSerializer(typeof(PrioritizeOrdersResponse));

            var namespaces = new XmlSerializerNamespaces();
            // An empty prefix for the empty namespace stops XmlSerializer from adding its default
            // xsi and xsd declarations to the root element.
            namespaces.Add(string.Empty, string.Empty);

            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = false,
                Indent = false,
                Encoding = new System.Text.UTF8Encoding(false)
            };

            // Utf8StringWriter reports UTF-8, so the XML declaration says utf-8 instead of the
            // utf-16 a plain StringWriter reports.
            var textWriter = new Utf8StringWriter();
            using (var writer = XmlWriter.Create(textWriter, settings))
            {
                serializer.Serialize(writer, this, namespaces);
            }

            // The text is read only after the using block disposes the writer, which flushes any
            // buffered output first.
            return textWriter.ToString();
        }
    }
}
