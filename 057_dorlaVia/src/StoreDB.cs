/*
 * XML shapes for NewPOS store data. Document wraps StoreDB entries, each holding tax tables made
 * of TaxType records with an id, rounding, the rate as text and a statusCode attribute.
 * ManuelZReport reads the first StoreDB's first tax table and treats statusCode "ACTIVE" as
 * enabled. PosDB, POSOptions and StoreProfile model other elements. Element names follow the
 * property names unless XmlElement or XmlAttribute set them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace dorlaVia
{
    [Serializable]
    [XmlRoot]
    public class PosDB
    {
        [XmlElement("POSOptions")]
        public List<POSOptions> POSOptions { get; set; }
    }

    [Serializable]
    public class POSOptions {
        public string PosNumber { get; set; }
    }

    [Serializable]
    [XmlRoot(ElementName = "Document")]
    public class Document
    {
        [XmlElement(ElementName = "StoreDB")]
        public List<StoreDB> StoreDB { get; set; }
    }
    [Serializable]
    public class StoreDB
    {
        [XmlElement("TaxTable")]
        public List<TaxTable> TaxTable { get; set; }

    }
    [Serializable]
    public class StoreProfile
    {
        public string StoreIdNumber { get; set; }
    }
    [Serializable]
    public class TaxTable
    {
        [XmlElement("TaxType")]
        public List<TaxType> TaxType { get; set; }
    }
    [Serializable]
    public class TaxType
    {
        public string TaxId { get; set; }
        public string Rounding { get; set; }
        public string TaxRate { get; set; }       
       
        /// <summary>
        /// Read from an XML attribute rather than a child element; compared to "ACTIVE" when
        /// building VAT slots.
        /// </summary>
        [XmlAttribute("statusCode")]
        public string statusCode { get; set; }


    }
}
