/*
 * Base for multichannel results that build their own XML. Subclasses supply ToXml, and WriteXml
 * saves that element to the given writer.
 */
using System;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    [Serializable]
    public abstract class ValleroResult
    {
        public abstract XElement ToXml();

        /// <summary>
        /// Returns null, so no schema is offered.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotImplementedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            this.ToXml().Save(writer);
        }
    }
}
