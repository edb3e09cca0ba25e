using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;


namespace ZaldeVio.Contracts.TalvoNo.BeforeRoute
{
    /// <summary>
    /// The actual order to route
    /// </summary>
    [Serializable]
    [DataContract]
    public class Order
    {
        /// <summary>
        /// Gets or sets the local sub order id for this sub order when using the local order key (clerk id, trans id, business day) approach. 
        /// </summary>
        /// <remarks>Not used with the T-LOG integration</remarks>
        [DataMember]
        public String OrderKey { get; set; }

        /// <summary>
        /// Gets or sets the sub order id for this sub order.
        /// </summary>
        [DataMember]
        public int SubOrderId { get; set; }

        /// <summary>
        /// Gets or sets the major.
        /// </summary>
        /// <value>
        /// The major.
        /// </value>
        [DataMember]
        public int Major { get; set; }

        /// <summary>
        /// Gets or sets the minor.
        /// </summary>
        /// <value>
        /// The minor.
        /// </value>
        [DataMember]
        public int Minor { get; set; }

        /// <summary>
        /// Gets or sets the POS source name (where did this order come from)
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        [DataMember]
        public string PosSource { get; set; }

        /// <summary>
        /// Gets or sets the tender POS name
        /// </summary>
        /// <value>
        /// The tender POS name.
        /// </value>
        [DataMember]
        public string TenderPos { get; set; }

        /// <summary>
        /// Gets or sets the sale status. (Payment captured?)
        /// </summary>
        /// <value>
        /// The sale status.
        /// </value>
        [DataMember]
        public SaleStatus SaleStatus { get; set; }

        /// <summary>
        /// Gets or sets the production status
        /// </summary>
        /// <value>
        /// The production status.
        /// </value>
        [DataMember]
        public ProductionOrderStatus ProductionStatus { get; set; }

        /// <summary>
        /// Gets or sets the track sale status.
        /// </summary>
        /// <value>
        /// The track sale status.
        /// </value>
        [DataMember]
        public SaleStatus TrackSaleStatus { get; set; }

        /// <summary>
        /// Gets or sets the track production status.
        /// </summary>
        /// <value>
        /// The track production status.
        /// </value>
        [DataMember]
        public ProductionOrderStatus TrackProductionStatus { get; set; }

        /// <summary>
        /// Gets or sets the pod indicator for this order.
        /// </summary>
        /// <value>
        /// The pod type.
        /// </value>
        [DataMember]
        public PodType PodType { get; set; }

        /// <summary>
        /// Gets or sets the original (remembered) pod indicator for this order.
        /// </summary>
        /// <value>
        /// The type of the pod.
        /// </value>
        [DataMember]
        public PodType RemPodType { get; set; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items to store.
        /// </value>
        [DataMember]
        public List<Item> Items { get; set; }

        /// <summary>
        /// Gets or sets the type of the sale.
        /// </summary>
        /// <value>
        /// The type of the sale.
        /// </value>
        [DataMember]
        public SaleType SaleType { get; set; }

        /// <summary>
        /// Gets or sets the table tag id.
        /// </summary>
        /// <value>
        /// The table tag id.
        /// </value>
        [DataMember]
        public string TableTagId { get; set; }

        /// <summary>
        /// Gets or sets the routed queues.
        /// </summary>
        /// <value>
        /// The routed queues.
        /// </value>
        [DataMember]
        public string RoutedQueues { get; set; }

        /// <summary>
        /// Gets or sets the items tree.
        /// </summary>
        /// <value>
        /// The items tree.
        /// </value>
        public IList<Item> ItemsTree { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Order"/> class.
        /// </summary>
        public Order()
        {
            // Items is the flat list sent with the order; it starts empty so rules can enumerate
            // it without null checks.
            Items = new List<Item>();
            // ItemsTree has no DataMember, so it is lost in transit; after deserialization it may
            // be null, since the constructor can be skipped. Rebuild it locally from Items before
            // walking the tree. Nothing here keeps Items and ItemsTree in step, so changing one
            // does not update the other.
            ItemsTree = new List<Item>();
        }
    }
}
