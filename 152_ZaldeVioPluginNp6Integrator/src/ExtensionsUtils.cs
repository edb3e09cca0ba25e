using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using ZaldeVio.Framework;
using System.Runtime.Serialization.Json;

namespace ZaldeVio.Plugin.Np6Integrator
{
    internal static class ExtensionsUtils
    {
        public static string ToXml(this object obj)
        {
            // The serializer comes from the runtime type, so derived objects serialize with their
            // own members.
            var serializer = new XmlSerializer(obj.GetType());
            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = false,
                Indent = false,
                Encoding = new UTF8Encoding(false)
            };

            var stringBuilder = new StringBuilder();

            using (var xmlWriter = XmlWriter.Create(stringBuilder, settings))
            {
                serializer.Serialize(xmlWriter, obj);
            }

            return stringBuilder.ToString();

        }

        public static string ToJson(this object obj)
        {
            var stream1 = new MemoryStream();
            var ser = new DataContractJsonSerializer(obj.GetType());
            ser.WriteObject(stream1, obj);

            // Rewind is required; after WriteObject the position is at the end and ReadToEnd would
            // return nothing.
            stream1.Position = 0;
            var sr = new StreamReader(stream1);
            return sr.ReadToEnd();
        }

        public static string GetMessageParameter(this XElement zaldeviomessage, string parameterName, string defaultValue = null)
        {
            // The first Parameter with a matching name attribute wins; defaultValue is returned
            // only when none matches.
            return zaldeviomessage.Descendants("Parameter")
                            .Where(el => el.GetAttribute("name", "") == parameterName)
                            .Select(el => el.GetAttribute("value"))
                            .FirstOrDefault()
                   ?? defaultValue;
        }
    }
}
