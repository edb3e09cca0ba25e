/*
 * Represents one line of a sale as a flat set of XML attributes: sequence, quantity, product code,
 * price breakdown, parent link, promotion assignment and option flags. Parent and ReferencePrice
 * are carried as strings so they can be absent. ParentInt and ReferencePriceDecimal give typed
 * views over them, converting on every read and write and mapping null or empty text to null.
 */
namespace ZaldeVio.Contracts.PosContracts.Promotion{
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;
    using System;
    using System.Globalization;

	[DataContract(Name = "SaleItem")]
    [System.Serializable]
    public class SaleItem
    {
        #region Attributes

        [DataMember(Name = "seq", IsRequired = true)] 
        [XmlAttribute("seq")]
        public int Seq { get; set; }

        [DataMember(Name = "qty", IsRequired = true)] 
        [XmlAttribute("qty")]
        public int Qty { get; set; }

        [DataMember(Name = "code", IsRequired = true)] 
        [XmlAttribute("code")]
        public int Code { get; set; }

        [DataMember(Name = "unitPrice", IsRequired = true)] 
        [XmlAttribute("unitPrice")]
        public decimal UnitPrice { get; set; }

        [DataMember(Name = "level", IsRequired = true)] 
        [XmlAttribute("level")]
        public int Level { get; set; }

        /// <summary>
        /// A null Parent or Name is left out of the XML entirely.
        /// </summary>
        [DataMember(Name = "parent", IsRequired = false)] 
        [XmlAttribute("parent")]
        public string Parent { get; set; }

        [DataMember(Name = "name", IsRequired = false)]
        [XmlAttribute("name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Non-nullable ints and bools like this one are still written with their default 0 or
        /// false even though IsRequired is false; only null strings are omitted.
        /// </summary>
        [DataMember(Name = "quantityPromo", IsRequired = false)]
        [XmlAttribute("quantityPromo")]
        public int QuantityPromo { get; set; }
        
        /// <summary>
        /// XmlSerializer writes decimals in invariant format, so 1.5 appears as "1.5" regardless of
        /// machine culture.
        /// </summary>
        [DataMember(Name = "netUnitPrice", IsRequired = true)]
        [XmlAttribute("netUnitPrice")]
        public decimal NetUnitPrice { get; set; }

        [DataMember(Name = "taxUnitAmount", IsRequired = true)]
        [XmlAttribute("taxUnitAmount")]
        public decimal TaxUnitAmount { get; set; }

        [DataMember(Name = "totalPrice", IsRequired = true)]
        [XmlAttribute("totalPrice")]
        public decimal TotalPrice { get; set; }

        /// <summary>
        /// Reads as 0 when no promotionId attribute is present.
        /// </summary>
        [DataMember(Name = "promotionId", IsRequired = false)]
        [XmlAttribute("promotionId")]
        public long PromotionId { get; set; }

        [DataMember(Name = "promotionCounter", IsRequired = false)]
        [XmlAttribute("promotionCounter")]
        public int PromotionCounter { get; set; }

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
        /// Kept as text so it can be missing; ReferencePriceDecimal parses and formats it.
        /// </summary>
        [DataMember(Name = "referencePrice", IsRequired = false)]
        [XmlAttribute("referencePrice")]
        public string ReferencePrice { get; set; }

        /// <summary>
        /// These active-step fields are stored as text, with no typed view or conversion in this
        /// class.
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
        #endregion

        #region NonSerialized Properties
        [IgnoreDataMember]
        [XmlIgnore]
        public int? ParentInt
        {
            get
            {
                var parentValue = Parent;
                // "3" gives 3, and null or "" gives null; "abc" throws FormatException, and a
                // value beyond the int range throws OverflowException.
                return string.IsNullOrEmpty(parentValue) ? (int?)null : Convert.ToInt32(parentValue);
            }
            // Null clears Parent, so the attribute is dropped on write.
            set { Parent = value.HasValue ? value.ToString() : null; }
        }

        /// <summary>
        /// A value of 2.5 is stored as "2.5" and read back as 2.5, while null or empty text reads
        /// as null.
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public decimal? ReferencePriceDecimal
        {
            get
            {
                var value = ReferencePrice;
                // Converts using the invariant culture, so "1.50" parses the same on every machine;
                // non-numeric text throws.
                return string.IsNullOrEmpty(value) ? (decimal?)null : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            // Writes with the invariant culture, so the value reads back under any culture
            // settings.
            set { ReferencePrice = value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : null; }
        }

        #endregion
	}
}
