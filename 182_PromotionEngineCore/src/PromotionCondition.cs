/*
 * Abstract base for promotion checks: subclasses implement ValidateCondition, revalidation reruns
 * that check unless overridden, PreProcess is an empty hook, and ToXml serializes the concrete
 * instance to a stream.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PromotionEngine.Core {
        [System.Serializable]
        public abstract class PromotionCondition {
                internal abstract bool ValidateCondition(InternalState state);
                internal virtual bool RevalidateCondition(InternalState state) {
                        return ValidateCondition(state);
                }
                internal virtual void PreProcess(InternalState state, Promotion promotion) {

                }

                public void ToXml(System.IO.Stream stream, bool omitXmlDeclaration = true, bool indent = true, Encoding encoding = null) {
            // Using the runtime type means subclass fields are serialized too.
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            var xmlWriterSettings = new XmlWriterSettings {
                OmitXmlDeclaration = omitXmlDeclaration,
                Indent = indent,
                Encoding = encoding ?? new UTF8Encoding(/*encoderShouldEmitUTF8Identifier*/false)
            };
            // Disposing the writer flushes output; the caller's stream stays open.
            using(var xmlWriter = XmlWriter.Create(stream, xmlWriterSettings)) {
                serializer.Serialize(xmlWriter, this);
            }
        }
        }
}
