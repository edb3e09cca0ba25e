/*
 * Converts objects of one type, fixed at construction, to and from XML strings with XmlSerializer,
 * wrapping every outcome in a Result instead of throwing. Serialize writes a fragment with no XML
 * declaration and no xsi/xsd namespace attributes. Deserialize reads the string back as UTF-8
 * bytes. Failures carry a message naming the type or the full exception text.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Shared.Serializer
{
    public class Serializer : ISerializer
    {
        private readonly Type _type;

        public Serializer(Type type)
        {
            _type = type;
        }

        public virtual Result<string> Serialize(object obj)
        {
            try
            {
                string xml;

                var serializer = new XmlSerializer(_type);

                var serializeNamespaces = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding
                // its default xmlns:xsi and xmlns:xsd attributes to the root.
                serializeNamespaces.Add(string.Empty, string.Empty);

                using (var sw = new StringWriter())
                {
                    var xmlWriterSettings = new XmlWriterSettings
                    {
                        OmitXmlDeclaration = true
                    };

                    using (var writer = XmlWriter.Create(sw, xmlWriterSettings))
                    {
                        // The writer is disposed before sw is read, so its buffered output has
                        // been flushed into the StringWriter.
                        serializer.Serialize(writer, obj, serializeNamespaces);
                    }

                    xml = sw.ToString();
                }

                // A null obj is still run through the serializer, but the outcome is reported as
                // failed and carries no Data.
                if (obj != null)
                {
                    return new Result<string>
                    {
                        Success = true,
                        ErrorMessage = string.Empty,
                        Data = xml
                    };
                }

                return new Result<string>
                {
                    Success = false,
                    ErrorMessage = string.Format("Failed to save XML for class: {0}", _type)
                };
            }
            catch (Exception e)
            {
                return new Result<string>
                {
                    Success = false,
                    ErrorMessage = string.Format("Exception saving XML: {0}", e)
                };
            }
        }

        public Result<object> Deserialize(string xml)
        {
            try
            {
                var serializer = new XmlSerializer(_type);

                // Encoding to UTF-8 bytes lets XmlSerializer read from a stream. A null xml throws
                // inside the try and comes back as a failed Result.
                using (var reader = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                {
                    var settings = serializer.Deserialize(reader);

                    if (settings != null)
                    {
                        return new Result<object>
                        {
                            Success = true,
                            ErrorMessage = string.Empty,
                            Data = settings
                        };
                    }

                    return new Result<object>
                    {
                        Success = false,
                        ErrorMessage = string.Format("Failed to load XML for class: {0}", _type)
                    };
                }
            }
            catch (Exception e)
            {
                return new Result<object>
                {
                    Success = false,
                    ErrorMessage = string.Format("Exception deserializing XML: {0}", e)
                };
            }
        }
    }
}
