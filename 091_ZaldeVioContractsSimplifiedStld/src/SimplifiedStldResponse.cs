/*
 * Defines the data contract that GenerateSimplifiedStldViews returns: store and date identifiers,
 * a checkpoint with an End flag, version and node-status details, summary totals, and four lists
 * of view records from the Model namespace. Only members marked DataMember are serialized. The
 * summary classes Orders, Payments, Items and Components reuse names from Model, so the file
 * qualifies the Model list types where the names clash.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using ZaldeVio.Contracts.SimplifiedStld.Model;

namespace ZaldeVio.Contracts.SimplifiedStld
{
    [Serializable]
    [DataContract()]
    public class SimplifiedStldResponse
    {
        [DataMember]
        public int StoreId { get; set; }

        [DataMember]
        public int RfmId { get; set; }

        [DataMember]
        public int CompanyId { get; set; }

        /// <summary>
        /// BusinessDate is a string here, though the operation receives it as a DateTime, so the
        /// implementation chooses its text format.
        /// </summary>
        [DataMember]
        public string BusinessDate { get; set; }

        [DataMember]
        public int CheckPoint { get; set; }

        [DataMember]
        public bool End { get; set; }

        [DataMember]
        public string ResponseGenerationTimestamp { get; set; }

        [DataMember]
        public Versioning Versioning { get; set; }

        [DataMember]
        public DataCompleteness DataCompleteness { get; set; }

        [DataMember]
        public TotalValues TotalValues { get; set; }

        /// <summary>
        /// Order and Payment resolve to the Model types through the using directive, since this
        /// namespace declares no classes with those names.
        /// </summary>
        [DataMember]
        public List<Order> OrderViewRecords { get; set; }

        [DataMember]
        public List<Payment> PaymentViewRecords { get; set; }

        /// <summary>
        /// Model.Items and Model.Components must be qualified, because types in the enclosing
        /// namespace take precedence over using-imported ones. Unqualified Items and Components
        /// would bind to the summary classes below.
        /// </summary>
        [DataMember]
        public List<Model.Items> ItemViewRecords { get; set; }

        [DataMember]
        public List<Model.Components> ComponentViewRecords { get; set; }
    }

    [Serializable]
    [DataContract()]
    public class Versioning
    {
        [DataMember]
        public string LogVersion { get; set; }

        [DataMember]
        public string NpBinaryVersion { get; set; }

        [DataMember]
        public string ZaldeVioVersion { get; set; }

        [DataMember]
        public string RfmPackageVersion { get; set;  }
    }

    /// <summary>
    /// Holds one Nodes entry per node with its status and last activity; the member is typed IList,
    /// so any list implementation may be assigned.
    /// </summary>
    [Serializable]
    [DataContract()]
    public class DataCompleteness
    {
        [DataMember]
        public IList<Nodes> Nodes { get; set; }
    }

    [Serializable]
    [DataContract()]
    public class Nodes
    {
        [DataMember]
        public string NodeId { get; set; }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public string LastActivityTimestamp { get; set; }

        [DataMember]
        public string LastActivityType { get; set; }
    }

    /// <summary>
    /// Here Payments, Items and Components are this namespace's summary classes, not the Model view
    /// types with the same names.
    /// </summary>
    [Serializable]
    [DataContract()]
    public class TotalValues
    {
        [DataMember]
        public Orders Orders { get; set; }

        [DataMember]
        public Payments Payments { get; set; }

        [DataMember]
        public Items Items { get; set; }

        [DataMember]
        public Components Components { get; set; }
    }

    /// <summary>
    /// Order-level amount totals; nothing in this class derives TotalDiscount from
    /// OrderDiscountAmount and GlobalDiscountAmount, so the producer sets each one.
    /// </summary>
    [Serializable]
    [DataContract()]
    public class Orders
    {
        [DataMember]
        public decimal OrderDiscountAmount { get; set; }

        [DataMember]
        public decimal GlobalDiscountAmount { get; set; }

        [DataMember]
        public decimal TotalDiscount { get; set; }

        [DataMember]
        public decimal SaleAmountBeforeTaxes { get; set; }

        [DataMember]
        public decimal NonProductSaleAmount { get; set; }   

        [DataMember]
        public decimal TaxAmount { get; set; }    
    }

    /// <summary>
    /// Holds two payment totals, unlike Model.Payments, which is a single tender with its cashless
    /// details.
    /// </summary>
    [Serializable]
    [DataContract()]
    public class Payments
    {
        [DataMember]
        public decimal TenderAmount { get; set; }

        [DataMember]
        public decimal CashlessPaymentAmount { get; set; }
    }

    /// <summary>
    /// Holds price and discount totals and is distinct from Model.Items, the item view record.
    /// </summary>
    [Serializable]
    [DataContract()]
    public class Items
    {
        [DataMember]
        public decimal SalePrice { get; set; }

        [DataMember]
        public decimal ListPrice { get; set; }

        [DataMember]
        public decimal DiscountAmount { get; set; }

        [DataMember]
        public decimal PromotionAmount { get; set; }
    }

    /// <summary>
    /// Holds a single PriceAdjustment total, distinct from the Model.Components view record.
    /// </summary>
    [Serializable]
    [DataContract()]
    public class Components
    {
        [DataMember]
        public decimal PriceAdjustment { get; set; }
    }
}
