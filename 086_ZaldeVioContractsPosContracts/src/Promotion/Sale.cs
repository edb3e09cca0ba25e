/*
 * Models a sale sent for promotion evaluation: totals, timing and context attributes, its sale
 * items, and an AppliedPromotions XML element. The element is kept as text. Assigning it parses
 * its pipe-separated ids and its hasExclusivePromotion attribute into typed fields. Assigning
 * either typed property writes its value back into that text, so both forms stay in step whichever
 * side is set.
 */
namespace ZaldeVio.Contracts.PosContracts.Promotion{
	using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Linq;
    using System.Linq;

	[DataContract(Name = "Sale")]
    [System.Serializable]
    public class Sale
    {
        /// <summary>
        /// Holds the AppliedPromotions element as XML text. The getter reparses it on every read,
        /// so the returned XElement is a fresh copy, and edits made to it are lost unless the
        /// element is assigned back.
        /// </summary>
        private string _appliedPromotions;
        private bool _hasExclusivePromotion;
        
        #region Constructors
        public Sale() 
        {
            this.SaleItems = new List<SaleItem>();
            this.TransactionKind = "Sale";
            // Starts as an empty element so the getter and both typed setters can parse it before
            // anything has been assigned.
            _appliedPromotions = "<AppliedPromotions />";
        }
        #endregion

        #region Attributes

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
                 _appliedPromotions = value.ToString();
                 // Text "5|9" gives [5, 9]. Empty or whitespace text gives an empty array, and a
                 // non-numeric segment throws FormatException. Value joins all descendant text, so
                 // nested text is included.
                 _appliedPromotionsInt = string.IsNullOrWhiteSpace(value.Value) ? new long[0] : value.Value.Split('|').Select(long.Parse).ToArray();
                 var attribute = value.Attribute("hasExclusivePromotion");
                 // A missing attribute keeps the previous flag, while an unparsable value sets it
                 // to false because TryParse writes false on failure.
                 if (attribute != null) bool.TryParse(attribute.Value, out _hasExclusivePromotion);
             }
        }

        [DataMember(Name = "amount", IsRequired = true)]
        [XmlAttribute("amount")]
        public decimal Amount { get; set; }

        [DataMember(Name = "netTotalAmount", IsRequired = true)]
        [XmlAttribute("netTotalAmount")]
        public decimal NetTotalAmount { get; set; }

        [DataMember(Name = "bdNetTotalAmount", IsRequired = true)]
        [XmlAttribute("bdNetTotalAmount")]
        public decimal BeforeDiscountNetTotalAmount { get; set; }

        [DataMember(Name = "taxTotalAmount", IsRequired = true)]
        [XmlAttribute("taxTotalAmount")]
        public decimal TaxTotalAmount { get; set; }

        [DataMember(Name = "bdTaxTotalAmount", IsRequired = true)]
        [XmlAttribute("bdTaxTotalAmount")]
        public decimal BeforeDiscountTaxTotalAmount { get; set; }

        [DataMember(Name = "type", IsRequired = true)]
        [XmlAttribute("type")]
        public string Type { get; set; }

        [DataMember(Name = "createdAt", IsRequired = true)]
        [XmlAttribute("createdAt")]
        public System.DateTime CreatedAt { get; set; }

        [DataMember(Name = "orderTakerPlatform")] 
        [XmlAttribute("orderTakerPlatform")]
        public string OrderTakerPlatform { get; set; }

        [DataMember(Name = "dayPart")] 
        [XmlAttribute("dayPart")]
        public string DayPart { get; set; }

        [DataMember(Name = "transactionKind")]
        [XmlAttribute("transactionKind")]
        public string TransactionKind { get; set; }

        [DataMember(Name = "saleStatus")] 
        [XmlAttribute("saleStatus")]
        public string SaleStatus { get; set; }
        #endregion

        
        #region List

        [DataMember(Name = "SaleItem")] 
        [XmlElement("SaleItem")]
        public List<SaleItem> SaleItems { get; set; }
        
        #endregion

        #region Non Serialized Properties

        private long[] _appliedPromotionsInt = new long[0];
        [IgnoreDataMember]
        [XmlIgnore]
        public long[] AppliedPromotionsInt
        {
            get { return _appliedPromotionsInt; }
            set
            {
                _appliedPromotionsInt = value;
                var elem = XElement.Parse(_appliedPromotions);
                // Setting Value replaces the element's content, so [5, 9] becomes
                // <AppliedPromotions>5|9</AppliedPromotions> while its attributes are kept.
                elem.Value = string.Join("|", _appliedPromotionsInt);
                _appliedPromotions = elem.ToString();
            }
        }

	    [IgnoreDataMember]
	    [XmlIgnore]
	    public bool HasExclusivePromotion
	    {
	        get { return _hasExclusivePromotion; }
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

	    #endregion

	}
	
}
