/*
 * Holds one grill entry of an order, read from the attributes of an XML element whose names come
 * from the nested Attributes constants. The XML constructor fills every property in turn. Missing
 * integers and decimals default to zero and missing strings to empty, while the three nullable
 * amounts stay null when absent. Clone builds a new instance through the parameterless constructor
 * and copies each property across, so both paths produce the same set of properties.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using SYROTO.NewPOS.Common;
using SYROTO.Common;

namespace SYROTO.NewPOS.Entities
{
    /// <summary>
    /// Represents a single grill data element in the order set.
    /// </summary>
    public sealed class OrderProductGrill: ICloneable
    {
        /// <summary>
        /// Attribute names looked up on the grill element; the constructor reads each one by these
        /// exact, case-sensitive names.
        /// </summary>
        public struct Attributes
        {
            public const string Code = "code";
            public const string Quantity = "qty";            
            public const string ModQuantity = "modQty";
            public const string Name = "name";
            public const string Text = "text";
            public const string Modifiers = "modifiers";
            public const string UnitPrice = "unitPrice";
            public const string UnitTax = "unitTax";
            public const string TotalTax = "totalTax";
            public const string TotalPrice = "totalPrice";
            public const string BPTotalTax = "bPTotalTax";
            public const string BPTotalPrice = "bPTotalPrice";
            public const string DiscountAmount = "discountAmount";
            public const string DefaultQty = "defQty";
            public const string Energy = "energy";
            public const string IsLANRAREL = "isLANRAREL";
        }

        /// <summary>
        /// Leaves every property at its type default, including null for the three nullable
        /// amounts; Clone relies on this constructor before assigning values.
        /// </summary>
        public OrderProductGrill() { }

        public OrderProductGrill(XElement grill)
        {
            // Fixes the decimal separator to a dot so a price like "2.50" parses as 2.50 whatever
            // the machine's culture; only the decimal parses below use it.
            var nfi = new NumberFormatInfo {NumberDecimalSeparator = "."};

            // A present but non-numeric or out-of-range value makes int.Parse throw, so the
            // constructor fails instead of defaulting; only an absent attribute yields 0.
            Code = grill.Attribute(Attributes.Code) != null
                ? int.Parse(grill.Attribute(Attributes.Code).Value)
                : 0;
            
            // Quantity, DefaultQuantity and ModifiedQuantity are parsed independently; nothing
            // here checks one against another.
            Quantity = grill.Attribute(Attributes.Quantity) != null
                ? int.Parse(grill.Attribute(Attributes.Quantity).Value)
                : 0;

            DefaultQuantity = grill.Attribute(Attributes.DefaultQty) != null
                ? int.Parse(grill.Attribute(Attributes.DefaultQty).Value)
                : 0;

            ModifiedQuantity = grill.Attribute(Attributes.ModQuantity) != null
                ? int.Parse(grill.Attribute(Attributes.ModQuantity).Value)
                : 0;

            // Name and Text pass through FormatHelper.TranslateSymbols, unlike Energy, which is
            // stored exactly as read.
            Name = grill.Attribute(Attributes.Name) != null
                ? FormatHelper.TranslateSymbols(grill.Attribute(Attributes.Name).Value)
                : string.Empty;

            Text = grill.Attribute(Attributes.Text) != null
                ? FormatHelper.TranslateSymbols(grill.Attribute(Attributes.Text).Value)
                : string.Empty;

            Modifier = grill.Attribute(Attributes.Modifiers) != null
                ? int.Parse(grill.Attribute(Attributes.Modifiers).Value)
                : 0;

            UnitPrice = grill.Attribute(Attributes.UnitPrice) != null
                ? decimal.Parse(grill.Attribute(Attributes.UnitPrice).Value, nfi)
                : 0;

            UnitTax = grill.Attribute(Attributes.UnitTax) != null
                ? decimal.Parse(grill.Attribute(Attributes.UnitTax).Value, nfi)
                : 0;

            TotalPrice = grill.Attribute(Attributes.TotalPrice) != null
                ? decimal.Parse(grill.Attribute(Attributes.TotalPrice).Value, nfi)
                : 0;

            TotalTax = grill.Attribute(Attributes.TotalTax) != null
                ? decimal.Parse(grill.Attribute(Attributes.TotalTax).Value, nfi)
                : 0;

            // When the attribute is absent the property is assigned to itself, which is still null
            // at this point, so these three amounts stay null and can be told apart from an
            // explicit 0.
            BPTotalPrice = grill.Attribute(Attributes.BPTotalPrice) != null
                ? decimal.Parse(grill.Attribute(Attributes.BPTotalPrice).Value, nfi)
                : BPTotalPrice;

            BPTotalTax = grill.Attribute(Attributes.BPTotalTax) != null
                ? decimal.Parse(grill.Attribute(Attributes.BPTotalTax).Value, nfi)
                : BPTotalTax;

            DiscountAmount = grill.Attribute(Attributes.DiscountAmount) != null
                ? decimal.Parse(grill.Attribute(Attributes.DiscountAmount).Value, nfi)
                : DiscountAmount;

            // Energy keeps the raw attribute text, or an empty string when missing, so it is never
            // null after this constructor.
            if (grill.Attribute(Attributes.Energy) != null)
            {
                Energy = grill.Attribute(Attributes.Energy).Value;    
            }
            else
            {
                Energy = string.Empty;
            }


            // Only the exact lowercase text "true" sets the flag; "True", "1" or an absent
            // attribute all give false.
            IsLANRAREL = (grill.Attribute(Attributes.IsLANRAREL) == null) ? false : 
                grill.Attribute(Attributes.IsLANRAREL).Value.Equals("true") ? true: false;



        }

        public int Code { get; set; }
        public int Quantity { get; set; }
        public int DefaultQuantity { get; set; }        
        public int ModifiedQuantity { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public int Modifier { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal UnitTax { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalTax { get; set; }
        public decimal? BPTotalPrice { get; set; }
        public decimal? BPTotalTax { get; set; }
        public decimal? DiscountAmount { get; set; }
        public string Energy { get; set; }
        public bool IsLANRAREL { get; set; }

        /// <summary>
        /// Returns object as ICloneable requires, so callers must cast the result back to
        /// OrderProductGrill.
        /// </summary>
        public object Clone()
        {
            // Every property is copied, so the clone carries the same values as this instance.
            var cloned = new OrderProductGrill
                             {
                                 Code = this.Code,
                                 Quantity = this.Quantity,                                 
                                 ModifiedQuantity = this.ModifiedQuantity,
                                 Name = this.Name,
                                 Text = this.Text,
                                 Modifier = this.Modifier,
                                 UnitPrice = this.UnitPrice,
                                 UnitTax = this.UnitTax,
                                 TotalPrice = this.TotalPrice,
                                 TotalTax = this.TotalTax,
                                 BPTotalPrice = this.BPTotalPrice,
                                 BPTotalTax = this.BPTotalTax,
                                 DefaultQuantity = this.DefaultQuantity,
                                 DiscountAmount = this.DiscountAmount,
                                 Energy = this.Energy,
                                 IsLANRAREL = IsLANRAREL
                             };
            return cloned;
        }
    }
}
