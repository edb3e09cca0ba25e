/*
 * Holds the sale under evaluation: amounts, metadata, the list of SaleItems, and a record of
 * applied promotions. That record is kept as an XML string. Three properties view it:
 * AppliedPromotions gives the whole element, AppliedPromotionsInt the pipe-separated ids in its
 * text, and HasExclusivePromotion its attribute. The id array and the flag are cached copies that
 * the setters keep in step with the string. SaleAmountSetUp is a separate options holder whose
 * constructor switches every inclusion flag and pre-tax validation on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{
    [Serializable]
    [DataContract(Name = "Sale")]
    public class Sale
    {

        /// <summary>
        /// Stored as text, and the getter parses it anew on every call, so edits to a returned
        /// XElement do not reach the sale until the element is assigned back.
        /// </summary>
        private string _appliedPromotions;

        public Sale()
        {
            SaleItems = new List<SaleItem>();
            TransactionKind = "Sale";
            // The starting record has no ids and the flag false, which matches the initial empty
            // id array and false flag.
            _appliedPromotions = @"<AppliedPromotions hasExclusivePromotion='false'/>";
        }


        /// <summary>
        /// XmlAnyElement lets XmlSerializer read and write this element as raw XML instead of
        /// mapping it to a type.
        /// </summary>
        [DataMember(Name = "AppliedPromotions")]
        [XmlAnyElement("AppliedPromotions")]
        public XElement AppliedPromotions
        {
            get
            {
                return XElement.Parse(_appliedPromotions);
            }
            set
            {
                // The string is replaced before parsing. A null value throws
                // NullReferenceException here, and a bad id later leaves the new string beside the
                // old array.
                _appliedPromotions = value.ToString();
                // Value joins all text in the element: "12|40" gives [12, 40], and empty or
                // whitespace gives []. A non-numeric or empty segment makes long.Parse throw.
                _appliedPromotionsInt = string.IsNullOrWhiteSpace(value.Value) ? new long[] { } : value.Value.Split('|').Select(long.Parse).ToArray();

                var attrExclusive = value.Attribute("hasExclusivePromotion");
                // When the attribute is missing, the cached flag keeps its previous value.
                if (attrExclusive != null)
                {
                    // An unparsable value sets the flag to false, because bool.TryParse assigns
                    // false on failure.
                    bool.TryParse(attrExclusive.Value, out _hasExclusivePromotion);
                }
            }
        }

        private long[] _appliedPromotionsInt = new long[] { };

        [XmlIgnore]
        public long[] AppliedPromotionsInt
        {
            get { return _appliedPromotionsInt; }
            set
            {
                // Setting Value replaces the element's content with the joined ids, so [5, 9]
                // becomes the text "5|9" while the attribute is kept.
                _appliedPromotionsInt = value;
                var elem = XElement.Parse(_appliedPromotions);
                elem.Value = string.Join("|", _appliedPromotionsInt);
                _appliedPromotions = elem.ToString();
            }
        }


        /// <summary>
        /// The decimal and DateTime members below are written as attributes in XmlSerializer's
        /// invariant XML formats.
        /// </summary>
        [DataMember(Name = "amount", IsRequired = true)]
        [XmlAttribute("amount")]
        public decimal Amount { set; get; }

        [DataMember(Name = "netTotalAmount", IsRequired = true)]
        [XmlAttribute("netTotalAmount")]
        public decimal NetTotalAmount { set; get; }

        [DataMember(Name = "bdNetTotalAmount", IsRequired = true)]
        [XmlAttribute("bdNetTotalAmount")]
        public decimal BeforeDiscountNetTotalAmount { set; get; }

        [DataMember(Name = "taxTotalAmount", IsRequired = true)]
        [XmlAttribute("taxTotalAmount")]
        public decimal TaxTotalAmount { set; get; }

        [DataMember(Name = "bdTaxTotalAmount", IsRequired = true)]
        [XmlAttribute("bdTaxTotalAmount")]
        public decimal BeforeDiscountTaxTotalAmount { set; get; }

        [DataMember(Name = "type", IsRequired = true)]
        [XmlAttribute("type")]
        public string Type { set; get; }


        [DataMember(Name = "createdAt", IsRequired = true)]
        [XmlAttribute("createdAt")]
        public DateTime CreatedAt { set; get; }



        [DataMember(Name = "orderTakerPlatform")]
        [XmlAttribute("orderTakerPlatform")]
        public string OrderTakerPlatform { set; get; }


        [DataMember(Name = "dayPart")]
        [XmlAttribute("dayPart")]
        public string DayPart { set; get; }


        /// <summary>
        /// Set to "Sale" by the constructor; a document that omits the attribute keeps that value.
        /// </summary>
        [DataMember(Name = "transactionKind")]
        [XmlAttribute("transactionKind")]
        public string TransactionKind { set; get; }


        [DataMember(Name = "saleStatus")]
        [XmlAttribute("saleStatus")]
        public string SaleStatus { set; get; }


        [DataMember(Name = "SaleItem")]
        [XmlElement("SaleItem")]
        public List<SaleItem> SaleItems { set; get; }


        /// <summary>
        /// Backing field for HasExclusivePromotion, also set by the AppliedPromotions setter.
        /// </summary>
        bool _hasExclusivePromotion;

        /// <summary>
        /// The flag that the sale has an exclusive promotion
        /// </summary>
        [XmlIgnore]
        public bool HasExclusivePromotion
        {
            get
            {
                return _hasExclusivePromotion;
            }
            set
            {
                _hasExclusivePromotion = value;
                var elem = XElement.Parse(_appliedPromotions);
                // The bool is written as "true" or "false", which the AppliedPromotions setter
                // reads back with bool.TryParse.
                elem.SetAttributeValue("hasExclusivePromotion", _hasExclusivePromotion);
                _appliedPromotions = elem.ToString();
            }
        }
    }

    /// <summary>
    /// A set of options with defaults: every Include flag and PreTaxValidation start true,
    /// ExcludeCodes starts empty, and Minimum stays null.
    /// </summary>
    public class SaleAmountSetUp
    {
        public SaleAmountSetUp()
        {
            ExcludeCodes = new List<int>();
            PreTaxValidation = true;
            IncludeEligible = true;
            IncludeNonProduct = true;
            IncludePromotional = true;
          
        }

        public decimal? Minimum { get; set; }

        public bool IncludeNonProduct { get; set; }

        public bool IncludePromotional { get; set; }

        public bool IncludeEligible { get; set; }

        public bool PreTaxValidation { get; set; }

        /// <summary>
        /// Typed as IEnumerable, so any sequence of codes can be assigned in place of the initial
        /// empty list.
        /// </summary>
        public IEnumerable<int> ExcludeCodes { get; set; }
    }
}
