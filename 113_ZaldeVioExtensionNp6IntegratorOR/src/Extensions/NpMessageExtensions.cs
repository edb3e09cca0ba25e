/*
 * Turns an Np6 message into a ProductionOrder by decoding the payload as UTF-8 text and
 * deserializing that text as XML.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using ZaldeVio.Extension.Np6Integrator.ORB.Model;
using ZaldeVio.Framework.Np6Messaging;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Extensions
{
    public static class NpMessageExtensions
    {
        private static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            // Rewinds to the start so the deserializer reads the text just written rather than an
            // empty tail.
            stream.Position = 0;
            return stream;
        }

        public static ProductionOrder GetProductionOrder(this NpMessage message)
        {
            var xmlMessage = Encoding.UTF8.GetString(message.Payload);
            var deserializer = new XmlSerializer(typeof(ProductionOrder));
            using (var stream = GenerateStreamFromString(xmlMessage))
            {
                return (ProductionOrder)deserializer.Deserialize(stream);
            }
        }
    }
}
