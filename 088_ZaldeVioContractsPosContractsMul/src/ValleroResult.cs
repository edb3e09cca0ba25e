using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
	/// <summary>
	/// Base class for multichannel operations return types.
	/// </summary>
	[Serializable]
	public abstract class ValleroResult
	{
		/// <summary>
		/// Derived results build their whole XML form here.
		/// </summary>
		public abstract XElement ToXml();

		public XmlSchema GetSchema()
		{
			return null; // Not used
		}

		/// <summary>
		/// Results are write-only in XML. Deserializing through this path throws.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			throw new NotImplementedException();
		}

		public void WriteXml(XmlWriter writer)
		{
			// Writes the element built by ToXml to the writer.
			ToXml().WriteTo(writer);
		}
	}
}
