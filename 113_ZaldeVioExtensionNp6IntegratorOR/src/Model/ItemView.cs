/*
 * XML shape of one ordered item, with integer product code and quantity child elements.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Model
{
    public class ItemView
    {
        [XmlElement("productCode")]
        public int Code { get; set; }

        [XmlElement("quantity")]
        public int Quantity { get; set; }
    }
}
