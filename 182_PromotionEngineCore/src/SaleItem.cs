/*
 * Models one line of a sale, with every value serialised as an attribute of the SaleItem element:
 * sequence, quantity, code, prices, level, parent, promotion markers and flags. Two values stored
 * as strings, parent and referencePrice, have typed companions, ParentInt and
 * ReferencePriceDecimal. Both serializers ignore these companions, which convert on each access.
 * The active-* values have no typed form. The file also declares SingleMatch, an internal holder
 * of a sequence number, a quantity and an exclusion flag.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace PromotionEngine.Core
{
    [Serializable]
    [DataContract(Name = "SaleItem")]
    public class SaleItem
    {

        /// <summary>
        /// IsRequired affects only data-contract serialization; with XmlSerializer a missing seq
        /// attribute reads as 0.
        /// </summary>
        [DataMember(Name = "seq", IsRequired = true)]
        [XmlAttribute("seq")]
        public int Seq { set; get; }

        [DataMember(Name = "qty", IsRequired = true)]
        [XmlAttribute("qty")]
        public int Qty { set; get; }

        [DataMember(Name = "code", IsRequired = true)]
        [XmlAttribute("code")]
        public int Code { set; get; }

        [DataMember(Name = "unitPrice", IsRequired = true)]
        [XmlAttribute("unitPrice")]
        public decimal UnitPrice { set; get; }

        [DataMember(Name = "level", IsRequired = true)]
        [XmlAttribute("level")]
        public int Level { set; get; }



        /// <summary>
        /// Kept as a string so that an absent parent is null rather than 0; XmlSerializer writes no
        /// attribute for null.
        /// </summary>
        [DataMember(Name = "parent", IsRequired = false)]
        [XmlAttribute("parent")]
        public string Parent { set; get; }


        /// <summary>
        /// Converts Parent on each access: null or "" gives null, and "3" gives 3.
        /// </summary>
        [IgnoreDataMember, XmlIgnore]
        public int? ParentInt
        {
            get
            {
                var val = Parent;
                if (string.IsNullOrEmpty(val))
                {
                    return null;
                }
                // Uses the current culture; text such as "1.0" throws FormatException, and values
                // beyond the int range throw OverflowException.
                return Convert.ToInt32(val);
            }

            set
            {
                // Assigning null removes the parent attribute on the next serialization; otherwise
                // the number is stored as its text.
                Parent = value != null ? value.ToString() : null;
            }
        }

        [DataMember(Name = "name", IsRequired = false)]
        [XmlAttribute("name")]
        public string Name { set; get; }

        /// <summary>
        /// Optional numeric and boolean attributes read as 0 or false when absent.
        /// </summary>
        [DataMember(Name = "quantityPromo", IsRequired = false)]
        [XmlAttribute("quantityPromo")]
        public int QuantityPromo { set; get; }


        [DataMember(Name = "netUnitPrice", IsRequired = true)]
        [XmlAttribute("netUnitPrice")]
        public decimal NetUnitPrice { set; get; }

        [DataMember(Name = "taxUnitAmount", IsRequired = true)]
        [XmlAttribute("taxUnitAmount")]
        public decimal TaxUnitAmount { set; get; }

        [DataMember(Name = "totalPrice", IsRequired = true)]
        [XmlAttribute("totalPrice")]
        public decimal TotalPrice { set; get; }

        /// <summary>
        /// When the attribute is absent, PromotionId reads as 0, and so does PromotionCounter
        /// below.
        /// </summary>
        [DataMember(Name = "promotionId", IsRequired = false)]
        [XmlAttribute("promotionId")]
        public long PromotionId { set; get; }

        [DataMember(Name = "promotionCounter", IsRequired = false)]
        [XmlAttribute("promotionCounter")]
        public int PromotionCounter { set; get; }

        /// <summary>
        /// Boolean attributes are written as "true" or "false".
        /// </summary>
        [DataMember(Name = "eligible", IsRequired = false)]
        [XmlAttribute("eligible")]
        public bool Eligible { get; set; }


        [DataMember(Name = "nonProduct", IsRequired = false)]
        [XmlAttribute("nonProduct")]
        public bool NonProduct { get; set; }


        [DataMember(Name = "familyGroup", IsRequired = false)]
        [XmlAttribute("familyGroup")]
        public string FamilyGroup { get; set; }

        [DataMember(Name = "productSetAlias", IsRequired = false)]
        [XmlAttribute("productSetAlias")]
        public string ProductSetAlias { get; set; }

        [DataMember(Name = "isCanAdd", IsRequired = false)]
        [XmlAttribute("isCanAdd")]
        public bool IsCanAdd { get; set; }

        [DataMember(Name = "isExtra", IsRequired = false)]
        [XmlAttribute("isExtra")]
        public bool IsExtra { get; set; }

        [DataMember(Name = "isChoice", IsRequired = false)]
        [XmlAttribute("isChoice")]
        public bool IsChoice { get; set; }

        [DataMember(Name = "isCostInclusive", IsRequired = false)]
        [XmlAttribute("isCostInclusive")]
        public bool IsCostInclusive { get; set; }


        /// <summary>
        /// Stored as text so that a missing price stays null; ReferencePriceDecimal converts it.
        /// </summary>
        [DataMember(Name = "referencePrice", IsRequired = false)]
        [XmlAttribute("referencePrice")]
        public string ReferencePrice { get; set; }


        /// <summary>
        /// Convert.ToDecimal and ToString use the invariant culture, so a value such as "1.5"
        /// round-trips on machines that use a comma as the decimal separator.
        /// </summary>
        [IgnoreDataMember, XmlIgnore]
        public decimal? ReferencePriceDecimal
        {
            get
            {
                var val = ReferencePrice;
                if (string.IsNullOrEmpty(val))
                {
                    return null;
                }
                // "12.50" gives 12.50m, and null or "" gives null before any parsing.
                return Convert.ToDecimal(val, CultureInfo.InvariantCulture);
            }

            set
            {
                // Decimal keeps its scale when printed, so 12.50m is stored as "12.50".
                ReferencePrice = value != null ? value.Value.ToString(CultureInfo.InvariantCulture) : null;
            }
        }


        /// <summary>
        /// These active-* values stay as raw strings, and null when the attribute is absent.
        /// </summary>
        [DataMember(Name = "activePromotionId", IsRequired = false)]
        [XmlAttribute("activePromotionId")]
        public string ActivePromotionId { get; set; }

        [DataMember(Name = "activePromotionCounter", IsRequired = false)]
        [XmlAttribute("activePromotionCounter")]
        public string ActivePromotionCounter { get; set; }

        [DataMember(Name = "activeStepNumber", IsRequired = false)]
        [XmlAttribute("activeStepNumber")]
        public string ActiveStepNumber { get; set; }

        [DataMember(Name = "activeOfferId", IsRequired = false)]
        [XmlAttribute("activeOfferId")]
        public string ActiveOfferId { get; set; }
    }


    /// <summary>
    /// Has plain internal fields with no serialization attributes, defaulting to 0, 0 and false.
    /// </summary>
    internal class SingleMatch
    {
        internal int Seq;
        internal int Qty;
        internal bool ExcludedFromPromotions;
    }

}
