/*
 * Captures the XML declaration of a loaded document, keeping its raw text plus the version,
 * encoding and standalone values, and writes it back as the xml processing instruction.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TestHarness.XML
{
	public class Declaration : IXmlSerializable
	{
		internal Declaration(Document document) {
			Document = document;
		}

		public Document Document { get; private set; }

		public string Value { get; private set; }

		public string Version { get; private set; }

		public string Encoding { get; private set; }

		public string Standalone { get; private set; }


		#region IXmlSerializable Members

		/// <summary>
		/// Not supported
		/// </summary>
		/// <returns></returns>
		public XmlSchema GetSchema()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Moving to an attribute leaves the reader on it, so the reader is moved back to the
		/// declaration node for the next Read; an absent attribute leaves its property null.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			if (reader.NodeType == XmlNodeType.XmlDeclaration)
			{
				Value = reader.Value;
				if (reader.MoveToAttribute("version"))
				{
					Version = reader.Value;
				}

				if (reader.MoveToAttribute("encoding"))
				{
					Encoding = reader.Value;
				}

				if (reader.MoveToAttribute("standalone"))
				{
					Standalone = reader.Value;
				}

				if (reader.NodeType == XmlNodeType.Attribute)
				{
					reader.MoveToElement();
				}
			}
			else
			{
				throw new InvalidOperationException("Can not read node of type different than 'XmlDeclaration'");
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			// Writes the raw Value as read, so version, encoding and standalone come out as they
			// were in the source.
			writer.WriteProcessingInstruction("xml", this.Value);
		}

		#endregion
	}
}
