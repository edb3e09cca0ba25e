/*
 * Builds one promotion from its element's attributes. The id and name stay as strings, and qty
 * defaults to 0 only when the attribute is missing.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Promo : IPromo
    {
        public Promo(XElement promoXml)
        {
            id = (string)promoXml.Attribute("id");
            name = (string)promoXml.Attribute("name");
            qty = promoXml.Attribute("qty") != null ? (int)promoXml.Attribute("qty") : 0;
        }
        public string id { get; set; }
        public string name { get; set; }
        public int qty { get; set; }
    }
}
