/*
 * Turns one item element into a tree of order-line values. Scalar fields come from attributes, and
 * the child Promo, Item and TaxChain elements become lists of Promo, nested Item and TaxChain
 * objects. Because nested items are built by this same constructor, a whole item hierarchy is
 * parsed in one call from the top element. Each numeric or boolean attribute defaults to 0 or
 * false only when it is absent, so malformed text throws and aborts the whole tree. String
 * attributes are kept as raw text, or null.
 */
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Item : IItem
    {
        public Item(XElement itemXml)
        {
            // Casting a null attribute to int throws, hence the test first. For example,
            // code="105" gives 105, and no code attribute gives 0.
            code = itemXml.Attribute("code") != null ? (int)itemXml.Attribute("code") : 0;
            type = (string)itemXml.Attribute("type");
            action = (string)itemXml.Attribute("action");
            familyGroup = (string)itemXml.Attribute("familyGroup");
            category = (string)itemXml.Attribute("category");
            level = itemXml.Attribute("level") != null ? (int)itemXml.Attribute("level") : 0;
            id = itemXml.Attribute("id") != null ? (int)itemXml.Attribute("id") : 0;
            displayOrder = itemXml.Attribute("displayOrder") != null ? (int)itemXml.Attribute("displayOrder") : 0;
            qty = itemXml.Attribute("qty") != null ? (int)itemXml.Attribute("qty") : 0;
            qtyVoided = itemXml.Attribute("qtyVoided") != null ? (int)itemXml.Attribute("qtyVoided") : 0;
            grillQty = itemXml.Attribute("grillQty") != null ? (int)itemXml.Attribute("grillQty") : 0;
            grillModifier = itemXml.Attribute("grillModifier") != null ? (int)itemXml.Attribute("grillModifier") : 0;
            qtyPromo = itemXml.Attribute("qtyPromo") != null ? (int)itemXml.Attribute("qtyPromo") : 0;
            // chgAfterTotal accepts XML boolean text such as "true", "false", "1" or "0".
            chgAfterTotal = itemXml.Attribute("chgAfterTotal") != null ? (bool)itemXml.Attribute("chgAfterTotal") : false;
            // Price and tax attributes use the XML invariant number format, so "3.50" gives 3.5 on
            // any machine culture, while "3,50" throws.
            bdPrice = itemXml.Attribute("BDPrice") != null ? (double)itemXml.Attribute("BDPrice") : 0;
            bdTax = itemXml.Attribute("BDTax") != null ? (double)itemXml.Attribute("BDTax") : 0;
            bpPrice = itemXml.Attribute("BPPrice") != null ? (double)itemXml.Attribute("BPPrice") : 0;
            bpTax = itemXml.Attribute("BPTax") != null ? (double)itemXml.Attribute("BPTax") : 0;
            totalPrice = itemXml.Attribute("totalPrice") != null ? (double)itemXml.Attribute("totalPrice") : 0;
            totalTax = itemXml.Attribute("totalTax") != null ? (double)itemXml.Attribute("totalTax") : 0;        
            // These descriptive attributes are not checked first, because casting a missing
            // attribute to string yields null rather than throwing.
            dayPart = (string)itemXml.Attribute("dayPart");
            description = (string)itemXml.Attribute("description");
            department = (string)itemXml.Attribute("department");
            departmentClass = (string)itemXml.Attribute("departmentClass");
            departmentSubClass = (string)itemXml.Attribute("departmentSubClass");
            unitPrice = itemXml.Attribute("unitPrice") != null ? (double)itemXml.Attribute("unitPrice") : 0;
            unitTax = itemXml.Attribute("unitTax") != null ? (double)itemXml.Attribute("unitTax") : 0;
            // Elements reads only direct children, so promos inside nested items belong to those
            // nested items. The list is empty, not null, when there are none.
            promo = itemXml.Elements("Promo").Select(element => (IPromo)new Promo(element)).ToList();
            // Each child Item element recurses into this constructor, so arbitrarily deep combos
            // are parsed depth-first. The list is empty for a leaf item.
            item = itemXml.Elements("Item").Select(element => (IItem)new Item(element)).ToList();
            // Tax chains follow the same rule: direct children only, with an empty list when none
            // are present.
            taxChain = itemXml.Elements("TaxChain").Select(element => (ITaxChain)new TaxChain(element)).ToList();
        }
        public int code { get; set; }
        public string type { get; set; }        
        public string action { get; set; }
        public string familyGroup { get; set; }
        public string category { get; set; }
        public int level { get; set; }
        public int id { get; set; }
        public int displayOrder { get; set; }
        public int qty { get; set; }
        public int qtyVoided { get; set; }
        public int grillQty { get; set; }
        public int grillModifier { get; set; }
        public int qtyPromo { get; set; }
        public bool chgAfterTotal { get; set; }
        public double bdPrice { get; set; }
        public double bdTax { get; set; }
        public double bpPrice { get; set; }
        public double bpTax { get; set; }
        public double totalPrice { get; set; }
        public double totalTax { get; set; }
        public string dayPart { get; set; }
        public string description { get; set; }
        public string department { get; set; }
        public string departmentClass { get; set; }
        public string departmentSubClass { get; set; }
        public double unitPrice { get; set; }
        public double unitTax { get; set; }
        public List<IPromo> promo { get; set; }
        public List<IItem> item { get; set; }
        public List<ITaxChain> taxChain { get; set; }
    }
}
