namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// ShowDimensionToCustomer is nullable so that "not provided" can be told apart from an
    /// explicit false.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProductDbSize
    {
        /// <summary>
        /// Gets or sets the entry.
        /// </summary>
        /// <value>The entry.</value>
        [DataMember]
        public int Entry { get; set; }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        [DataMember]
        public Int64 Code { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show dimension to customer].
        /// </summary>
        /// <value><c>null</c> when missing <c>true</c> if [show dimension to customer]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool? ShowDimensionToCustomer { get; set; }
    }

    /// <summary>
    /// Start and End are TimeSpan values, which can represent a time of day. Nothing here requires
    /// Start to be earlier than End.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProductDbTimeRange
    {
        [DataMember]
        public TimeSpan End { get; set; }

        [DataMember]
        public TimeSpan Start { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Product
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Product"/> class.
        /// </summary>
        public Product()
        {
            // Collections and child objects are created up front so callers can add to them
            // without null checks. Tags, Distribution and TimeRestrictions are not created here
            // and stay null until set. WCF deserialization skips this constructor, so members
            // absent from a message stay null as well.
            this.CustomData = new ZaldeVio.Framework.CustomData();
            this.CompositionList = new List<ProductDbComponent>();
            this.CanAddsList = new List<ProductDbComponent>();
            this.CommentsList = new List<ProductDbComponent>();
            this.ChoicesList = new List<ProductDbComponent>();
            this.AutoCondimentsList = new List<ProductDbComponent>();
            this.SmartRoutingList = new ProductDbSmartRouting();
            this.ProductionData = new ProductDbProduction();
            // The obsolete PriceList is still created so that older readers of PriceList get an
            // empty map instead of null.
            this.PriceList = new ProductDbPriceList();
            this.Prices = new List<ProductDbPriceItem>();
            this.CustomerChoice = new ProductDbCustomerChoice();
            this.Presentation = new ProductDbPresentation();
            this.Names = new Dictionary<string, ProductDbName>();
            this.SizeSelection = new List<ProductDbSize>();
            this.SaleTypes = new Dictionary<string, bool>();
            this.Department = new ProductDbDepartment();
        }

        [DataMember]
        public int Code { get; set; }
        [DataMember]
        public bool Salable { get; set; }
        [DataMember]
        public string LongName { get; set; }
        [DataMember]
        public string ShortName { get; set; }
        [DataMember]
        public string DtName { get; set; }
        [DataMember]
        public string SummaryMonitorName { get; set; }
        [DataMember]
        public ProductDbStatusCode StatusCode { get; set; }
        [DataMember]
        public ProductDbClass ProductClass { get; set; }
        [DataMember]
        public ZaldeVio.Framework.CustomData CustomData { get; set; }
        [DataMember]
        public IList<ProductDbComponent> CompositionList { get; set; }
        [DataMember]
        public IList<ProductDbComponent> CanAddsList { get; set; }
        [DataMember]
        public IList<ProductDbComponent> CommentsList { get; set; }
        [DataMember]
        public IList<ProductDbComponent> ChoicesList { get; set; }
        [DataMember]
        public IList<ProductDbComponent> AutoCondimentsList { get; set; }
        [DataMember]
        public ProductDbSmartRouting SmartRoutingList { get; set; }
        [DataMember]
        public ProductDbProduction ProductionData { get; set; }
        /// <summary>
        /// It was replaced by the <see cref="Product.Prices"/> property since NPS-20940
        /// </summary>
        [DataMember]
        [Obsolete("It was replaced by IList<ProductDbPriceItem> Prices since NPS-20940")]
        public ProductDbPriceList PriceList { get; set; }
        [DataMember]
        public IList<ProductDbPriceItem> Prices { get; set; }
        [DataMember]
        public ProductDbCustomerChoice CustomerChoice { get; set; }
        [DataMember]
        public bool Secondary { get; set; }
        [DataMember]
        public bool ContainerVM { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
        /// <summary>
        /// Holds the code of another product, in the same form as Code.
        /// </summary>
        [DataMember]
        public int PrimaryProductCode { get; set; }
        [DataMember]
        public IList<string> Tags { get; set; }
        [DataMember]
        public string FamilyGroup { get; set; }
        /// <summary>
        /// Gets or sets the fulfillment priority for the CCM managed industries
        /// </summary>
        [DataMember]
        public int FulfillmentPriorityForCcm { get; set; }
        //for Presentation purpose
        [DataMember]
        public ProductDbPresentation Presentation { get; set; }

        //for menutbl or storemenu process
        [DataMember]
        public IList<string> Distribution { get; set; }
        //for EVENTS purpose
        [DataMember]
        public IList<ProductDbTimeRange> TimeRestrictions { get; set; }
        //To Return a set of names of the product Dictionary<ContextNameName.LongName/ShortName/DtName>
        [DataMember]
        public IDictionary<string,ProductDbName> Names { get; set; }
        [DataMember]
        public IList<ProductDbSize> SizeSelection { get; set; }
        //Dictionary of sale types and if they are available for the product
        [DataMember]
        public IDictionary<string, bool> SaleTypes { get; set; }

        /// <summary>
        /// Gets or sets the station group.
        /// </summary>
        /// <value>The station group.</value>
        [DataMember]
        public string StationGroup { get; set; }

        [DataMember]
        public ProductDbDepartment Department { get; set; }

        /// <summary>
        /// Nullable so that "no limit given" is distinct from a limit of zero.
        /// </summary>
        [DataMember]
        public int? MaxExtraIngredientsQuantity { get; set; }

        [DataMember]
        public string Barcode { get; set; }
    }
}
