/*
 * Maps the outage XML onto objects: a ProdOutageDb root holds Product elements, each with an
 * integer code attribute, and FromXml turns the whole file text into one collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace ZaldeVio.Plugin.ProductOutage
{
    [Serializable]
    [XmlRoot("ProdOutageDb")]
    public class ProdOutageCollection
    {
        [DataMember(Name = "Product")]
        [XmlElement("Product")]
        public List<ProdOutageItem> Items;

        public static ProdOutageCollection FromXml(string xmlString)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(xmlString);
            writer.Flush();
            // Rewinds the stream after writing so the reader starts at the first character rather
            // than at the end.
            stream.Position = 0;
            var serializer = new XmlSerializer(typeof(ProdOutageCollection));
            // DTDs are refused and no resolver is set, so the reader fetches no external entities.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(stream, settings))
            {
                return (ProdOutageCollection)serializer.Deserialize(reader);
            }
        }

        public class ProdOutageItem
        {
            /// <summary>
            /// If the code attribute is missing, the field stays 0; a non-integer value makes
            /// Deserialize throw.
            /// </summary>
            [DataMember(Name = "code")]
            [XmlAttribute("code")]
            public int Code;
        }
    }
}
