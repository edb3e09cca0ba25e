/*
 * Reads one rejected product from an XML element, keeping its name, code and quantity, and turns
 * its validation code into a translated message.
 */
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.NewPOS.Common;

namespace SYROTO.NewPOS.Entities.Products
{
    public class InvalidProduct
    {
        public string Name { get; set; }
        public int ProductCode { get; set; }
        public int Quantity { get; set; }
        public string InvalidMsg { get; set; }

        public InvalidProduct(XElement element)
        {
            this.Name = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "name", ""));
            // A missing productCode attribute gives -1.
            this.ProductCode = XmlHelper.GetAttributeValue(element, "productCode", -1);
            this.Quantity = XmlHelper.GetAttributeValue(element, "quantity", 0);
            // The message key is MSG_PRODUCTVALIDATIONCODE_ followed by the raw validationCode
            // text.
            this.InvalidMsg = FormatHelper.Translate_I18N("MSG_PRODUCTVALIDATIONCODE_" + XmlHelper.GetAttributeValue(element, "validationCode", ""));
        }
    }
}
