/*
 * Reads one order line from an Item element, parsing its flags and numbers and building the
 * product tree from its first Product child.
 */
using System.Linq;
using System.Xml.Linq;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public class Item : IItem
    {
        public Item(XElement item)
        {
            // bool.Parse accepts only true or false, ignoring case and surrounding whitespace.
            // Other text such as 1 throws FormatException.
            this.Voided = bool.Parse(item.Attribute("voided").Value);
            this.CurrentSelected = bool.Parse(item.Attribute("currentSelected").Value);
            this.QtyPromo = int.Parse(item.Attribute("qtyPromo").Value);
            this.Index = int.Parse(item.Attribute("index").Value);
            // First throws InvalidOperationException when there is no Product child, and any later
            // Product children are ignored.
            this.Product = new Product(item.Elements("Product").First());
        }

        public bool Voided { get; set; }

        public int QtyPromo { get; set; }

        public bool CurrentSelected { get; set; }

        public int Index { get; set; }

        public IProduct Product { get; set; }
    }
}
