/*
 * Abstract base for configuration readers that parse an XML string into a shared XDocument, which
 * subclasses read in Build. Load rejects null or empty input with ArgumentNullException and lets
 * XDocument.Parse throw on malformed XML. Load returns this, so calls can chain as
 * Load(xml).Build().
 */
using System;
using System.Xml.Linq;

namespace SYROTO.NewPOS.Configuration.Core
{
    public abstract class Db
    {
        protected XDocument _xdoc;

        public abstract Db Build();

        protected Db()
        {
        }

        protected Db(string xmlData)
            : this()
        {
            this.Load(xmlData);
        }

        public Db Load(string xmlData)
        {
            if (string.IsNullOrEmpty(xmlData))
            {
                throw new ArgumentNullException("xmlData");
            }

            this._xdoc = XDocument.Parse(xmlData);
            return this;
        }
    }
}
