/*
 * Turns any object into an XML string using XmlSerializer, which is built from the object's
 * runtime type. The XML declaration is kept and the output is not indented.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ZaldeVio.Plugin.PromotionEngine
{
    internal static class ExtensionsUtils
    {
        public static string ToXml(this object obj)
        {
            // The serializer comes from GetType(), so a null argument throws before any
            // serialization starts.
            var serializer = new XmlSerializer(obj.GetType());

            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = false,
                Indent = false,
                Encoding = new UTF8Encoding(false)
            };

            var sb = new StringBuilder();
            // Disposing the writer at the end of the using block flushes its buffered output into
            // sb. ToString is therefore called only after that point, so the string is complete.
            using (var writer = XmlWriter.Create(sb, settings))
            {
                serializer.Serialize(writer, obj);
            }

            return sb.ToString();
        }
    }
}
